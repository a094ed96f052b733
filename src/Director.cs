using UnityEngine;

using System;
using Data;
using PriveLio;
using PriveLio.Localization;
using System.Collections;
using PriveLio.Context;
using PriveLio.Store;
using PriveLio.Services.GooglePlay;
using System.Collections.Generic;
using PriveLio.Achievement;

public class Director : MonoBehaviour {

	public static bool isVaildRemoveAds;

	public static int impRate;
	public static float playTime;
	public static float nowPlayTime;

	void Awake() {
		if(Application.isEditor) 
			Social.Active = Singleton<UnityEngine.SocialPlatforms.PPrefs.PPrefsSocialPlatform>.Instance;

		Platform.Init();
		PackageHelper.Init();

		DataContainer<Data.Root>.Data.SetTotalStars(0);
		DataContainer<Data.Root>.Data.GetTotalStars();
	}

	void Start() {
		Application.targetFrameRate = 60;

		isVaildRemoveAds = false;

		// 플레이타임 초기화 수행
		impRate = 0;
		playTime = 0f;	// 순수 플레이타임 (핸드폰에서 앱을 한번 종료(백그라운드로 들어가는 게 아닌 완전 종료)하기 전 까지 누적되는 시간.)
		nowPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0f);	// 핸드폰에서 한번 앱을 종료하기 전 까지 누적 시간

		Scene.allowOverLap = false;
		Scene.SceneChangeTime = 0.5f;
		Input.multiTouchEnabled = false;
		Scene.EnableAndroidEscapeEvent = true;

		// 보유금액 변화 이벤트 리스너 연동
		Wallet.itemChangedCallback += OnMsgItemChange;

		// 인트로씬 체인지
		Scene.ChangeTo("IntroScene");

		// 배너 띄우기
		ShowBanner();

		WriteHintDwattLog();

		string suffix = "_private";
		string customUrl = "http://playtomic-server.example:3000/";
		Playtomic.Initialize(BMPlatform.appID, BMPlatform.appID + suffix, customUrl);

		Handheld.StopActivityIndicator();
		DWATTLight.logEvent("LoadCompleteTime", Time.realtimeSinceStartup.ToString(), "OUT");

		BMSoundHelper.VolumeBGM = 1.0f;
		if (BMSoundHelper.EnableBGM) {
			BMSoundHelper.PlayBGM("BGM", 0, true);
		} else {
			BMSoundHelper.StopBGM();
		}

		DataMigration();

		StartCoroutine("UpdatePlayTime");
	}

	IEnumerator UpdatePlayTime() {
		while (true) {
			yield return new WaitForSeconds(2f);

			playTime += 2f;
			nowPlayTime += 2f;
			AchievementReporter.ReportProgressPlayTime(nowPlayTime, false);
		}
	}

	void OnApplicationPause (bool paused) {
		if (paused) {
			float _totalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0f);
			_totalPlayTime += playTime;
			playTime = 0f;
			PlayerPrefs.SetFloat("TotalPlayTime", _totalPlayTime);
			PlayerPrefs.Save();

		} else {
#if UNITY_ANDROID
			if (Scene.IsPopupOpen() &&
				Scene.CurrentPopupName() == "GoogleGameServicePopup") {
				Scene.SendMessage<GoogleGameServicePopupHandler>("SetButtonSignOut");
			}		
#endif
		}
	}

	void OnApplicationQuit() {
		float _totalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0f);
		_totalPlayTime += playTime;
		playTime = 0f;
		nowPlayTime = _totalPlayTime;
		PlayerPrefs.SetFloat("TotalPlayTime", _totalPlayTime);
		PlayerPrefs.Save();
	}

	void ShowBanner() {
		if (!UncleBill.IsRich) {
			BADManager.StartAdManager();
			BADManager.OnAdOpened += OpenedInterstitial;
		}
	}

	void OnMsgItemChange(InventoryItem item, int count) {
		if (UncleBill.IsRich) {
			BADManager.DestroyAdManager();
		}
	}

	void OpenedInterstitial() {
		if (PlayerPrefs.GetString("InstallTime", "NONE") != "NONE")
		{
			if (PlayerPrefs.GetString("InstallTime").Length < 10)
				return;

			string installTime = PlayerPrefs.GetString("InstallTime").Substring(0, 10);
			DateTime tillDate;
			
			DateTime now = DateTime.Now;

			TimeSpan ts;
			if (DateTime.TryParse(installTime, out tillDate))
			{
				ts = now - tillDate;
			}
			else
			{
				ts = now - now;
			}

			if (ts.Days > 0 && BADManager.ImpressionCount == 2 && !isVaildRemoveAds)
			{
				isVaildRemoveAds = true;
			}
		}

	}

	void WriteHintDwattLog() {
		int count = Wallet.GetItemCount("hint");
		DWATTHelper.logEvent("HaveHint", count.ToString(), string.Empty);
	}

	void DataMigration() {
		string lastVersion = string.Empty;
		string nowVersion = NativeInterface.GetBundleVersion();

		// 이전 버전 정보
		if(PlayerPrefs.HasKey("InstallVersion")) {
			lastVersion = PlayerPrefs.GetString("InstallVersion");
		}
		
		// 1.0.0 버전에서 1.0.1버전으로 데이터 마이그레이션(2014.01.02 이미 출시됨)
		if(lastVersion == "1.0.1" && !PlayerPrefs.HasKey("DataMigrationVersion")) {
			foreach(Package package in DataContainer<Data.Root>.Data.packageTables.packages) {
				if(PackageHelper.IsHeader(package))
					continue;
				
				DataMigrationLevels(package);
			}
			
			PlayerPrefs.SetString("DataMigrationVersion", nowVersion);
			PlayerPrefs.Save();
		}
	}

	void DataMigrationLevels(Package package) {
		foreach(Level level in package.levelTables.levels) {
			if(level.record.best == 0)
				continue;

			level.record.starCount = level.CountStar(level.record.best);
			level.SaveContext();
		}
	}
}
