// Stand-in for TouchControlsKit's touchpad: only the sensitivity that the game reads and sets.
namespace TouchControlsKit
{
    public class TCKTouchpad : UnityEngine.MonoBehaviour
    {
        public float sensitivity = 1f;
    }
}
