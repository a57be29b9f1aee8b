/*
 * Drives the sniper scope from two UI sliders. The zoom slider sets field of view and touchpad
 * sensitivity; the sensitivity slider sets the base rotSpeed and can be saved to PlayerPrefs.
 * ActivateZoom switches the scope model, the scope crosses, the camera sway and the sniper model's
 * offset, and isZooming records which state is on. Awake gives bigger screens a higher default
 * sensitivity, and any saved value then overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zoom : MonoBehaviour
{
	public GameObject scopeModel;
	public Slider _slider, _sensSlider;
	private touchCntrl tCNTRL;
	private float rotSpeed, origrotSpeed;
	private GameObject fps_sniper;
	private bool isZooming = false;
	private GameObject crosshair;
	private GameObject[] scopeCross;

	private Text ztext;
	private string[] zoomValues;

    private TouchControlsKit.TCKTouchpad tckPad;
    private CameraControl_1 cmrCntrl;

	void Awake ()
	{
        tckPad = GameObject.Find("Touchpad0").GetComponent<TouchControlsKit.TCKTouchpad>();
        rotSpeed = tckPad.sensitivity;
        origrotSpeed = rotSpeed;
		fps_sniper = GameObject.Find("fps_sniper");
		crosshair = GameObject.Find("Cross");
		// The tag search skips inactive objects, so the scope crosses must start active. Only the
		// first two are switched, so at least two are needed.
		scopeCross = GameObject.FindGameObjectsWithTag("scopeCross");
		ActivateScopeCross(false);
		ztext = GameObject.Find("Ztext").GetComponent<Text>();
		cmrCntrl = GameObject.Find("Main Camera").GetComponent<CameraControl_1>();

		// Screen diagonal in inches. For example, 1920x1080 at 320 dpi gives about 2203/320 ≈ 6.9,
		// so the default becomes 6. A dpi of 0 gives infinity, which selects 7.
		float screenInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		if(screenInches>6.5f)
		{
			if(screenInches>9.5f)
				_sensSlider.value = 7;
			else
				_sensSlider.value = 6;
		}
		GetSensitivity();
	}

	void ActivateScopeCross(bool activate)
	{
		scopeCross[0].SetActive(activate);
		scopeCross[1].SetActive(activate);
	}



	public void zoomaa()
	{

		// A slider value of 1 means no zoom. Crossing to or from 1 switches the scope; any other
		// value rescales the view, so value 4 gives FOV 15 and a quarter of rotSpeed.
		if(isZooming && _slider.value ==1)
		{
			ActivateZoom(false);
		}
		else if(!isZooming && _slider.value >1)
		{
			ActivateZoom(true);
		}
		else
		{
			Camera.main.fieldOfView = 60/(_slider.value);
            tckPad.sensitivity = rotSpeed / _slider.value;
		}
	}

	public void SensChanged()
	{     
		// Sets the new base speed. While zoomed, the pad gets it divided by the zoom value, so 6
		// at zoom 3 gives 2.
		rotSpeed = _sensSlider.value;
        
		if(_slider.value >1)
            tckPad.sensitivity = rotSpeed / _slider.value;
		else
            tckPad.sensitivity = rotSpeed;
	}

	public void SaveNewChange()
	{
        PlayerPrefs.SetFloat("sensitivity", _sensSlider.value);
    }

	private void GetSensitivity()
	{
		if(PlayerPrefs.HasKey("sensitivity"))
		{
			_sensSlider.value = PlayerPrefs.GetFloat("sensitivity");
		}
	}

	public void SetSlider()
	{
		// Drops the zoom slider back to 1, meaning no zoom, when it is above 1.
		if(_slider.value >1)
		_slider.value = 1;
	}

	public void ActivateZoom(bool activate)
	{

		//%%%%%%%ZOOM PARTS%%%%%%%%%%ZOOM PARTS%%%%%%%%%%ZOOM PARTS%%%%%%%%%%%ZOOM PARTS%%%%%%
		if (activate)
		{
			cmrCntrl.scopeOn = true;
			// Sway is divided by 3.5 on entry and multiplied back on exit, so each entry must be
			// paired with an exit.
			cmrCntrl.perlin /= 3.5f;
			scopeModel.SetActive(true);
			isZooming = true;
			// Lowers the sniper model one unit while scoped; the exit branch raises it again.
			fps_sniper.transform.Translate(-Vector3.up);
            tckPad.sensitivity = rotSpeed - 0.5f;
            ActivateScopeCross(true);

		}
		else
		{
			cmrCntrl.scopeOn = false;
			cmrCntrl.perlin *= 3.5f;
			isZooming = false;
			scopeModel.SetActive(false);
			fps_sniper.transform.Translate(Vector3.up);
            Camera.main.fieldOfView = 60;
            tckPad.sensitivity = rotSpeed;
			ActivateScopeCross(false);
		}
		//%%%%%%%ZOOM PARTS%%%%%%%%%%ZOOM PARTS%%%%%%%%%%ZOOM PARTS%%%%%%%%%%%ZOOM PARTS%%%%%%
	}

}
