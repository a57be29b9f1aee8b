// Stand-in for Unity's built-in components with no device behind them: Animator (parameters kept), Animation,
// AudioSource and AudioClip (no sound), ParticleSystem, Renderer and Material, Camera, textures and styles, UI Text,
// Slider (a change of value raises onValueChanged) and Button, TextMeshProUGUI.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        /// <summary>
        /// A trigger set here stays true, where Unity resets a trigger once a transition consumes
        /// it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Play always returns true here, and isPlaying never goes back to false; Unity's
        /// Animation.Play returns false when no clip can be played, and Unity clears isPlaying once
        /// the clip ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Stop and both play calls do nothing in this stub, where Unity's AudioSource stops or
        /// plays sound.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public void Emit(int count) => emitted += count;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        public Material material { get => instance ??= new Material { name = gameObject.name + " (Instance)" }; set => instance = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Texture2D : Object { }
    public class GUIStyle { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0, maxValue = 1;
        float current = 1;
        public readonly SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Kept within minValue..maxValue; a change, from code too, raises onValueChanged.</summary>
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public class SliderEvent
        {
            event System.Action<float> listeners;
            public void AddListener(System.Action<float> call) => listeners += call;
            public void Invoke(float value) => listeners?.Invoke(value);
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
