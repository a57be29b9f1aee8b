using UnityEngine;

//health of a civilian or a friend; at zero it stops being a target and its death is relayed
public class AICivilian : MonoBehaviour
{
	public int health = 100;

	public void Damage(int amount)
	{
		if (health <= 0)
			return;
		health -= amount;
		if (health <= 0)
		{
			CivilianMngr.Instance._targets.Remove(gameObject);
			RelayEvents.RelayCivilianDied(transform);
			Destroy(gameObject);
		}
	}
}
