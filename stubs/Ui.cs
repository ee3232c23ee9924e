// Stand-in for the Unity engine's UI, scene and post-processing types, not the engine: no renderer, only the members that src/ calls.
using System.Collections.Generic;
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
        // Quick volumes are not part of the scene: a reload keeps them until they are destroyed.
        internal readonly List<PostProcessVolume> volumes = new List<PostProcessVolume>();

        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            PostProcessVolume volume = new PostProcessVolume { settings = settings };
            volumes.Add(volume);
            return volume;
        }
    }

    public static class RuntimeUtilities
    {
        // The stand-in's volume is its own profile and object, so either flag releases it.
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject)
        {
            PostProcessManager.instance.volumes.Remove(volume);
        }
    }
}
