/// <summary>
/// A bundle of the five ball traits: freeze duration, ball count, aim assist, score multiplier and
/// currency multiplier. Its MAX_ constants are the upper bounds applied by CollectableItemData's
/// GetTotal* methods. New instances get default base values, such as 3 balls and multipliers of 1.
/// Zero gives an all-zero instance that serves as an empty upgrade sum. CopyFrom returns a separate
/// instance holding the same five values.
/// </summary>
public class BallTraits
{
    public const int MIN_BALL_COUNT = 0;
    public const int MAX_BALL_COUNT = 8;
    public const float MIN_AIM_ASSIST = 0f;
    public const float MAX_AIM_ASSIST = 1f;
    public const float MIN_SCORE_MULTIPLIER = 0f;
    public const float MAX_SCORE_MULTIPLIER = 3f;
    public const float MIN_CURRENCY_MULTIPLIER = 0f;
    public const float MAX_CURRENCY_MULTIPLIER = 3f;
    public const float MIN_FREEZE_DURATION = 0f;
    public const float MAX_FREEZE_DURATION = 1.5f;

    public float freezeDuration;
    public int ballCount = 3;
    public float assistedAim = 0.5f;
    public float scoreMultiplier = 1;
    public float currencyMultiplier = 1;

    public static BallTraits Zero()
    {
        BallTraits traits = new BallTraits();
        traits.ballCount = 0;
        traits.assistedAim = 0;
        traits.scoreMultiplier = 0;
        traits.currencyMultiplier = 0;
        traits.freezeDuration = 0;

        return traits;
    }

    public static BallTraits CopyFrom(BallTraits traits)
    {
        return new BallTraits()
        {
            ballCount = traits.ballCount,
            assistedAim = traits.assistedAim,
            scoreMultiplier = traits.scoreMultiplier,
            currencyMultiplier = traits.currencyMultiplier,
            freezeDuration = traits.freezeDuration
        };
    }
}
