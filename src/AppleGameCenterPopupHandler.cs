/*
 * Opens the platform leaderboard or achievements screen from a popup, signing the player in first
 * when needed. Each button handler plays a click sound. If the social platform is already
 * authenticated, it syncs local data and opens the platform UI at once. Otherwise it blocks the
 * popup camera with a loading message, authenticates, and runs the same sync-and-show steps only
 * when sign-in succeeds.
 */
using UnityEngine;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Context;
using PriveLio.Rest;
using PriveLio.Unice;
using PriveLio.Unice.Event;
using Data;

public class AppleGameCenterPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public GameObject form;


    /// <summary>
    /// Shrinks the form uniformly when the camera is narrower than 0.6 width per height. For
    /// example, aspect 0.5625 gives scale 0.9375, while an aspect of 0.6 or wider leaves the form
    /// unchanged.
    /// </summary>
    private void Awake()
    {
        float aspectRatio = cam.aspect / (0.6f);
        if (aspectRatio < 1)
        {
            this.form.transform.localScale = new Vector3(aspectRatio, aspectRatio, 1);
        }
    }

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
    }

    public void OnLeavePopup()
    {

    }

    private void OnClickLeaderboard()
    {
        BMSoundHelper.Play("btn_all", false, 1f);
        if (PriveLio.Context.SocialPlatformBase.Authenticated)
        {
            // Both sync calls come before ShowLeaderboardUI, in the same order as in the sign-in
            // callback below.
            PriveLio.SocialInfoReporter.SyncLeaderBoard();
            LeaderBoardReporter.SyncLeaderBoard();
            PriveLio.Context.SocialPlatformBase.ShowLeaderboardUI();
        }
        else
        {
        // The block is lifted only inside the callback, so the popup stays covered until
        // authentication answers, whether it succeeds or fails.
        Scene.BlockWithMsg("Loading", cam);

        PriveLio.Context.SocialPlatformBase.Authenticate(delegate(bool success)
            {
        Scene.UnBlock(cam);
                if (success)
                {
                    PriveLio.SocialInfoReporter.SyncLeaderBoard();
                    LeaderBoardReporter.SyncLeaderBoard();
                    PriveLio.Context.SocialPlatformBase.ShowLeaderboardUI();
                    PriveLio.Context.SocialPlatformBase.Authenticate(null);
                }
                else
                {
                    // On failure only a warning is logged; the player sees no message and can tap
                    // again.
                    UnityEngine.Debug.LogWarning("SocialInit Fail");
                }
            });
        }
    }

    private void OnClickAchievement()
    {
        BMSoundHelper.Play("btn_all", false, 1f);
        if (PriveLio.Context.SocialPlatformBase.Authenticated)
        {
            // Same flow as OnClickLeaderboard, with achievement sync (SyncAchievement is passed
            // true) and the achievements UI instead.
            PriveLio.SocialInfoReporter.SyncAchievements();
            AchievementReporter.SyncAchievement(true);
            PriveLio.Context.SocialPlatformBase.ShowAchievementsUI();
        }
        else
        {
        Scene.BlockWithMsg("Loading", cam);

        PriveLio.Context.SocialPlatformBase.Authenticate(delegate(bool success)
            {
        Scene.UnBlock(cam);
                if (success)
                {
                    PriveLio.SocialInfoReporter.SyncAchievements();
                    AchievementReporter.SyncAchievement(true);
                    PriveLio.Context.SocialPlatformBase.ShowAchievementsUI();
                    PriveLio.Context.SocialPlatformBase.Authenticate(null);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("SocialInit Fail");
                }
            });
        }
    }

    private void OnEscape()
    {
        BMSoundHelper.Play("btn_back", false, 1f);
        // Uses the back sound and closes the popup with a null result.
        Scene.ClosePopup(null);
    }
}
