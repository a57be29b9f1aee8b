using UnityEngine.SceneManagement;
using UnityEngine;

public class GUIAspectRatioScale : MonoBehaviour
{


    Transform myTrans;
    public Vector2 scaleOnRatio1 = new Vector2(.1f, .1f);     //Puskurit

    float widthHeightRatio;

    // Use this for initialization
    void Start()
    {
        myTrans = transform;
        SetScale();
    }


    void SetScale()
    {

        widthHeightRatio = (float)Screen.width / Screen.height;
        // Only y follows the aspect ratio: on a 1920x1080 screen (ratio 1.78), 0.1 becomes about
        // 0.178.
        myTrans.localScale = new Vector3(scaleOnRatio1.x, (widthHeightRatio) * scaleOnRatio1.y, 1);//jos pienempi tabletti, skaalaus olisi scaleOnRatio1.x!
    }
	
}
