/*
 * Plays a gift-opening popup that awards hints for several events and grants them as soon as it
 * opens. OnEnterPopup reads a dictionary whose "type" entry picks a case, and each case sets the
 * hint count and titles. For packages, levels and the daily puzzle, it also stores that the bonus
 * was taken. It then writes the message, adds the hints to the wallet, resets every animated
 * object through InitPopupObj and starts the looping finger hint. The first tap plays
 * CoHintReward, which reveals the count, text and OK button; OnLeavePopup stops the looping
 * tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.Unice;
using Data;

public class BonusPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    /// <summary>
    /// Passed as a boxed int under the "type" key. OnEnterPopup unboxes it with (int), so a boxed
    /// enum or another integer type stored there would throw InvalidCastException.
    /// </summary>
    public enum BONUS_TYPE
    {
        PACKAGE = 0,
        LEVEL,
        HINT_TUTORIAL,
        FBLIKE,
        COMEBACK,
        DAILY_PUZZLE
    }

    [SerializeField]
    private Camera cam;

	[SerializeField]
    private GameObject curtain;

    public GameObject form;
    public tk2dTextMesh content;
    public tk2dTextMesh hintCountText;
    public tk2dTextMesh touchText;
    public tk2dTextMesh subTitle;

    public tk2dSprite hintIcon;
    public tk2dSprite finger;
    public GameObject shine;
    public GameObject hintRoot;
    public GameObject hintCount;

    public GameObject dust;
    public GameObject gift;
    public GameObject giftOpened;
    public GameObject coloredPapaer;

    public GameObject bonusTitleRoot;
    public tk2dSprite bonusTitle;
    public GameObject etcTitle;

    public GameObject ok;

    private Package package;
    private Level level;
    /// <summary>
    /// Cleared on the first tap so CoHintReward runs once per opening; set back to true in
    /// OnEnterPopup.
    /// </summary>
    private bool isClickable;

    private void Awake()
    {
        // Shrinks the form when the camera is narrower than 0.6 width per height. For example,
        // aspect 0.5625 gives scale 0.9375.
        float aspectRatio = cam.aspect / (0.6f);
        if (aspectRatio < 1)
        {
            this.form.transform.localScale = new Vector3(aspectRatio, aspectRatio, 1);
        }
    }

    public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object _param)
	{
        Dictionary<string, object> param = _param as Dictionary<string, object>;

        isClickable = true;

        int hint = 0;
        BONUS_TYPE type = (BONUS_TYPE)(int)param["type"];
        switch (type)
        {
            case BONUS_TYPE.PACKAGE:
                package = (Package)param["package"];
                // A finished package always gives 3 hints, and its record is marked and saved so
                // the bonus is remembered.
                hint = 3;
                package.record.gotHint = true;
                package.SaveContext();
                bonusTitleRoot.SetActive(true);
                bonusTitle.spriteName = "title_congratulations";
                etcTitle.SetActive(false);
                
                // When isAllLevelLocked is set, the package's last level is also marked as having
                // given its hint. It is saved only if it was not marked already.
                if( package.isAllLevelLocked )
                {
                    this.level = package.levelTables.levels[package.levelTables.levels.Length - 1];
                    if( this.level.record.gotHint == false )
                    {
                        level.record.gotHint = true;
                        level.SaveContext();    // 기록을 저장합니다.
                    }
                }
				
                subTitle.text = "Package complete!";
                subTitle.Commit();
                break;

            case BONUS_TYPE.LEVEL:
                level = (Level)param["level"];
                
                // The last level (num + 1 equal to "levelLength") always gives 3 hints; other
                // levels use GetHint's bands.
                if( level.num + 1 == (int)param["levelLength"] )
                    hint = 3;
                else
                    hint = GetHint();
                
                
                level.record.gotHint = true;
                level.SaveContext();
                bonusTitleRoot.SetActive(true);
                bonusTitle.spriteName = "title_congratulations";
                etcTitle.SetActive(false);
                subTitle.text = "Wow! Very cool!";
                subTitle.Commit();
                break;

            case BONUS_TYPE.HINT_TUTORIAL:
                // For HINT_TUTORIAL, FBLIKE and COMEBACK, the caller supplies the count under
                // "hintCount"; a missing key makes the dictionary indexer throw
                // KeyNotFoundException.
                hint = (int)param["hintCount"];
                bonusTitleRoot.SetActive(true);
                bonusTitle.spriteName = "title_congratulations";
                etcTitle.SetActive(false);
                subTitle.text = "Good job!";
                subTitle.Commit();
                break;

            case BONUS_TYPE.FBLIKE:
                hint = (int)param["hintCount"];
                bonusTitleRoot.SetActive(false);
                etcTitle.SetActive(true);
                subTitle.text = string.Empty;
                subTitle.Commit();
                break;

            case BONUS_TYPE.COMEBACK:
                hint = (int)param["hintCount"];
                bonusTitleRoot.SetActive(true);
                bonusTitle.spriteName = "title_welcome";
                etcTitle.SetActive(false);
                subTitle.text = "Long time no see";
                subTitle.Commit();
                break;

            case BONUS_TYPE.DAILY_PUZZLE:
                hint = 1;
                bonusTitleRoot.SetActive(true);
                bonusTitle.spriteName = "title_congratulations";
                etcTitle.SetActive(false);
                subTitle.text = "You got a hint!";
                subTitle.Commit();
                // Stores that today's daily puzzle reward was given; the message for this case is
                // fixed text for one hint.
                PlayerPrefs.SetInt("DAILY_PUZZLE_REWARD", 1);
                PlayerPrefs.Save();
                break;

            default:
                // An unknown type leaves hint at 0 but still continues through the wallet and
                // animation steps.
                Debugger.Assert(false, "BonusPopup - type is " + param["type"]);
                break;
        }

        hintCountText.text = hint.ToString();

        if( type == BONUS_TYPE.COMEBACK )
        {
            content.text = string.Format( "You gained {0} hints.\nLet's doodle again!", hint );
        }
        else if( type == BONUS_TYPE.FBLIKE )
        {
            content.text = string.Format( "You gained {0} hints!\nThank you for your time.", hint );
        }
        else if( type == BONUS_TYPE.DAILY_PUZZLE )
        {
            content.text = string.Format( "You gained 1 hint!\nGet a new hint tomorrow." );
        }
        else
        {
            // For the remaining types, a count above 1 takes the plural "hints".
            if( hint > 1 )
                content.text = string.Format( "You gained {0} hints!", hint );
            else
                content.text = string.Format( "You gained {0} hint!", hint );
        }

		// The hints are granted on opening; the tap and CoHintReward only animate the reveal.
		Wallet.Gain("hint", hint);
        Wallet.Save();

        InitPopupObj();
        AnimateFinger();
        touchText.gameObject.Blink( 1f );

        BMSoundHelper.Play("popup_gift", false, 1f);
	}
	
	/// <summary>
	/// AnimateFinger's tweens loop forever, so they are killed here along with tweens on the touch
	/// text before the popup goes away.
	/// </summary>
	public void OnLeavePopup()
	{
		// 마이 턴이 있는 오브젝트들에 대해 stop을 시켜줍니다.
        HOTween.Kill( finger );
        HOTween.Kill( finger.transform );
        HOTween.Kill( touchText );
	}

    private void OnClickPopup()
    {
        if (isClickable == false)
        {
            return;
        }
        
        isClickable = false;
        BMSoundHelper.Play("btn_all", false, 1f);
        
        finger.gameObject.SetActive(false);
        touchText.gameObject.SetActive(false);
        // The callback is empty; CoHintReward itself enables the OK button at its end.
        StartCoroutine(this.CoHintReward(delegate {
            
        }));
    }

    private void OnClickOK()
    {
        BMSoundHelper.Play("btn_all", false, 1f);
        Scene.ClosePopup(null);
    }

    /// <summary>
    /// Bands by level number: up to 60 gives 1 hint, 61 to 120 gives 2, above 120 gives 3. For
    /// example, level 75 gives 2.
    /// </summary>
    private int GetHint()
    {
        int hint = 0;
        if( level.num <= 60 )
            hint = 1;
        else if( level.num <= 120 )
            hint = 2;
        else
            hint = 3;
            

        return hint;
    }

    /// <summary>
    /// Scales the gift with the same stretch-and-squash as the attendance slot, but faster. The
    /// count, text, shine and OK button appear after 0.9 s of waits (0.1 + 0.2 + 0.3 + 0.3).
    /// </summary>
    private IEnumerator CoHintReward(Action callback = null)
    {
        EaseType ease = EaseType.EaseInOutCubic;
        
        TweenParms parmsX = new TweenParms().Prop("localScale", new PlugVector3X(1.1f, ease));
        HOTween.To(gift.transform, .15f, parmsX);
        
        yield return new WaitForSeconds(.1f);
        TweenParms parmsY = new TweenParms().Prop("localScale", new PlugVector3Y(0.8f, ease)).OnComplete(delegate
			                                                                                                 {
            HOTween.To(gift.transform, .15f, "localScale", Vector3.one * 1f);
        });
        HOTween.To(gift.transform, .15f, parmsY);

        yield return new WaitForSeconds(.2f);
        dust.SetActive(true);
        
        yield return new WaitForSeconds(.3f);
        gift.FadeOut(.2f);
        giftOpened.FadeIn(.2f);
        hintIcon.gameObject.FadeIn(.2f);

        yield return new WaitForSeconds(.3f);
        BMSoundHelper.Play("popup_unlocked", false, 1f);
        
        coloredPapaer.SetActive(true);
        content.gameObject.SetActive(true);
        shine.SetActive(true);
        hintCount.SetActive(true);
        ok.SetActive(true);
        
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Sets the sprite's alpha back to 1 and re-enables its renderer, undoing any fade from an
    /// earlier opening. The object must carry a tk2dSprite and a renderer.
    /// </summary>
    private void InitGameObjectAlpha(GameObject obj)
    {
        Color c = obj.GetComponent<tk2dSprite>().color;
        c.a = 1;
        obj.GetComponent<tk2dSprite>().color = c;
        obj.renderer.enabled = true;
    }
    
    private void InitPopupObj()
    {
        // Everything CoHintReward reveals starts hidden here, so each opening replays from the
        // closed gift.
        ok.SetActive(false);
        coloredPapaer.SetActive(false);
        dust.SetActive(false);
        giftOpened.SetActive(false);
        gift.SetActive(true);
        hintIcon.gameObject.SetActive(false);
        hintCount.SetActive(false);
        shine.SetActive(false);
        content.gameObject.SetActive(false);
        finger.gameObject.SetActive(true);
        
        // 알파값 초기화
        InitGameObjectAlpha(gift.gameObject);
        InitGameObjectAlpha(giftOpened.gameObject);
        InitGameObjectAlpha(hintIcon.gameObject);
        InitGameObjectAlpha(finger.gameObject);
    }
    
    /// <summary>
    /// Moves the finger linearly from (1.7, -1.7) to (0.5, -0.7) and back every 1.2 s, forever, to
    /// point at the gift.
    /// </summary>
    private void AnimateFinger()
    {
        Vector3[] path =  { new Vector3(1.7f, -1.7f,-3), new Vector3(0.5f, -0.7f,-3), new Vector3(1.7f, -1.7f,-3)};
        float time = 1.2f;
        finger.transform.localPosition = path[0];
        TweenParms parms = new TweenParms()
            .Prop("localPosition", new PlugVector3Path(path, PathType.Linear))
            .IntId(finger.transform.GetInstanceID())
            .Loops(-1)
            .Ease(EaseType.EaseInOutQuad);
        
        HOTween.To(finger.transform, time, parms);
        
        finger.color = Color.white;
        // The color fades to alpha 0.2 and back, 0.6 s each way, so one fade cycle matches one
        // movement loop. Both tweens share the transform's instance ID as their IntId.
        parms = new TweenParms()
			.Prop("color", new Color(1, 1, 1, 0.2f))
            .IntId(finger.transform.GetInstanceID())
            .Loops(-1, LoopType.Yoyo)
            .Ease(EaseType.Linear)
            .OnStart(delegate {
            finger.color = Color.white;
        });
        HOTween.To(finger, time*0.5f, parms);
    }
}
