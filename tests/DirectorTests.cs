/*
 * Tests that drive the director from a new install: they seed PlayerPrefs, build and start it
 * through the shared base class, then move simulated time or send lifecycle messages and check the
 * stored data, scene, ad state and social reports. Star totals, play time, the remove-ads offer,
 * ad shutdown for rich players and one-time data migration are checked here.
 */
using System;
using Data;
using PriveLio;
using PriveLio.Context;
using UnityEngine;
using UnityEngine.SocialPlatforms.PPrefs;
using Xunit;

public class DirectorTests : GameTest
{
    [Fact]
    public void StartRecountsStarsChangesToIntroAndShowsAds()
    {
        // Each package keeps its levels under "Package.<name>.<index>", so these two records on
        // different packages must sum to 3.
        PlayerPrefs.SetString("Package.Kindergartner.0", "{\"starCount\":2}");
        PlayerPrefs.SetString("Package.Branch.1", "{\"starCount\":1}");
        StartDirector();
        Assert.Equal(3, DataContainer<Data.Root>.Data.GetTotalStars());
        Assert.Equal("IntroScene", Scene.current);
        Assert.True(BADManager.Running);
        Assert.IsType<PPrefsSocialPlatform>(Social.Active);
        Assert.Equal("1.1.0", Profile.InstallVersion);
    }

    [Fact]
    public void PlayTimeIsReportedAndSavedOnPauseAndQuit()
    {
        PlayerPrefs.SetFloat("TotalPlayTime", 100f);
        StartDirector();
        Time.Advance(4f);
        // The saved 100 seconds plus 4 simulated seconds gives 104.
        Assert.Equal(104f, Director.nowPlayTime);
        Assert.Equal("2", PlayerPrefs.GetString("Social." + AchievementReporter.PlayTimeAchievement));
        // Pausing saves the running total. The test sends no resume, yet the quit below saves 106,
        // so time keeps counting after a pause.
        director.SendMessage("OnApplicationPause", true);
        Assert.Equal(104f, PlayerPrefs.GetFloat("TotalPlayTime"));
        Time.Advance(2f);
        director.SendMessage("OnApplicationQuit");
        Assert.Equal(106f, PlayerPrefs.GetFloat("TotalPlayTime"));
    }

    /// <summary>
    /// Only the row with both two days since install and a second interstitial expects the offer.
    /// One interstitial, or an install from today, is not enough.
    /// </summary>
    [Theory]
    [InlineData(2, 2, true)]
    [InlineData(2, 1, false)]
    [InlineData(0, 2, false)]
    public void RemoveAdsOfferComesWithTheSecondInterstitialADayAfterInstall(int daysAgo, int interstitials, bool offered)
    {
        PlayerPrefs.SetString("InstallVersion", "1.1.0");
        // The install time is written in the same format the game stores it in, shifted back by
        // the given number of days.
        PlayerPrefs.SetString("InstallTime", DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss"));
        StartDirector();
        for (int i = 0; i < interstitials; i++)
            BADManager.ShowInterstitial();
        Assert.Equal(offered, Director.isVaildRemoveAds);
    }

    [Fact]
    public void AdsStopWhenThePlayerBecomesRich()
    {
        StartDirector();
        // Becoming rich alone does not stop the ads here. The wallet change below is what makes
        // the director check again.
        UncleBill.IsRich = true;
        Wallet.Gain("hint", 1);
        Assert.False(BADManager.Running);
    }

    [Fact]
    public void RichPlayerGetsNoBanner()
    {
        // Set before the start, so the banner is never started at all.
        UncleBill.IsRich = true;
        StartDirector();
        Assert.False(BADManager.Running);
    }

    [Fact]
    public void MigrationFrom101CountsStarsFromBestOnce()
    {
        PlayerPrefs.SetString("InstallVersion", "1.0.1");
        // The old 1.0.1 record carries only a best score. The migration must turn 250 into two
        // stars and save that count back.
        PlayerPrefs.SetString("Package.Kindergartner.0", "{\"best\":250}");
        StartDirector();
        Level level = PackageHelper.GetPackageByName("Kindergartner").levelTables.levels[0];
        Assert.Equal(2, level.record.starCount);
        Assert.Contains("\"starCount\":2", PlayerPrefs.GetString("Package.Kindergartner.0"));
        Assert.Equal("1.1.0", PlayerPrefs.GetString("DataMigrationVersion"));
        // Raising the best and starting again must leave the count at 2, because the migration
        // version is already saved and the migration does not run a second time.
        level.record.best = 350;
        director.SendMessage("Start");
        Assert.Equal(2, level.record.starCount);
    }
}
