using UnityEngine;

//the escorted friend: walks its numbered route, tells the level at each waypoint, waits there and shoots the
//nearest zombie in range; with no route it stands and shoots (the sniper friend)
public class AIProtector : MonoBehaviour
{
	public float speed = 1.5f;
	public float rangeSq = 400f;
	public float damage = 0.5f;
	public float fireRate = 0.5f;
	// 2 for the first friend, 3 for the second: their kills count under 20/21 and 30/31.
	public int shooter = 2;
	public float reachDistance = 0.5f;
	// The route's waypoints, each named by its number.
	public Transform[] route;

	float minWait = 2f, maxWait = 4f;
	int wpIndex;
	float waitUntil;
	float nextShot;
	LEVELCNTRL lvlCntrl;
	// What walks: the entry of the level's friends that holds this friend, where there is one.
	Transform walker;

	void Start()
	{
		lvlCntrl = GameObject.Find("Game Manager").GetComponent<LEVELCNTRL>();
		walker = transform.parent != null ? transform.parent : transform;
	}

	public void SetWaitTime(float min, float max)
	{
		minWait = min;
		maxWait = max;
	}

	public void InterruptWait()
	{
		waitUntil = 0f;
	}

	void Update()
	{
		if (Time.time >= nextShot)
		{
			nextShot = Time.time + fireRate;
			ShootNearest();
		}
		if (Time.time < waitUntil || wpIndex >= route.Length)
			return;

		Transform wp = route[wpIndex];
		Vector3 toWp = wp.position - walker.position;
		toWp.y = 0f;
		if (toWp.magnitude > reachDistance)
		{
			walker.rotation = Quaternion.LookRotation(toWp);
			walker.position += toWp.normalized * Mathf.Min(speed * Time.deltaTime, toWp.magnitude);
			return;
		}
		wpIndex++;
		lvlCntrl.currentWP = int.Parse(wp.name);
		lvlCntrl.WaypointReached();
		// 999 holds the friend until InterruptWait.
		waitUntil = minWait >= 999f ? Mathf.Infinity : Time.time + Random.Range(minWait, maxWait);
	}

	void ShootNearest()
	{
		GameObject target = null;
		float best = rangeSq;
		foreach (GameObject enemy in lvlCntrl.enemiesList)
		{
			if (enemy == null || !enemy.activeInHierarchy)
				continue;
			float d = (enemy.transform.position - transform.position).sqrMagnitude;
			if (d < best)
			{
				best = d;
				target = enemy;
			}
		}
		if (target == null)
			return;
		Vector3 eye = transform.position + Vector3.up * 1.5f;
		Vector3 dir = target.transform.position + Vector3.up - eye;
		RaycastHit hit;
		if (Physics.Raycast(eye, dir, out hit, Mathf.Sqrt(rangeSq)) && hit.collider.gameObject.layer == 14)
			hit.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(damage, hit.transform, 1f, dir, shooter);
	}
}
