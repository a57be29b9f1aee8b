using UnityEngine;
using System.Collections.Generic;

//keeps the hide positions that AIs have taken, so two AIs never head for the same one
public class Mutilator : MonoBehaviour
{
	static Mutilator instance;

	public static Mutilator Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(Mutilator)) as Mutilator;
			return instance;
		}
	}

	public List<Transform> takenHides = new List<Transform>();
}
