/*
 * Runs a sequence of rounds for one game type. The score, time and multiplier properties all read
 * the current round. Reset wires IncrementScore and UpdateRoundStatus to Game.instance events, so
 * score or the time status can trigger NextRound. Reset must come before StartGame, which starts
 * the round at currentRoundIndex.
 */
using System;
using UnityEngine;
using AlvaRa;

[Serializable]
public class ModeSettings
{
    public GameType gameType;
    public RoundSettings[] roundSettings;

    private int _roundScore = 0;

    public int currentRoundIndex { get; set; }
    /// <summary>
    /// Like the properties below, this is valid only while currentRoundIndex is below
    /// roundSettings.Length. NextRound sets it to Length after the final round.
    /// </summary>
    public int baseScore
    {
        get
        {
            return roundSettings[currentRoundIndex].scoreAmount;
        }
    }

    public float roundTime
    {
        get
        {
            return roundSettings[currentRoundIndex].roundTime;
        }
    }
    public float swishScoreMultiplier
    {
        get
        {
            return roundSettings[currentRoundIndex].swishScoreMultiplier;
        }
    }
    public float heatingUpMultiplier
    {
        get
        {
            return roundSettings[currentRoundIndex].heatingUpMultiplier;
        }
    }
    public float onFireMultiplier
    {
        get
        {
            return roundSettings[currentRoundIndex].onFireMultiplier;
        }
    }

    public void StartGame()
    {
        roundSettings[currentRoundIndex].StartRound();
    }

    public void Reset()
    {
        _roundScore = 0;

        for (int i = 0, iMax = roundSettings.Length; i < iMax; ++i)
        {
            roundSettings[i].Reset();
        }

        currentRoundIndex = 0;

        // Need to know once someone adds points on and there's enough
        // to trigger the next round
        Game.instance.onUpdateRoundStatusEvent -= UpdateRoundStatus;
        Game.instance.onIncrementScoreEvent -= IncrementScore;

        // Removing each handler before adding it keeps exactly one subscription, however many
        // times Reset runs, because removing an absent handler does nothing.
        Game.instance.onUpdateRoundStatusEvent += UpdateRoundStatus;
        Game.instance.onIncrementScoreEvent += IncrementScore;
    }

    /// <summary>
    /// The status counts down: with a target of 10, a drop from 10.2 to 9.9 ends a Type_Time round.
    /// </summary>
    private void UpdateRoundStatus(float status)
    {
        // This is only valid if this is happening while game over
        if (currentRoundIndex < roundSettings.Length)
        {
            RoundSettings currentRound = roundSettings[currentRoundIndex];

            // Time gets incremented from time, we're going in reverse
            if (currentRound.roundTransitionType == RoundSettings.TransitionType.Type_Time && 
                status <= currentRound.roundTransitionTarget && 
                currentRoundIndex < roundSettings.Length)
            {
                NextRound(currentRound);
            }
        }
    }

    /// <summary>
    /// For example, with a target of 10 and 3 points per shot, the round score runs 3, 6, 9, 12, so
    /// the round advances at 12 and the extra 2 points are not carried over.
    /// </summary>
    private void IncrementScore(int score)
    {
        // This is only valid if this is happening while game over
        _roundScore += score; 

        if (currentRoundIndex < roundSettings.Length)
        {
            RoundSettings currentRound = roundSettings[currentRoundIndex];

            // Score gets reset per round. If we transition to the next round at a certain score it will loop
            // until round is reset
            if (currentRound.roundTransitionType == RoundSettings.TransitionType.Type_Score && 
                _roundScore >= currentRound.roundTransitionTarget && 
                currentRoundIndex < roundSettings.Length)
            {
                NextRound(currentRound);
            }
        }
    }

    /// <summary>
    /// The index moves first. When the current round is the last, the index lands on
    /// roundSettings.Length, neither handler matches again, and that round is not ended here.
    /// EndRound must run before the next StartRound, because StartRound reads the times that
    /// EndRound records.
    /// </summary>
    private void NextRound(RoundSettings currentRound)
    {
        currentRoundIndex++;

        // This is only valid if this is happening while game over
        if (currentRoundIndex < roundSettings.Length)
        {
            // Reset round meter
            _roundScore = 0;

            // Need to end the current round
            currentRound.EndRound();

            // Start the new round for next
            roundSettings[currentRoundIndex].StartRound(currentRound);

            // Update game time
            Game.instance.AddGameTime(roundSettings[currentRoundIndex].roundTime);
        }
    }
}
