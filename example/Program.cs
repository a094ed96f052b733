// The host's part: starts the game as the engine would, opens each popup, sends the clicks that
// tk2dUIItem would send, and prints what each job did.
using System;
using System.Collections.Generic;
using Data;
using PriveLio;
using PriveLio.Context;
using UnityEngine;
using BONUS_TYPE = BonusPopupHandler.BONUS_TYPE;
using BRANCH_ALERT_TYPE = BranchAlertPopupHandler.BRANCH_ALERT_TYPE;

// Prints a blank line and then the title between double equals signs, so each job's output starts
// under its own heading.
static void Job(string title) => Console.WriteLine("\n== " + title + " ==");

// What an earlier run left: installed as 1.0.1 three days ago, a best score saved before stars were counted.
Scenes.MainCamera();
// These saved keys must be written before the Director is built, so that its Start reads an
// earlier install and older level records rather than a fresh state.
PlayerPrefs.SetString("InstallVersion", "1.0.1");
PlayerPrefs.SetString("InstallTime", DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd HH:mm:ss"));
PlayerPrefs.SetString("Package.Kindergartner.0", "{\"best\":250}");
PlayerPrefs.SetString("Package.Kindergartner.1", "{\"best\":320,\"starCount\":3}");

// Later jobs read the data root and the Director's static values, so this job must run first.
Job("Start");
Director director = Scenes.Build<Director>("Director");
// SendMessage calls Start by name, as the engine would when the object enters the scene.
director.gameObject.SendMessage("Start");
Data.Root root = DataContainer<Data.Root>.Data;
Console.WriteLine($"scene {Scene.current}, total stars {root.GetTotalStars()}, ads running {BADManager.Running}, social {Social.Active.GetType().Name}");

Job("Play time");
// The clock moves 40 seconds before the pause, so the pause has play time to store; the 10 seconds
// added later is only counted by the quit.
Time.Advance(40f);
director.gameObject.SendMessage("OnApplicationPause", true);
Console.WriteLine($"played {Director.nowPlayTime} s, saved TotalPlayTime {PlayerPrefs.GetFloat("TotalPlayTime")}");
Time.Advance(10f);
director.gameObject.SendMessage("OnApplicationQuit");
Console.WriteLine($"after quit: TotalPlayTime {PlayerPrefs.GetFloat("TotalPlayTime")}");

Job("Remove-ads offer");
BADManager.ShowInterstitial();
// The same flag is printed after one and after two interstitials, so any change between the two
// lines comes from the second call and the install time saved above.
Console.WriteLine($"after 1 interstitial: {Director.isVaildRemoveAds}");
BADManager.ShowInterstitial();
Console.WriteLine($"after 2 interstitials, installed 3 days ago: {Director.isVaildRemoveAds}");

Job("Ads for a paying player");
// One hint is gained before IsRich and the ads state are printed, so both lines show the state
// after a gain.
Wallet.Gain("hint", 1);
Console.WriteLine($"rich {UncleBill.IsRich}: ads running {BADManager.Running} (the store here answers unpaid)");

Job("Data migration");
// The package is loaded after the two records saved at the start; level 0 held only a best score,
// so its starCount line shows what loading derived for it.
Package kindergartner = PackageHelper.GetPackageByName("Kindergartner");
Console.WriteLine($"level 0 best {kindergartner.levelTables.levels[0].record.best} -> starCount {kindergartner.levelTables.levels[0].record.starCount}, DataMigrationVersion {PlayerPrefs.GetString("DataMigrationVersion")}");

Job("Game Center popup");
AppleGameCenterPopupHandler gameCenter = Scenes.Build<AppleGameCenterPopupHandler>("AppleGameCenterPopup");
Console.WriteLine($"form scale {gameCenter.form.transform.localScale}");
// The popup opens with no parameters; the three clicks after it go through the same handler in the
// order a player might tap them.
Scene.OpenPopup(gameCenter.gameObject, null, null);
gameCenter.gameObject.SendMessage("OnClickLeaderboard");
gameCenter.gameObject.SendMessage("OnClickAchievement");
gameCenter.gameObject.SendMessage("OnEscape");

Job("Attendance reward popup");
// The start date is set two days back and days 0 and 1 are marked as claimed before the popup is
// built and opened.
PlayerPrefs.SetString("dailyRewardStartDate", DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss"));
PlayerPrefs.SetInt("dailyReward0", 1);
PlayerPrefs.SetInt("dailyReward1", 1);
AttendanceRewardPopupHandler attendance = Scenes.Build<AttendanceRewardPopupHandler>("AttendanceRewardPopup");
Scene.OpenPopup(attendance.gameObject, null, null);
foreach (AttendanceItem cell in attendance.daily)
    Console.Write($"{cell.dayText.text}: {(cell.hint.activeSelf ? cell.hintIcon.spriteName : "gift")}  ");
Console.WriteLine($"\nhints {Wallet.GetItemCount("hint")}, confirm button {attendance.confirmButton.activeSelf}");
// Three seconds pass so the gift animation can finish before the second print.
Time.Advance(3f);
Console.WriteLine($"after the gift animation: colour paper {attendance.colorPaper.activeSelf}, confirm button {attendance.confirmButton.activeSelf}, day 3 icon {attendance.daily[2].hintIcon.spriteName}");
attendance.gameObject.SendMessage("OnClickOK");

Job("Bonus popup (and AnimateShine)");
BonusPopupHandler bonus = Scenes.Build<BonusPopupHandler>("BonusPopup");
bonus.shine.AddComponent<AnimateShine>();
// One dictionary serves every bonus type; only "type" is overwritten in each pass, so package,
// level, levelLength and hintCount stay the same.
Dictionary<string, object> param = new Dictionary<string, object> { ["package"] = kindergartner, ["level"] = kindergartner.levelTables.levels[1], ["levelLength"] = 3, ["hintCount"] = 2 };
foreach (BONUS_TYPE type in Enum.GetValues<BONUS_TYPE>())
{
    param["type"] = (int)type;
    Scene.OpenPopup(bonus.gameObject, param, null);
    Console.WriteLine($"{type}: \"{bonus.subTitle.text}\" \"{bonus.content.text}\" hints {Wallet.GetItemCount("hint")}");
    // Only PACKAGE steps the clock: 0.3 s for the finger, a click, 0.2 s for the squash, 0.7 s
    // more for the opened gift, then 4.5 s of shine rotation.
    if (type == BONUS_TYPE.PACKAGE)
    {
        Console.WriteLine($"package gotHint {kindergartner.record.gotHint}");
        Time.Advance(0.3f);
        Console.WriteLine($"finger at {bonus.finger.transform.localPosition}, alpha {bonus.finger.color.a:0.##}");
        bonus.gameObject.SendMessage("OnClickPopup");
        Time.Advance(0.2f);
        Console.WriteLine($"gift squashed to {bonus.gift.transform.localScale}");
        Time.Advance(0.7f);
        Console.WriteLine($"gift opened {bonus.giftOpened.activeSelf}, shine {bonus.shine.activeSelf}, ok {bonus.ok.activeSelf}");
        Time.Advance(4.5f);
        Console.WriteLine($"shine turned {bonus.shine.transform.localRotation.eulerAngles.z:0.#} degrees in 4.5 s");
    }
    // OK is sent at the end of every pass, so the popup is closed before the next type opens it
    // again.
    bonus.gameObject.SendMessage("OnClickOK");
}

Job("Branch alert popup");
BranchAlertPopupHandler branch = Scenes.Build<BranchAlertPopupHandler>("BranchAlertPopup");
// The popup type is passed as the open parameter; Scenes.Get then reads the child named "message"
// by name.
Scene.OpenPopup(branch.gameObject, BRANCH_ALERT_TYPE.LOCK, null);
Console.WriteLine(Scenes.Get<tk2dTextMesh>(branch, "message").text);
// The purchase is sent with a null argument, and the lock state and open popup are printed
// straight after it.
branch.gameObject.SendMessage("OnBtnPurchase", null);
Console.WriteLine($"Branch locked {PackageHelper.GetPackageByName("Branch").record.locked}, popup open {Scene.IsPopupOpen()}");
branch.gameObject.SendMessage("OnClickNotNow");
Scene.OpenPopup(branch.gameObject, BRANCH_ALERT_TYPE.UNLOCK, null);
Console.WriteLine($"unlock shown {Scenes.Get<GameObject>(branch, "unlockRoot").activeSelf}");
branch.gameObject.SendMessage("OnClickOK");
// The popup is opened once more only to check that Escape closes it.
Scene.OpenPopup(branch.gameObject, BRANCH_ALERT_TYPE.LOCK, null);
branch.gameObject.SendMessage("OnEscape");

Job("Center");
Center center = Scenes.Build<Center>("Center");
// obj2 is moved to x = 4 before Start runs, so Start sees the new position when it places
// centerObj.
center.obj2.transform.position = new Vector3(4, 0, 0);
center.gameObject.SendMessage("Start");
Console.WriteLine($"centerObj at {center.centerObj.transform.position}");

Job("Direction");
Direction.Init(Vector3.zero);
// The swipe (0.1, -1, 0) points almost straight down, with a small sideways part.
Console.WriteLine($"threshold {Direction.intervalLenght:0.###}, swipe down: {Direction.CheckDirection(new Vector3(0.1f, -1, 0))}");

Job("tk2dCameraExt");
tk2dCamera camera = new GameObject("tk2dCamera").AddComponent<tk2dCamera>();
// A 1920×1080 native resolution is set against a 640×960 portrait target with 6.4×9.6 extents, so
// FitWidth has to scale from landscape to portrait.
camera.NativeResolution = new Vector2(1920, 1080);
camera.TargetResolution = new Vector2(640, 960);
camera.NativeScreenExtents = new Rect(0, 0, 6.4f, 9.6f);
camera.CurrentResolutionOverride.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
Console.WriteLine($"FitWidth portrait: resolution {camera.GetOverrideResolution()}, extents {camera.GetOverrideExtents()}");
