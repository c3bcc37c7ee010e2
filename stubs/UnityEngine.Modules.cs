// Stand-in for the Unity engine: scenes, UI text, events and the TextMesh Pro namespace that src/
// names. Scenes are loaded by name or build index but hold no file: the host builds their objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The scenes in build order, as the build settings list them.
        public static string[] buildScenes = new string[0];

        static Scene active;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.IndexOf(buildScenes, sceneName));
        }

        // Replaces the active scene; the objects of the old one are gone.
        public static void LoadScene(int sceneBuildIndex)
        {
            active = new Scene { name = buildScenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
    }
}

namespace TMPro
{
}
