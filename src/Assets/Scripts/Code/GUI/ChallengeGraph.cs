using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The challenges of the game and what each depends on; tells what the player should work on now.
/// Read from a text asset, one challenge a line, fields split by '|':
/// <c>name|location|done variable|hint key|task|needed challenge,needed challenge...</c>
/// A challenge is open when the challenges it needs are done.
/// </summary>
public static class ChallengeGraph
{
    private static List<ChallengeNode> s_nodes = new List<ChallengeNode>();

    public static void Initialize(TextAsset graph)
    {
        s_nodes.Clear();
        foreach (string line in graph.text.Split('\n'))
        {
            if (line.Trim() != "")
                s_nodes.Add(new ChallengeNode(line.Trim().Split('|')));
        }
    }

    /// <summary> The challenge to work on now at the current location </summary>
    public static ChallengeNode GetChallenge()
    {
        return GetChallenge(StateManager.CurrentLocationVar().Value);
    }

    /// <summary> The first open challenge not done yet, preferring one at the location; null when none is left </summary>
    public static ChallengeNode GetChallenge(string location)
    {
        ChallengeNode found = null;
        foreach (ChallengeNode node in s_nodes)
        {
            if (node.Done || !System.Array.TrueForAll(node.m_needs, (string need) => s_nodes.Find((ChallengeNode n) => n.Name == need).Done))
                continue;
            if (node.Location == location)
                return node;
            if (found == null)
                found = node;
        }
        return found;
    }
}
