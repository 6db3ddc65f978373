/*
 * Per-state flag matched to a MetaState state through msiID.
 */
using UnityEngine;

[System.Serializable]
public class LinkedBool : IMetaStateLinked
{
    public int msiID;
    public bool val;

    public int StateID
    {
        get { return msiID; }
        set { msiID = value; }
    }
}
