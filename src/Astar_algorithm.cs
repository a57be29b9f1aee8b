using UnityEngine;
using System.Collections.Generic;

//finds a path over the objects tagged "node": two nodes are linked when nothing on the mask stands between them
public class Astar_algorithm : MonoBehaviour
{
	public LayerMask mask = 1;
	public float eyeHeight = 1f;

	static GameObject[] linkedNodes;
	static List<int>[] links;

	bool Clear(Vector3 a, Vector3 b)
	{
		return !Physics.Linecast(a + Vector3.up * eyeHeight, b + Vector3.up * eyeHeight, mask.value);
	}

	// The nodes do not move, so their links are worked out once for each set of nodes.
	void Link(GameObject[] nodes)
	{
		linkedNodes = nodes;
		links = new List<int>[nodes.Length];
		for (int i = 0; i < nodes.Length; i++)
			links[i] = new List<int>();
		for (int i = 0; i < nodes.Length; i++)
			for (int j = i + 1; j < nodes.Length; j++)
				if (Clear(nodes[i].transform.position, nodes[j].transform.position))
				{
					links[i].Add(j);
					links[j].Add(i);
				}
	}

	int Nearest(GameObject[] nodes, Vector3 from)
	{
		int best = -1;
		float bestDist = Mathf.Infinity;
		for (int i = 0; i < nodes.Length; i++)
		{
			float d = (nodes[i].transform.position - from).sqrMagnitude;
			if (d < bestDist && Clear(from, nodes[i].transform.position))
			{
				best = i;
				bestDist = d;
			}
		}
		return best;
	}

	//the path from this object to the target, ending at the target; null when there is none
	public List<Transform> ExecuteAstar(Transform target)
	{
		Vector3 start = transform.position;
		if (Clear(start, target.position))
			return new List<Transform> { target };

		GameObject[] nodes = GameObject.FindGameObjectsWithTag("node");
		if (linkedNodes == null || !SameNodes(nodes))
			Link(nodes);
		int from = Nearest(nodes, start), to = Nearest(nodes, target.position);
		if (from < 0 || to < 0)
			return null;

		float[] cost = new float[nodes.Length];
		int[] came = new int[nodes.Length];
		bool[] closed = new bool[nodes.Length];
		for (int i = 0; i < nodes.Length; i++)
		{
			cost[i] = Mathf.Infinity;
			came[i] = -1;
		}
		cost[from] = 0;
		List<int> open = new List<int> { from };
		while (open.Count > 0)
		{
			int current = open[0];
			foreach (int n in open)
				if (cost[n] + Heuristic(nodes, n, to) < cost[current] + Heuristic(nodes, current, to))
					current = n;
			if (current == to)
				break;
			open.Remove(current);
			closed[current] = true;
			foreach (int next in links[current])
			{
				float c = cost[current] + Vector3.Distance(nodes[current].transform.position, nodes[next].transform.position);
				if (closed[next] || c >= cost[next])
					continue;
				cost[next] = c;
				came[next] = current;
				if (!open.Contains(next))
					open.Add(next);
			}
		}
		if (float.IsInfinity(cost[to]))
			return null;

		List<Transform> path = new List<Transform> { target };
		for (int n = to; n >= 0; n = came[n])
			path.Insert(0, nodes[n].transform);
		// The walk goes on from where this object stands: a node is dropped while the next one is in clear line.
		while (path.Count > 1 && Clear(start, path[1].position))
			path.RemoveAt(0);
		return path;
	}

	float Heuristic(GameObject[] nodes, int a, int b)
	{
		return Vector3.Distance(nodes[a].transform.position, nodes[b].transform.position);
	}

	bool SameNodes(GameObject[] nodes)
	{
		if (nodes.Length != linkedNodes.Length)
			return false;
		for (int i = 0; i < nodes.Length; i++)
			if (nodes[i] != linkedNodes[i])
				return false;
		return true;
	}
}
