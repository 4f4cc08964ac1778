// Stand-in for the Unity engine: the plain parts (renderers, text, audio, particles) and scene
// loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material m_material;

        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
        }
    }

    public class SpriteRenderer : Renderer { }

    public class Material
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { m_colors[name] = value; }

        public Color GetColor(string name) { return m_colors[name]; }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public float time;
    }

    public class AudioClip : Object { }

    /// <summary>
    /// Plays from its creation; stops by itself after its duration unless it loops.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        float m_time;
        bool m_playing = true;

        public bool isStopped { get { return !m_playing; } }

        public void Play()
        {
            m_playing = true;
            m_time = 0;
        }

        public void Stop() { m_playing = false; }

        internal void Step(float dt)
        {
            m_time += dt;
            if (!loop && m_time >= duration)
                m_playing = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// This stub ignores the call, whereas Unity moves the mixer to this snapshot over
        /// timeToReach seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Takes effect at the end of the frame; a scene the host did not register fails at once.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Engine.HasScene(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            Engine.s_sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.s_scene };
        }
    }
}
