/*
 * Reports the star total from the loaded data to the total-stars leaderboard.
 */
using UnityEngine;

public static class LeaderBoardReporter
{
    public const string TotalStarsBoard = "leaderboard.totalstars";

    public static void SyncLeaderBoard()
    {
        Social.Active.ReportScore(DataContainer<Data.Root>.Data.GetTotalStars(), TotalStarsBoard, null);
    }
}
