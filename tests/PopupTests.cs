/*
 * Popup tests: each opens a handler through the base class, then sends it click and escape
 * messages, moves time and checks wallet hints, saved records, texts, shown objects, scene
 * blocking and the values the popup returns when it closes. They cover the Game Center popup with
 * a platform that signs in and one that refuses, attendance rewards, bonus hints and their texts,
 * and the branch lock alert with its purchase path. Popups are reopened or closed through the
 * shared results list, so the order of close values is part of what is checked.
 */
using System;
using System.Collections.Generic;
using Data;
using PriveLio;
using PriveLio.Context;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using BONUS_TYPE = BonusPopupHandler.BONUS_TYPE;
using BRANCH_ALERT_TYPE = BranchAlertPopupHandler.BRANCH_ALERT_TYPE;

public class PopupTests : GameTest
{
    /// <summary>
    /// A platform that records each call by name, or by board or achievement id, and fails every
    /// sign-in.
    /// </summary>
    class RefusingPlatform : ISocialPlatform
    {
        public readonly List<string> calls = new List<string>();

        public bool authenticated => false;
        public void Authenticate(Action<bool> callback)
        {
            calls.Add("Authenticate");
            // The failed result is passed back at once, so the popup's failure path runs inside
            // the same click.
            callback?.Invoke(false);
        }
        public void ReportScore(long score, string board, Action<bool> callback) => calls.Add(board);
        public void ReportProgress(string achievement, double progress, Action<bool> callback) => calls.Add(achievement);
        public void ShowLeaderboardUI() => calls.Add("ShowLeaderboardUI");
        public void ShowAchievementsUI() => calls.Add("ShowAchievementsUI");
    }

    [Fact]
    public void GameCenterSignsInReportsAndEscapes()
    {
        AppleGameCenterPopupHandler popup = Open<AppleGameCenterPopupHandler>(null);
        // The form is scaled to 0.5/0.6, about 0.833.
        Assert.Equal(0.5 / 0.6, popup.form.transform.localScale.x, 3);
        popup.gameObject.SendMessage("OnClickLeaderboard");
        // The first click signs in with the prefs-backed platform and must leave the scene
        // unblocked. On a new install the star total it reports is 0.
        Assert.True(Social.Active.authenticated);
        Assert.False(Scene.blocked);
        Assert.Equal("0", PlayerPrefs.GetString("Social." + LeaderBoardReporter.TotalStarsBoard));
        popup.gameObject.SendMessage("OnClickAchievement");
        Assert.Equal("0", PlayerPrefs.GetString("Social." + AchievementReporter.PlayTimeAchievement));
        popup.gameObject.SendMessage("OnEscape");
        // Escape closes with null, so the list holds exactly one null.
        Assert.Equal(new object[] { null }, results);
    }

    [Fact]
    public void FailedSignInUnblocksAndShowsNothing()
    {
        RefusingPlatform platform = new RefusingPlatform();
        Social.Active = platform;
        AppleGameCenterPopupHandler popup = Open<AppleGameCenterPopupHandler>(null);
        popup.gameObject.SendMessage("OnClickLeaderboard");
        popup.gameObject.SendMessage("OnClickAchievement");
        Assert.False(Scene.blocked);
        // Two clicks must give two sign-in attempts and nothing else, so no score, progress or UI
        // call follows a failed sign-in.
        Assert.Equal(new[] { "Authenticate", "Authenticate" }, platform.calls);
    }

    [Fact]
    public void AttendanceGrantsTheDaysHintsAndEndsOnTheConfirmButton()
    {
        // A start date two days back makes today index 2, shown as "Day 3". Day 0 is already
        // claimed, and day 1 is not.
        PlayerPrefs.SetString("dailyRewardStartDate", DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss"));
        PlayerPrefs.SetInt("dailyReward0", 1);
        AttendanceRewardPopupHandler popup = Open<AttendanceRewardPopupHandler>(null);
        AttendanceItem[] cells = popup.daily;
        Assert.Equal(cells[2].count, Wallet.GetItemCount("hint"));
        Assert.Equal(1, PlayerPrefs.GetInt("dailyReward2"));
        Assert.Equal("Day 3", cells[2].dayText.text);
        // A claimed day shows the gray hint icon and no gift. A missed day hides the hint and
        // shows the gift.
        Assert.Equal("icon_hint_gray", cells[0].hintIcon.spriteName);
        Assert.False(cells[0].gift.activeSelf);
        Assert.False(cells[1].hint.activeSelf);
        Assert.True(cells[1].gift.activeSelf);
        Assert.Equal("btn_hint", cells[2].hintIcon.spriteName);
        Assert.False(popup.confirmButton.activeSelf);
        // The reveal takes 3 seconds. Only after it are today's hint, the paper effect and the
        // confirm button shown.
        Time.Advance(3f);
        Assert.True(cells[2].hint.activeSelf);
        Assert.True(popup.colorPaper.activeSelf);
        Assert.True(popup.confirmButton.activeSelf);
        popup.gameObject.SendMessage("OnClickOK");
        Assert.False(Scene.IsPopupOpen());
    }

    [Fact]
    public void AttendanceWithoutAStartDateIsDayIndexOne()
    {
        AttendanceRewardPopupHandler popup = Open<AttendanceRewardPopupHandler>(null);
        // With no start date saved, the popup treats today as index 1 and saves that as the last
        // receive.
        Assert.Equal(1, PlayerPrefs.GetInt("lastReceive"));
        Assert.Equal("btn_hint", popup.daily[1].hintIcon.spriteName);
    }

    [Fact]
    public void PackageBonusGivesThreeHintsAndOpensTheGift()
    {
        Package package = PackageHelper.GetPackageByName("Kindergartner");
        // Every level is locked first, so the test can check the hint flag saved on the package
        // and on level 2.
        foreach (Level level in package.levelTables.levels)
            level.record.locked = true;
        BonusPopupHandler popup = Open<BonusPopupHandler>(new Dictionary<string, object> { ["type"] = 0, ["package"] = package });
        Assert.Equal(3, Wallet.GetItemCount("hint"));
        Assert.Equal("You gained 3 hints!", popup.content.text);
        Assert.Contains("\"gotHint\":true", PlayerPrefs.GetString("Package.Kindergartner"));
        Assert.Contains("\"gotHint\":true", PlayerPrefs.GetString("Package.Kindergartner.2"));
        Time.Advance(0.3f);
        // After 0.3 seconds the finger must have left its start position, so its hint animation is
        // running.
        Assert.NotEqual(new Vector3(1.7f, -1.7f, -3), popup.finger.transform.localPosition);
        popup.gameObject.SendMessage("OnClickPopup");
        Time.Advance(1f);
        Assert.True(popup.giftOpened.activeSelf);
        Assert.True(popup.ok.activeSelf);
        popup.gameObject.SendMessage("OnClickOK");
        // Position is taken right after OK and must not change 0.5 seconds later, so closing stops
        // the finger.
        Vector3 finger = popup.finger.transform.localPosition;
        Time.Advance(0.5f);
        Assert.Equal(finger, popup.finger.transform.localPosition);
        Assert.Equal(new object[] { null }, results);
    }

    [Fact]
    public void SecondTapOnTheGiftDoesNothing()
    {
        BonusPopupHandler popup = Open<BonusPopupHandler>(new Dictionary<string, object> { ["type"] = (int)BONUS_TYPE.DAILY_PUZZLE });
        popup.gameObject.SendMessage("OnClickPopup");
        Time.Advance(1f);
        popup.gameObject.SendMessage("OnClickPopup");
        Time.Advance(0.1f);
        // The first tap opens the gift over a second. A second tap after that must leave its scale
        // at 1, so no new animation starts.
        Assert.Equal(1, popup.gift.transform.localScale.x, 3);
    }

    /// <summary>
    /// Level rows give hint counts set by level number and level length. FBLIKE and COMEBACK give
    /// the hintCount of 2 passed in, and DAILY_PUZZLE gives 1. A count of 1 uses the singular
    /// "hint".
    /// </summary>
    [Theory]
    [InlineData(BONUS_TYPE.LEVEL, 60, 100, 1, "You gained 1 hint!")]
    [InlineData(BONUS_TYPE.LEVEL, 61, 100, 2, "You gained 2 hints!")]
    [InlineData(BONUS_TYPE.LEVEL, 121, 200, 3, "You gained 3 hints!")]
    [InlineData(BONUS_TYPE.LEVEL, 2, 3, 3, "You gained 3 hints!")]
    [InlineData(BONUS_TYPE.FBLIKE, 0, 0, 2, "You gained 2 hints!\nThank you for your time.")]
    [InlineData(BONUS_TYPE.COMEBACK, 0, 0, 2, "You gained 2 hints.\nLet's doodle again!")]
    [InlineData(BONUS_TYPE.DAILY_PUZZLE, 0, 0, 1, "You gained 1 hint!\nGet a new hint tomorrow.")]
    public void BonusHintsAndTexts(BONUS_TYPE type, int levelNum, int levelLength, int hints, string text)
    {
        Level level = PackageHelper.GetPackageByName("Kindergartner").levelTables.levels[0];
        level.num = levelNum;
        Dictionary<string, object> param = new Dictionary<string, object> { ["type"] = (int)type, ["level"] = level, ["levelLength"] = levelLength, ["hintCount"] = 2 };
        BonusPopupHandler popup = Open<BonusPopupHandler>(param);
        Assert.Equal(hints, Wallet.GetItemCount("hint"));
        Assert.Equal(text, popup.content.text);
    }

    [Fact]
    public void BranchAlertLocksUnlocksAndCloses()
    {
        PlayerPrefs.SetString("InstallVersion", "1.1.0");
        // With a 1.1.0 install the limit is 100 levels, so the lock message begins with that
        // number.
        BranchAlertPopupHandler popup = Open<BranchAlertPopupHandler>(BRANCH_ALERT_TYPE.LOCK);
        Assert.StartsWith("Finish 100 levels", Scenes.Get<tk2dTextMesh>(popup, "message").text);
        Assert.True(Scenes.Get<GameObject>(popup, "lockRoot").activeSelf);
        popup.gameObject.SendMessage("OnClickNotNow");
        // The same popup object is opened again with a new type, and each close adds its value to
        // the results.
        Scene.OpenPopup(popup.gameObject, BRANCH_ALERT_TYPE.UNLOCK, results.Add);
        Assert.True(Scenes.Get<GameObject>(popup, "unlockRoot").activeSelf);
        popup.gameObject.SendMessage("OnClickOK");
        Scene.OpenPopup(popup.gameObject, BRANCH_ALERT_TYPE.LOCK, results.Add);
        popup.gameObject.SendMessage("OnEscape");
        // Not now and escape both close with false, and OK closes with true.
        Assert.Equal(new object[] { false, true, false }, results);
    }

    /// <summary>
    /// Installs before 1.0.9 get 50 openable levels. 1.0.9 and the later versions tested get 100.
    /// </summary>
    [Theory]
    [InlineData("1.0.8", 50)]
    [InlineData("1.0.9", 100)]
    [InlineData("1.1.0", 100)]
    [InlineData("2.0.0", 100)]
    public void OpenableLevelCountByInstallVersion(string version, int count)
    {
        PlayerPrefs.SetString("InstallVersion", version);
        Assert.Equal(count, BranchAlertPopupHandler.OpenableLevelCount());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BranchPurchaseUnlocksOnlyWhenPaid(bool paid)
    {
        PlayerPrefs.SetString("InstallVersion", "1.1.0");
        StoreService.approves = paid;
        // Ads are started first so the test can see a paid purchase stop them.
        BADManager.StartAdManager();
        BranchAlertPopupHandler popup = Open<BranchAlertPopupHandler>(BRANCH_ALERT_TYPE.LOCK);
        popup.gameObject.SendMessage("OnBtnPurchase", null);
        // The scene must be unblocked whether or not the store approves.
        Assert.False(Scene.blocked);
        Assert.Equal(!paid, PackageHelper.GetPackageByName("Branch").record.locked);
        Assert.Equal(paid, PlayerPrefs.GetString("Package.Branch").Contains("\"locked\":false"));
        Assert.Equal(!paid, BADManager.Running);
        Assert.Equal(!paid, Scene.IsPopupOpen());
        // A paid purchase closes the popup with true. A refused one leaves it open with no result.
        Assert.Equal(paid ? new object[] { true } : new object[0], results);
    }
}
