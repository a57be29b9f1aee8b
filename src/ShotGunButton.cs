using UnityEngine;

public class ShotGunButton : MonoBehaviour
{

	private PlayerShoot _pShoot;

	// Use this for initialization
	void Start ()
	{
		// The scene needs an object named Player that has a PlayerShoot component.
		_pShoot = GameObject.Find("Player").GetComponent<PlayerShoot>();

	}
	

	public void OnTouchBegan()
	{
		if(_pShoot._gun!=PlayerShoot.Gun.shotGun)
		_pShoot._gun = PlayerShoot.Gun.shotGun;
	}
}
