using System;
using UnityEngine;

[System.Serializable]
public class MissionsGroup
{
    public string name_id;
    public Mission[] missions;

    public bool isFinished;
    /// <summary>
    /// Индекс текущей Mission [из массива missions]
    /// </summary>
    public int curMissionIndex;

    public enum Type {GROUP_1, GROUP_2, GROUP_3, GROUP_4, NONE};
    /// <summary>
    /// Stays NONE unless one of the four groups is assigned.
    /// </summary>
    public Type type = Type.NONE;
}
