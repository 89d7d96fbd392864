/*
 * Holds one round's tuning and scene setup and runs its start and end. StartRound plays the
 * transition sound, enables the round's objects and starts its animations. EndRound records, by
 * clip name, where each animation stopped, then stops them and disables the objects. Passing the
 * ended round into the next StartRound lets matching animations resume from that point.
 */
using UnityEngine;
using System;

[Serializable]
public class RoundSettings
{
    public enum TransitionType
    {
        Type_None,
        Type_Score,
        Type_Time,
        Type_Shots,
    }

    public class RoundTransition
    {
        public string animName;
        public float normalizedTime;
    }

    public string modeSettingName = "New Mode Setting";
    public int scoreAmount = 10;
    public float roundTime = 30.0f;
    public float swishScoreMultiplier = 1.2f;
    public float heatingUpMultiplier = 1.5f;
    public float onFireMultiplier = 2.25f;
    public AudioClip modeTransitionSound;
    public GameObject[] modeActiveObjects;
    public Animation[] modeAnimations;

    /// <summary>
    /// Only EndRound fills this and Reset clears it. GetAnimNormalizedTime loops over it, so it
    /// must be filled before that call.
    /// </summary>
    public RoundTransition[] transitionInfo;
    public TransitionType roundTransitionType;
    /// <summary>
    /// ModeSettings advances a Type_Score round when the round score reaches this value, and a
    /// Type_Time round when the status falls to this value or below.
    /// </summary>
    public float roundTransitionTarget = 0;

    public void StartRound()
    {
        StartRound(null);
    }

    public void StartRound(RoundSettings previousRound)
    {
        AudioManager.instance.PlaySingle(modeTransitionSound);

        for (int i = 0, iMax = modeActiveObjects.Length; i < iMax; ++i)
            modeActiveObjects[i].SetActive(true);

        for (int i = 0, iMax = modeAnimations.Length; i < iMax; ++i)
        {
            // Start from the middle of the animation by default
            float normalizedTime = 0.5f;

            // Transitions to the next animations so we can be eased
            if (previousRound != null)
                normalizedTime = previousRound.GetAnimNormalizedTime(modeAnimations[i].clip.name);

            // Clips are matched by name, e.g. if the previous round stopped a clip at 0.8, this
            // round's animation with that clip starts at 0.8. Without a previous round, or when no
            // name matches, the animation starts at 0.5.
            modeAnimations[i][modeAnimations[i].clip.name].normalizedTime = normalizedTime;
            modeAnimations[i].Play();
        }
    }

    public float GetAnimNormalizedTime(string name)
    {
        for (int i = 0, iMax = transitionInfo.Length; i < iMax; ++i)
        {
            if (transitionInfo[i].animName == name)
                return transitionInfo[i].normalizedTime;
        }

        return 0.5f;
    }

    public void EndRound()
    {
        // Store animations previous transitions 
        transitionInfo = new RoundTransition[modeAnimations.Length];
        for (int i = 0, iMax = modeAnimations.Length; i < iMax; ++i)
        {
            transitionInfo[i] = new RoundTransition();
            transitionInfo[i].animName = modeAnimations[i].clip.name;
            transitionInfo[i].normalizedTime = modeAnimations[i][modeAnimations[i].clip.name].normalizedTime;

            modeAnimations[i].Stop();
        }

        for (int i = 0, iMax = modeActiveObjects.Length; i < iMax; ++i)
            modeActiveObjects[i].SetActive(false);
    }

    /// <summary>
    /// Returns every animation to a stopped, mid-clip state but leaves modeActiveObjects as they
    /// are.
    /// </summary>
    public void Reset()
    {
        transitionInfo = null;

        for (int i = 0, iMax = modeAnimations.Length; i < iMax; ++i)
        {
            modeAnimations[i].Stop();
            modeAnimations[i][modeAnimations[i].clip.name].normalizedTime = 0.5f;
        }
    }
}
