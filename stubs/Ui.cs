// Stand-in for the Unity engine's UI, scene and post-processing types, not the engine: no renderer, only the members that src/ calls.
using UnityEngine.Rendering.PostProcessing;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }

        // As in the engine, the scene is built again at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;

        public void Override(T x)
        {
            value = x;
        }

        public static implicit operator T(ParameterOverride<T> parameter) => parameter.value;
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public ParameterOverride<bool> enabled = new ParameterOverride<bool>();
    }

    public class DepthOfField : PostProcessEffectSettings
    {
        public ParameterOverride<float> focusDistance = new ParameterOverride<float>();
    }

    public class PostProcessVolume
    {
        public PostProcessEffectSettings[] settings;
    }

    public class PostProcessManager
    {
        public static readonly PostProcessManager instance = new PostProcessManager();

        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            return new PostProcessVolume { settings = settings };
        }
    }
}
