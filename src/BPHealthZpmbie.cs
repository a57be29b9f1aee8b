using UnityEngine;

//zombie health, on the zombie root; its body parts are child colliders on layer 14 and a part named Head takes
//headshots
public class BPHealthZpmbie : MonoBehaviour
{
	public float health = 10f;
	public float headMultiplier = 3f;
	public float hitTime = 0.5f;
	public float bodyStayTime = 5f;
	[HideInInspector]
	public bool isTakingHit;

	float baseHealth;
	bool dead;
	AIScript ai;

	void Awake()
	{
		baseHealth = health;
		ai = GetComponent<AIScript>();
	}

	//called for every spawn, so a zombie from the pool comes back to full health
	public void AdjustHealth(float multiplier)
	{
		health = baseHealth * multiplier;
		dead = false;
		isTakingHit = false;
	}

	// The killer code is the shooter times ten, plus one for a headshot.
	public void DecreaseHealth(float damage, Transform part, float force, Vector3 direction, int shooter)
	{
		if (dead)
			return;
		bool head = part.name == "Head";
		health -= head ? damage * headMultiplier : damage;
		if (health > 0)
		{
			isTakingHit = true;
			CancelInvoke("EndHit");
			Invoke("EndHit", hitTime);
			return;
		}
		dead = true;
		isTakingHit = false;
		ai.OnDestroy2();
		RelayEvents.RelayEnemyRemoved(RelayEvents.CurrentEvent.EnemyDied, transform, shooter * 10 + (head ? 1 : 0));
		Invoke("BackToPool", bodyStayTime);
	}

	void EndHit()
	{
		isTakingHit = false;
	}

	void BackToPool()
	{
		ObjectPoolController.Instance.TakeZombie(gameObject);
	}
}
