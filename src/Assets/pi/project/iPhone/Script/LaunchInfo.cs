/*
 * Per-state ClickLauncher entry linking a MetaState state id to the queue run on click.
 */
using UnityEngine;

[System.Serializable]
public class LaunchInfo : IMetaStateLinked
{
    public int msiID;
    public ActionQueue actionQueue;

    public int StateID
    {
        get
        {
            return msiID;
        }
        set
        {
            msiID = value;
        }
    }
}
