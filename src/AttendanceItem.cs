/*
 * Draws one day slot of the attendance reward grid and, for the day being claimed, plays the
 * gift-opening animation. SetData resets the slot, writes its day number and reward count, and
 * picks visuals from STATUS. Only RECEIVABLE starts ShowAnimation, which at its end messages
 * AttendanceRewardPopupHandler to show the colored paper and then its buttons.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using PriveLio;

public class AttendanceItem : MonoBehaviour
{
    /// <summary>
    /// Chosen by AttendanceRewardPopupHandler.SetItemImage: RECEIVABLE for the slot being claimed
    /// now, RECEIVED for slots whose stored flag is set, NOTRECEIVE for the rest.
    /// </summary>
    public enum STATUS
    {
        RECEIVED = 0,
        RECEIVABLE,
        NOTRECEIVE
    }

    public int day;
    public int count;

    public GameObject hint;
    public GameObject hintCount;
    public GameObject hintCountBg;
    public GameObject hintCountText;
    public GameObject today;
    public GameObject gift;
    public GameObject giftOpened;
    public GameObject dust;

    public tk2dSprite hintIcon;
    public tk2dTextMesh dayText;
    public tk2dTextMesh countText;

    public void SetData(STATUS status)
    {
        // The opened gift, dust and today marker start hidden on every call, so only the
        // RECEIVABLE animation brings them back.
        giftOpened.SetActive(false);
        dust.SetActive(false);

        today.SetActive(false);

        dayText.text = string.Format("Day {0}", day);
        dayText.Commit();
        dayText.gameObject.FadeIn(0, 1);

        countText.text = string.Format("{0}", count);
        countText.Commit();

        switch (status)
        {
            case STATUS.RECEIVED:
                hint.SetActive(true);
                hintIcon.spriteName = "icon_hint_gray";
                gift.SetActive(false);
                break;

            case STATUS.RECEIVABLE:
                hint.SetActive(false);
                gift.SetActive(true);
                hintIcon.spriteName = "btn_hint";
                // Started by name, so the same string can be used to stop it.
                StartCoroutine("ShowAnimation");
                break;

            case STATUS.NOTRECEIVE:
                hint.SetActive(false);
                gift.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Waits add up to about 2.3 seconds (0.5 + 0.3 + 0.1 + 0.7 + 0.4 + 0.1 + 0.2) before the
    /// popup's buttons appear.
    /// </summary>
    private IEnumerator ShowAnimation()
    {
        yield return new WaitForSeconds(.5f);
        today.FadeIn(.5f, 1);
        dayText.gameObject.FadeOut(.5f);

        yield return new WaitForSeconds(.3f);
        EaseType ease = EaseType.EaseInOutCubic;

        // The gift is stretched sideways, then 0.1 s later squashed vertically; when the squash
        // ends, the whole scale eases back to one.
        TweenParms parmsX = new TweenParms().Prop("localScale", new PlugVector3X(1.1f, ease));
        HOTween.To(gift.transform, .3f, parmsX);

        yield return new WaitForSeconds(.1f);
        TweenParms parmsY = new TweenParms().Prop("localScale", new PlugVector3Y(0.8f, ease)).OnComplete(delegate
        {
            HOTween.To(gift.transform, .3f, "localScale", Vector3.one * 1f);
        });

        HOTween.To(gift.transform, .3f, parmsY);

        yield return new WaitForSeconds(.7f);
        dust.SetActive(true);
        gift.FadeOut(.5f);
        giftOpened.FadeIn(.5f);

        yield return new WaitForSeconds(.4f);
        hint.SetActive(true);
        // Zero scale first so Popup grows the hint from nothing; the count stays hidden until the
        // hint has been triggered.
        hint.transform.localScale = Vector3.zero;
        hintCount.SetActive(false);
        hint.Popup(.2f);

        hintCount.SetActive(true);
        hintCountBg.PopupFadeIn(.2f);
        hintCountText.PopupFadeIn(.2f);

        yield return new WaitForSeconds(.1f);
        giftOpened.FadeOut(.2f);

        BMSoundHelper.Play("popup_unlocked", false, 1f);

        // The popup keeps its confirm button and click area off until this point, so the player
        // cannot close it before the reward is shown.
        Scene.SendMessage<AttendanceRewardPopupHandler>("OnSetColorpaper", true);
        yield return new WaitForSeconds(.2f);
        Scene.SendMessage<AttendanceRewardPopupHandler>("OnSetButton", true);
    }
}
