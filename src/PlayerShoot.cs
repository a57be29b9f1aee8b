using UnityEngine;

//the player's guns: the fire button shoots from the main camera, the grenade button throws a grenade
public class PlayerShoot : MonoBehaviour
{
	public enum Gun { sniper, ak47, shotGun };
	public Gun _gun = Gun.sniper;

	public int sniperTotAmmo = 150;
	public int ak47TotAmmo = 0;
	public int shotgunTotAmmo = 0;
	public int grenadeAmmo = 0;
	public float sniperDamage = 10f, ak47Damage = 4f, shotgunDamage = 6f;
	public float range = 500f;
	public GameObject grenade;
	public float grenadeFuse = 2f, throwForce = 10f;

	[HideInInspector]
	public int shotsFired;
	[HideInInspector]
	public int shotsHit;
	[HideInInspector]
	public int shotsMissed;

	public void Shoot()
	{
		if (!enabled || !SpendRound())
			return;
		shotsFired++;
		Transform cam = Camera.main.transform;
		RaycastHit hit;
		if (Physics.Raycast(cam.position, cam.forward, out hit, range))
		{
			RelayEvents.RelayShotHit(hit.point);
			if (hit.collider.gameObject.layer == 14)
			{
				shotsHit++;
				hit.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(Damage(), hit.transform, 1f, cam.forward, 1);
				return;
			}
		}
		shotsMissed++;
	}

	//the rounds left for a gun, as the field that holds them
	ref int Rounds(Gun gun)
	{
		return ref gun == Gun.ak47 ? ref ak47TotAmmo : ref gun == Gun.shotGun ? ref shotgunTotAmmo : ref sniperTotAmmo;
	}

	//an empty gun gives way to the first gun that still has rounds
	bool SpendRound()
	{
		if (Rounds(_gun) <= 0)
			foreach (Gun gun in System.Enum.GetValues(typeof(Gun)))
				if (Rounds(gun) > 0)
				{
					_gun = gun;
					break;
				}
		if (Rounds(_gun) <= 0)
			return false;
		Rounds(_gun)--;
		return true;
	}

	float Damage()
	{
		switch (_gun)
		{
			case Gun.ak47:
				return ak47Damage;
			case Gun.shotGun:
				return shotgunDamage;
			default:
				return sniperDamage;
		}
	}

	public void ThrowGrenade()
	{
		if (!enabled || grenadeAmmo <= 0)
			return;
		grenadeAmmo--;
		Transform cam = Camera.main.transform;
		GameObject g = Instantiate(grenade, cam.position + cam.forward, cam.rotation) as GameObject;
		g.GetComponent<Rigidbody>().AddForce(cam.forward * throwForce, ForceMode.VelocityChange);
		g.GetComponent<GrenadeExp>().Invoke("Explode", grenadeFuse);
	}
}
