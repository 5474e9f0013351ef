using System;

public enum ChallengesType
{
    ClearLevelIn_N_Seconds,
    CloseDodge_N_Obstacles,
    Complete_N_LevelsConsectively,
    Drift_N_seconds_InARow,
    PlayGameFor_N_DaysConsectively,
    Unlock_Nth_Car,
    Unlock_N_NoOfCars
}

/// <summary>
/// n is the challenge's number: seconds, dodges, levels, days, a vehicle index or a vehicle count.
/// </summary>
[Serializable]
public class Challenge
{
    public string title;
    public int rewardCoins;
    public ChallengesType challengeType;
    public float n;
    public bool isLocked;
    public bool isCompleted;
    public bool isClaimed;
}
