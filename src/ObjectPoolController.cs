using UnityEngine;
using System.Collections.Generic;

//hands out zombies, boxes and effects. Zombies of each type are made ready ahead, so one that is handed out has
//already started
public class ObjectPoolController : MonoBehaviour
{
	static ObjectPoolController instance;

	public static ObjectPoolController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(ObjectPoolController)) as ObjectPoolController;
			return instance;
		}
	}

	public GameObject[] zombieTypes;
	public int readyPerType = 4;
	public GameObject ammobox, grenadebox, bulletLineEnemy, gunBlood;
	public float effectTime = 1f;

	List<GameObject>[] ready;
	readonly List<GameObject> starting = new List<GameObject>();
	readonly Dictionary<GameObject, int> typeOf = new Dictionary<GameObject, int>();
	readonly Dictionary<GameObject, int> madeInFrame = new Dictionary<GameObject, int>();

	void Awake()
	{
		ready = new List<GameObject>[zombieTypes.Length];
		for (int type = 0; type < zombieTypes.Length; type++)
			ready[type] = new List<GameObject>();
		TopUp();
	}

	GameObject MakeZombie(int type)
	{
		GameObject z = Instantiate(zombieTypes[type], transform.position, Quaternion.identity) as GameObject;
		typeOf[z] = type;
		madeInFrame[z] = Time.frameCount;
		return z;
	}

	// New zombies stay active until a frame has started them, then wait out of sight; each type is kept topped up
	// while the game goes on.
	void Update()
	{
		for (int i = starting.Count - 1; i >= 0; i--)
		{
			GameObject z = starting[i];
			if (madeInFrame[z] < Time.frameCount)
			{
				starting.RemoveAt(i);
				z.SetActive(false);
				ready[typeOf[z]].Add(z);
			}
		}
		// A zombie needs the player to start, and after the game is over none is needed.
		if (!GameManager.Instance.gameover)
			TopUp();
	}

	void TopUp()
	{
		for (int type = 0; type < zombieTypes.Length; type++)
		{
			int waiting = ready[type].Count;
			foreach (GameObject z in starting)
				if (typeOf[z] == type)
					waiting++;
			for (; waiting < readyPerType; waiting++)
				starting.Add(MakeZombie(type));
		}
	}

	public GameObject GiveZombie(Vector3 position, Quaternion rotation, int type)
	{
		List<GameObject> list = ready[type];
		GameObject z;
		if (list.Count > 0)
		{
			z = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
		{
			Debug.LogWarning("No ready zombie of type " + type + ", one more is made.");
			z = MakeZombie(type);
		}
		z.transform.position = position;
		z.transform.rotation = rotation;
		z.SetActive(true);
		return z;
	}

	//a dead zombie's body goes back to wait for its next spawn
	public void TakeZombie(GameObject z)
	{
		z.SetActive(false);
		z.transform.position = transform.position;
		ready[typeOf[z]].Add(z);
	}

	public GameObject GiveAmmobox(Vector3 position)
	{
		return Instantiate(ammobox, position, Quaternion.identity) as GameObject;
	}

	public GameObject GiveGrenadebox(Vector3 position)
	{
		return Instantiate(grenadebox, position, Quaternion.identity) as GameObject;
	}

	public void GiveBulletLineEnemy(Vector3 position, Quaternion rotation)
	{
		Destroy(Instantiate(bulletLineEnemy, position, rotation), effectTime);
	}

	public void GiveGunBlood(Vector3 position, Quaternion rotation, Transform parent, int type)
	{
		GameObject blood = Instantiate(gunBlood, position, rotation) as GameObject;
		blood.transform.parent = parent;
		Destroy(blood, effectTime);
	}
}
