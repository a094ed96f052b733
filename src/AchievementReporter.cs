using System;
using UnityEngine;

public static class AchievementReporter
{
    public const string PlayTimeAchievement = "achievement.playtime";

    internal static int reportedPercent = -1;

    /// <summary>
    /// Play time as a percent of one hour, at most 100; reported when forced or when the whole
    /// percent changed.
    /// </summary>
    public static void ReportProgressPlayTime(float seconds, bool force)
    {
        int percent = Math.Min(100, (int)(seconds / 36f));
        if (!force && percent == reportedPercent)
            return;

        reportedPercent = percent;
        Social.Active.ReportProgress(PlayTimeAchievement, percent, null);
    }

    public static void SyncAchievement(bool force)
    {
        ReportProgressPlayTime(Director.nowPlayTime, force);
    }
}
