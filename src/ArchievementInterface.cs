using UnityEngine;

/// <summary>
/// Base of the achievement assets: a count to reach and the coins it pays. ArchievementList keeps
/// the progress.
/// </summary>
public abstract class ArchievementInterface : ScriptableObject
{
    /// <summary>
    /// The count that completes the achievement.
    /// </summary>
    public int maximumValue = 1;
    public int bonusCoin;

    public abstract string description();

    /// <summary>
    /// Called when the achievement completes, before its count starts again.
    /// </summary>
    public abstract void resetArchievement();

    public virtual int getBonusCoin()
    {
        return bonusCoin;
    }
}
