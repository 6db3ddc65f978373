/*
 * Runs scene transitions that fade to black or to white. The static entry points start a coroutine
 * on the single registered instance. That coroutine fades out, loads the node, releases the
 * skippable lockout and then fades back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("")] //This is what you call a forbidden-menu-item. We don't want it to be selectable in the editor
public class SceneLoader : MonoBehaviour {
    private static SceneLoader s_instance;

    public static float LoadSceneThroughBlack(string sceneName) {
        if(s_instance == null) {
            Debug.LogError("SceneLoader has no instance.");
            return 0;
        }
        s_instance.StartCoroutine(s_instance.Go(sceneName));
        // Returns 0.1 once the transition has started and 0 when no instance exists; the coroutine
        // keeps running after the return.
        return 0.1f;
    }

    public static float LoadSceneThroughWhite(string sceneName) {
        if(s_instance == null) {
            Debug.LogError("SceneLoader has no instance.");
            return 0;
        }
        s_instance.StartCoroutine(s_instance.GoWhite(sceneName));
        return 0.1f;
    }


    private IEnumerator Go(string sceneName) {
        SkippableLockout.Add();
        yield return FullscreenFader.FadeToBlack();
        Node.LoadNode(sceneName);
        // The lockout spans the fade-out and the node load, and it is released before the fade-in.
        SkippableLockout.Subtract();
        yield return FullscreenFader.FadeFromBlack();
    }

    private IEnumerator GoWhite(string sceneName) {
        SkippableLockout.Add();
        yield return FullscreenFader.FadeToWhite();
        Node.LoadNode(sceneName);
        SkippableLockout.Subtract();
        yield return FullscreenFader.FadeFromWhite();
    }
    private void Awake() {
        // The first instance to wake keeps the slot; later ones only log a warning and are never
        // used by the static methods.
        if(s_instance != null) {
            Debug.LogWarning("Multiple instances of SceneLoader");
        } else {
            s_instance = this;
        }
    }
}
