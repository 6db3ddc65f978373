using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary> Fetches the bundles SideloadSettings names from its RootURL into the game's data folder, once. </summary>
public class Sideloader : MonoBehaviour
{
    /// <summary> Starts fetching the bundles not yet in the data folder; null when sideloading is off. </summary>
    public static Coroutine SideloadIfNecessary()
    {
        if (!SideloadSettings.EnableSideloading)
        {
            return null;
        }
        GameObject obj = new GameObject("Sideloader");
        // Survives scene loads, so a fetch is not cut off by a level change.
        DontDestroyOnLoad(obj);
        Sideloader sideloader = obj.AddComponent<Sideloader>();
        return sideloader.StartCoroutine(sideloader.Fetch());
    }

    protected IEnumerator Fetch()
    {
        List<string> bundles = new List<string>(SideloadSettings.SceneBundleNames);
        // The game-init bundle is fetched before the scene bundles.
        bundles.Insert(0, SideloadSettings.GameInitBundleName);
        foreach (string bundle in bundles)
        {
            string destination = Paths.GameAppDataPath + bundle;
            // Empty names are skipped, and any file already there is never fetched again.
            if (string.IsNullOrEmpty(bundle) || File.Exists(destination))
            {
                continue;
            }
            using WWW www = new WWW(SideloadSettings.RootURL.TrimEnd('/') + "/" + bundle);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("Could not sideload " + bundle + ": " + www.error);
                // Nothing is written on failure, so the bundle is tried again on the next call.
                continue;
            }
            File.WriteAllBytes(destination, www.bytes);
            Debug.Log("Sideloaded " + bundle);
        }
        Destroy(gameObject);
    }
}
