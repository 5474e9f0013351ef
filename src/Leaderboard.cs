/*
 * A lazily created singleton that hands scores and the leaderboard screen to Unity's Social API.
 * AddScoreToLeaderBorad reports a score to the board whose id it is given, such as one of the two
 * id fields. The report's outcome is only logged and is not returned to the caller.
 */
using UnityEngine;

public class Leaderboard
{
    private static Leaderboard instance;

    public static Leaderboard Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Leaderboard();
            }
            return instance;
        }
    }

    public string levels_leaderboard_id = "levels_leaderboard";
    public string challenges_leaderboard_id = "challenges_leaderboard";

    public void AddScoreToLeaderBorad(string id, long score)
    {
        Social.ReportScore(score, id, (bool success) =>
        {
            Debug.Log("Score " + score + " reported to " + id + ": " + (success ? "done" : "failed"));
        });
    }

    public void ShowAllLeaderBoards()
    {
        Social.ShowLeaderboardUI();
    }
}
