// Part of the stand-in for the Unity engine: WWW, AndroidJavaClass, Handheld and their enums. No device and no network here.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads a URL; only local files (a path or file://) can be read here, anything else gives an error.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                if (path.Contains("://")) throw new IOException("no network here: " + url);
                bytes = File.ReadAllBytes(path);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        /// <summary>Null unless the load failed.</summary>
        public string error { get; private set; }

        /// <summary>Lets go of what was loaded.</summary>
        public void Dispose() { bytes = null; text = null; }
    }

    /// <summary>A Java class on the device: each call is logged and answers the default value.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string m_className;

        public AndroidJavaClass(string className) { m_className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }

        /// <summary>Nothing held on the Java side here.</summary>
        public void Dispose() { }
    }

    /// <summary>Device features.</summary>
    public static class Handheld
    {
        /// <summary>No movie player here: logs the request.</summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path + " (" + controlMode + ", " + scalingMode + ")");
        }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public enum FullScreenMovieScalingMode { AspectFill = 2 }

    /// <summary>
    /// ReachableViaCarrierDataNetwork, 1 in Unity, is absent; the other values match Unity's.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
}
