/*
 * Base class for the game tests. Its constructor returns static game state to a new install before
 * each test, and its helpers start the director or open a popup whose close results are collected.
 * Tests share static state, so parallel test runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Context;
using UnityEngine;
using UnityEngine.SocialPlatforms.PPrefs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new install: PlayerPrefs, the data, the popups and the static caches reset.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Every popup opened through Open gets this list's Add as its close callback, so each close
    /// adds one entry in order. A close with no value adds null.
    /// </summary>
    protected readonly List<object> results = new List<object>();
    protected GameObject director;

    protected GameTest()
    {
        // Popups are closed first, before their data is wiped, so no popup from an earlier test
        // stays on the stack.
        while (Scene.IsPopupOpen())
            Scene.ClosePopup(null);
        // The data root is dropped after the prefs are cleared, and the packages are loaded again,
        // so they start from empty records.
        PlayerPrefs.DeleteAll();
        DataContainer<Data.Root>.Data = null;
        PackageHelper.Init();
        Scenes.MainCamera();
        Social.Active = new PPrefsSocialPlatform();
        Wallet.itemChangedCallback = null;
        BADManager.OnAdOpened = null;
        BADManager.Running = false;
        UncleBill.IsRich = false;
        StoreService.approves = false;
        // These statics keep values across tests, so each is set back to the value a new install
        // starts with.
        BranchAlertPopupHandler.openableLevelCount = -1;
        AchievementReporter.reportedPercent = -1;
        Direction.intervalLenght = 0;
        Screen.orientation = ScreenOrientation.Portrait;
    }

    protected void StartDirector()
    {
        director = Scenes.Build<Director>("Director").gameObject;
        // Start is sent by hand, so a test can seed PlayerPrefs before it and send Start again
        // later to start a second time.
        director.SendMessage("Start");
    }

    protected T Open<T>(object param) where T : MonoBehaviour, new()
    {
        T popup = Scenes.Build<T>(typeof(T).Name);
        Scene.OpenPopup(popup.gameObject, param, results.Add);
        return popup;
    }

    public void Dispose()
    {
        // The director is turned off so the one left by this test stays inactive while later tests
        // move time forward.
        director?.SetActive(false);
    }
}
