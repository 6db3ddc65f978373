/*
 * Opens a journal book through an action queue and checks which entry it shows. Three entries are
 * built under an inactive book, with the first two unlocked. The book's private entry and unlock
 * arrays are set before it is activated. The test expects opening to show only the newest unlocked
 * entry, with its text and its subtitled reading. Releasing input on the book closes it and stops
 * the subtitles.
 */
using UnityEngine;
using Xunit;

/// <summary> The journal book, its entries' text and audio. </summary>
public class BookTests
{
    [Fact]
    public void OpenBookActionOpensTheNewestUnlockedEntry()
    {
        UnityHost.Reset();
        AudioTests.DevelopmentTexts();
        new GameObject("Subtitles", typeof(Subtitles));
        StateBool[] unlocks = new StateBool[3];
        GameObject[] entries = new GameObject[3];
        GameObject book = new GameObject("Book", typeof(BoxCollider));
        // The book stays inactive while Book is added and both private arrays are set. It is
        // activated only once entries and unlocks are in place.
        book.active = false;
        for (int i = 0; i < 3; i++)
        {
            unlocks[i] = ScriptableObject.CreateInstance<StateBool>();
            // Unlocks 0 and 1 are true and unlock 2 is false, so entry 1 is the newest unlocked
            // one.
            unlocks[i].Value = i < 2;
            entries[i] = new GameObject("Entry " + i, typeof(SpriteText), typeof(JournalText), typeof(JournalAudio));
            entries[i].transform.parent = book.transform;
            // The key holds a backslash followed by n. The assertion below expects "Entry\n1" with
            // a real line break, so the text path turns the escape into a newline.
            entries[i].GetComponent<JournalText>().m_textKey = "Entry\\n" + i;
            entries[i].GetComponent<JournalText>().m_textDisplay = entries[i].GetComponent<SpriteText>();
            SubtitledAudio reading = entries[i].GetComponent<JournalAudio>().m_audio = ScriptableObject.CreateInstance<SubtitledAudio>();
            reading.clip = new AudioClip("reading " + i, 9);
            reading.lines = new[] { new SubtitledAudio.Line { text = "Dear diary", endTime = 9 } };
        }
        UnityHost.SetField(book.AddComponent<Book>(), "m_entries", entries);
        UnityHost.SetField(book.GetComponent<Book>(), "m_unlocks", unlocks);
        book.active = true;
        Assert.False(Book.Open);
        Assert.False(entries[0].active);

        ActionQueue queue = new GameObject("Queue", typeof(OpenBookAction), typeof(ActionQueue)).GetComponent<ActionQueue>();
        queue.m_actions = new ActionQueueElement[] { queue.GetComponent<OpenBookAction>() };
        queue.StartActionQueue();
        // One step lets the queue run OpenBookAction.
        UnityHost.Step();
        Assert.True(Book.Open);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(entries, e => e.active));
        Assert.Equal("Entry\n1", entries[1].GetComponent<SpriteText>().Text);
        Assert.True(Subtitles.IsPlaying);
        Assert.Contains("Dear diary", UnityHost.Labels);

        // Sending OnInputUp to the book both closes it and ends the subtitled reading.
        book.SendMessage("OnInputUp", Vector2.zero);
        Assert.False(Book.Open);
        Assert.False(Subtitles.IsPlaying);
    }
}
