using UnityEngine;
using System.Collections.Generic;

//keeps the targets that the zombies hunt: the player, the friends and the civilians
public class CivilianMngr : MonoBehaviour
{
	static CivilianMngr instance;

	public static CivilianMngr Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(CivilianMngr)) as CivilianMngr;
			return instance;
		}
	}

	public List<GameObject> _targets = new List<GameObject>();
}
