/*
 * Shows the daily attendance reward when the popup opens and grants it at once. OnEnterPopup hides
 * the buttons and colored paper, then SetData works out the day index from a stored start date. It
 * marks every slot through SetItemImage, adds that day's hint count to the wallet and records the
 * claim in PlayerPrefs. The RECEIVABLE slot's animation later calls OnSetColorpaper and
 * OnSetButton.
 */
using UnityEngine;
using System;
using PriveLio;
using PriveLio.Unice;
using Holoville.HOTween;
using Data;

public class AttendanceRewardPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    [SerializeField]
    private GameObject form;

    public AttendanceItem[] daily;
    public GameObject colorPaper;
    public GameObject confirmButton;

    public GameObject clickArea;

    private TimeSpan timespan;

    private void Awake()
    {
        float aspectRatio = UnityEngine.Camera.main.aspect / (0.6f);
        if (aspectRatio < 1)
        {
            this.form.transform.localScale = new Vector3(aspectRatio, aspectRatio, 1);
        }
    }

    public void OnEnterPopup(object param)
    {
        OnSetButton(false);

        colorPaper.SetActive(false);

        SetData();

        BMSoundHelper.Play("popup_gift", false, 1f);
    }

    public void OnLeavePopup()
    {
    }

    public void DoDataExchange()
    {
    }

    private void SetData()
    {
        string startDateParam = PlayerPrefs.GetString("dailyRewardStartDate", "none");
        DateTime startDate = new DateTime();
        DateTime now = DateTime.Now;
        // A missing start date (default "none") or one that fails to parse counts as exactly one
        // day elapsed, so Days is 1. A start date 3 days and 5 hours back gives Days 3.
        if (DateTime.TryParse(startDateParam, out startDate))
            timespan = now - startDate;
        else
            timespan = now - now.AddDays(-1);

        SetItemImage(timespan.Days);

        // The reward is granted here, on opening, not when OK is pressed.
        int count = daily[timespan.Days].count;
        Wallet.Gain("hint", count);
        Wallet.Save();

        // The per-day flag is read by SetItemImage on later openings; lastReceive keeps the latest
        // day index.
        PlayerPrefs.SetInt("dailyReward" + timespan.Days, 1);
        PlayerPrefs.SetInt("lastReceive", timespan.Days);
        PlayerPrefs.Save();
    }

    private void SetItemImage(int day)
    {
        for (int i = 0; i < daily.Length; i++)
        {
            // The slot is matched by its day field (day + 1), but the received flag is looked up
            // by array index i. These agree, as does SetData's daily[timespan.Days], when each
            // item's day equals its index plus one.
            if (daily[i].day == day + 1)
            {
                daily[i].SetData(AttendanceItem.STATUS.RECEIVABLE);
                continue;
            }

            if (PlayerPrefs.GetInt("dailyReward" + i, 0) == 1)
            {
                daily[i].SetData(AttendanceItem.STATUS.RECEIVED);
                continue;
            }

            daily[i].SetData(AttendanceItem.STATUS.NOTRECEIVE);
        }
    }

    private void OnSetColorpaper(bool enable)
    {
        colorPaper.SetActive(enable);
    }

    private void OnSetButton(bool enable)
    {
        confirmButton.SetActive(enable);
        clickArea.SetActive(enable);
    }

    private void OnClickOK()
    {
        BMSoundHelper.Play("btn_all", false, 1f);
        Scene.ClosePopup(null);
    }
}
