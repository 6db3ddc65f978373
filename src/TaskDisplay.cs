/*
 * Shows the current challenge's task text, or an empty string while the game GUI is hidden, and
 * fades the text's material from clear up to its starting colour each time the text changes.
 * Update compares against the last requested text, so one coroutine starts for each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GUI/Task Display")]

public class TaskDisplay : GameGUIItem
{
    //Text display
    public TextMesh m_text;
    public float m_fadeTime;
    public Animation m_animation;

    protected bool m_fadingOut;
    protected string m_newText;
    protected Color m_colour;

    protected void Start()
    {
        // The colour read at start is the target of every fade.
        m_colour = renderer.material.color;
    }

    protected override void Update()
    {
        string newTextCand = GameGUIManager.Visible
            ? ChallengeGraph.GetChallenge().Task
            : String.Empty;

        if (newTextCand != m_newText)
        {
            m_newText = newTextCand;
            StartCoroutine(FadeToText(newTextCand));
        }
    }

    protected System.Collections.IEnumerator FadeToText(string text)
    {
        if (m_fadingOut) yield break;

        Color downColour = Color.clear;
        Color upColour = m_colour;
        if (m_animation != null && text != String.Empty)
        {
            Debug.Log("playing!");
            m_animation.Play();
        }
        m_text.text = m_newText;

        //Fade new text in
        for (float t = 0f; t < m_fadeTime; t += Time.deltaTime)
        {
            // The fade stops if the mesh text no longer matches the latest requested text.
            if (m_text.text != m_newText) yield break;
            renderer.material.color = Color.Lerp(downColour, upColour, t / m_fadeTime);
            // Yielding 0 waits one frame.
            yield return 0;
        }
        // Ends on the exact stored colour, because the loop stops before t reaches the fade time;
        // a fade time of 0 skips the loop and snaps straight to it.
        renderer.material.color = m_colour;
    }

}
