using UnityEngine;

//the player's health; the game is over when it runs out
public class PlayerManager : MonoBehaviour
{
	public int health = 100;

	public void InjectDamage(Vector3 from, int amount)
	{
		if (health <= 0)
			return;
		health -= amount;
		if (health <= 0)
			GameManager.Instance.GameOver();
	}
}
