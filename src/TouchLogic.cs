using UnityEngine;

//base of the touch controls: hands each of this frame's touches to the handler of its phase
public class TouchLogic : MonoBehaviour
{
	// 64 means no touch is watched.
	[HideInInspector]
	public int touch2Watch = 64;
	[HideInInspector]
	public int currTouch = 0;

	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			currTouch = i;
			switch (Input.GetTouch(i).phase)
			{
				case TouchPhase.Began:
					OnTouchBegan();
					break;
				case TouchPhase.Moved:
					OnTouchMoved();
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					OnTouchEndedAnywhere();
					break;
			}
		}
	}

	public virtual void OnTouchBegan() { }

	public virtual void OnTouchMoved() { }

	public virtual void OnTouchEndedAnywhere() { }
}
