/*
 * Rotates the Player from touch drags. The touch at touch2Watch adds its per-frame delta to pitch
 * and yaw, pitch is clamped to ±80 degrees, and the player's rotation is slerped toward the
 * result. Touch tracking relies on TouchLogic's currTouch, and 64 marks that no touch is watched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class touchCntrl : TouchLogic {

	public float slerpSpeed = 10f, rotateSpeed = 100f, curSlerp;
	public int invertPitch = 1;
	public Slider slerpSlider;

	private Transform cam, player;
	private float pitch, yaw;
	private Slider _slider;
	private Vector3 oRotation;
	private int index = 0;
	// Use this for initialization
	void Awake () 
	{
		cam = GameObject.Find("Main Camera").GetComponent<Transform>();
		player = GameObject.Find("Player").GetComponent<Transform>();
		oRotation = player.eulerAngles;
		// DeltaAngle maps the Euler x, which reads 0 to 360, into -180 to 180. A slightly raised
		// start of 350 becomes -10, so the clamp below works.
		pitch = Mathf.DeltaAngle(0f, oRotation.x);
		yaw = oRotation.y;

	}

	public override void OnTouchBegan()
	{
		touch2Watch = currTouch;
	}
	
	public override void OnTouchMoved()
	{
		
		touch2Watch = currTouch;
		
		// Ends with index equal to touch2Watch when it is below touchCount. Otherwise index
		// reaches touchCount, which is outside GetTouch's range.
		for (int i = 0; i < Input.touchCount; i++) 
		{
			if(i == touch2Watch)
			{
				break;
			}
				index++;
		}
		
		pitch -= Input.GetTouch (index).deltaPosition.y * rotateSpeed * invertPitch * Time.deltaTime;
		yaw += Input.GetTouch (index).deltaPosition.x * rotateSpeed * Time.deltaTime;         
		index = 0;
		pitch = Mathf.Clamp (pitch,-80,80);
		Quaternion rotation = Quaternion.Euler (pitch,yaw,0);
		player.rotation = Quaternion.Slerp (player.rotation, rotation, Time.deltaTime * slerpSpeed);

	}

	public override void OnTouchEndedAnywhere()
	{
		if(currTouch == touch2Watch || Input.touches.Length <= 0)
		{
			touch2Watch = 64;
			index = 0;
		}
	}


	public void ChangeSens(float sens)
	{
		// Scales slider input to rotation speed, so a value of 2 gives 60.
		rotateSpeed = sens*30;
	}

	public void ChangeSlerp(float slerppi)
	{
		slerpSpeed = slerppi*20;
	}

	IEnumerator Paska()
	{
		while (true)
		{

			yield return new WaitForSeconds(1);      
		}        
	}

}
