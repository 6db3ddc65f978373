// Part of the stand-in for the Unity engine: Application (levels, paths, quitting).
namespace UnityEngine
{
    /// <summary>The running game: levels the host registered, data paths, quitting.</summary>
    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>A fresh temporary folder after each UnityHost.Reset.</summary>
        public static string persistentDataPath { get { return UnityHost.DataPath; } }
        public static string streamingAssetsPath { get { return UnityHost.StreamingAssetsPath; } }
        public static NetworkReachability internetReachability { get { return UnityHost.Reachability; } }

        /// <summary>
        /// Destroys the scene's root objects but those kept by DontDestroyOnLoad, builds the level through the builder the
        /// host registered, then sends OnLevelWasLoaded(level index).
        /// </summary>
        public static void LoadLevel(string name)
        {
            int level = UnityHost.s_sceneNames.IndexOf(name);
            if (level < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (Object o in Object.s_objects.ToArray())
            {
                GameObject g = o as GameObject;
                if (g != null && g.transform.m_parent == null && !g.m_prefab && !g.m_keep) Object.DestroyNow(g);
            }
            loadedLevelName = name;
            UnityHost.s_scenes[level]();
            Send("OnLevelWasLoaded", level);
        }

        /// <summary>Sends OnApplicationQuit and tells the host to quit.</summary>
        public static void Quit()
        {
            Send("OnApplicationQuit", null);
            UnityHost.QuitRequested = true;
        }

        static void Send(string message, object arg)
        {
            foreach (Object o in Object.s_objects.ToArray())
            {
                if (o is Component && ((Component)o).m_live) ((Component)o).Call(message, arg);
            }
        }
    }
}
