// Stand-in for TouchControlsKit's touchpad: the sensitivity that the game reads and sets, and a drag on the pad handed
// on, times that sensitivity, to the method that the scene binds to it.
namespace TouchControlsKit
{
    public class TCKTouchpad : UnityEngine.MonoBehaviour
    {
        public float sensitivity = 1f;
        /// <summary>The method the scene binds to the pad, given (horizontal, vertical).</summary>
        public System.Action<float, float> boundMethod;
        UnityEngine.Vector2 drag;

        /// <summary>A drag on the pad, handed on in the next frame.</summary>
        public void Drag(float dx, float dy) => drag += new UnityEngine.Vector2(dx, dy);

        void Update()
        {
            if (drag.x == 0 && drag.y == 0) return;
            boundMethod?.Invoke(drag.x * sensitivity, drag.y * sensitivity);
            drag = UnityEngine.Vector2.zero;
        }
    }
}
