/*
 * Popup telling the player the Branch package is locked or unlocked, and letting them buy it.
 * OnEnterPopup takes a BRANCH_ALERT_TYPE and shows one of two roots; the lock text uses
 * OpenableLevelCount, derived from the install version. The buttons close the popup with true (OK,
 * a successful purchase) or false (Not now, escape) as its result. OnBtnPurchase buys the Branch
 * shop item while the popup camera is blocked; on success it unlocks and saves the package, syncs
 * the purchase and removes ads.
 */
using UnityEngine;
using System;
using PriveLio;
using PriveLio.Unice;
using PriveLio.Diagnostics;
using Data;

public class BranchAlertPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
    public enum BRANCH_ALERT_TYPE
    {
        LOCK = 0,
        UNLOCK
    }

    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;
    
    [SerializeField]
    private GameObject form;
    
    [SerializeField]
    private GameObject unlockRoot;
    [SerializeField]
    private GameObject lockRoot;
    [SerializeField]
    private tk2dTextMesh message;
    
    /// <summary>
    /// -1 means not computed yet. Being static, the computed value is kept across popup instances
    /// for the rest of the run.
    /// </summary>
    public static int openableLevelCount = -1;
    
    public void DoDataExchange()
    {
    }
    
    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param != null, "BranchAlertPopupHandler.OnEnterPopup.param");
        
        // param must be a non-null boxed value of this enum; any value other than LOCK takes the
        // unlock branch.
        BRANCH_ALERT_TYPE type = (BRANCH_ALERT_TYPE)param;
        if (type == BRANCH_ALERT_TYPE.LOCK)
        {
            BMSoundHelper.Play("popup_locked", false, 1f);
            lockRoot.SetActive(true);
            unlockRoot.SetActive(false);
            
            message.text = string.Format("Finish {0} levels in the\nKindergartner package and\nplay the Branch packages\nwith Punch!", OpenableLevelCount());
        }
        else
        {
            BMSoundHelper.Play("popup_unlocked", false, 1f);
            lockRoot.SetActive(false);
            unlockRoot.SetActive(true);
        }
    }
    
    public void OnLeavePopup()
    {
    }
    
    /// <summary>
    /// Expects three dot-separated integer parts. Anything above 1.0.8 gives 100: "1.0.9" or
    /// "1.1.0" gives 100, while "1.0.8" or "0.9.5" gives 50. Convert.ToInt32 throws FormatException
    /// on a non-numeric part.
    /// </summary>
    public static int OpenableLevelCount()
    {
        if (openableLevelCount == -1)
        {
            string[] ver = Profile.InstallVersion.Split('.');
            Debugger.Assert(ver.Length == 3, "BranchAlertPopupHandler.OpenableLevelCount.installVersion : " + Profile.InstallVersion);
            
            int total = Convert.ToInt32(ver[0]);
            int low = Convert.ToInt32(ver[1]);
            int high = Convert.ToInt32(ver[2]);
            
            if (total > 1 || (total == 1 && low > 0 || (total == 1 && low == 0 && high > 8)))
                openableLevelCount = 100;
            else
                openableLevelCount = 50;
        }
        
        return openableLevelCount;
    }

    private void Awake()
    {
        Debugger.Assert(cam != null, "BranchAlertPopupHandler.cam");
        Debugger.Assert(curtain != null, "BranchAlertPopupHandler.curtain");
        Debugger.Assert(form != null, "BranchAlertPopupHandler.form");
        Debugger.Assert(unlockRoot != null, "BranchAlertPopupHandler.unlockRoot");
        Debugger.Assert(lockRoot != null, "BranchAlertPopupHandler.lockRoot");
        
        // Scales from Camera.main's aspect, not from cam. For example, aspect 0.5625 gives scale
        // 0.9375.
        float aspectRatio = UnityEngine.Camera.main.aspect / (0.6f);
        if (aspectRatio < 1)
        {
            form.transform.localScale = new Vector3(aspectRatio, aspectRatio, 1);
        }
    }

    private void OnEscape()
    {
        BMSoundHelper.Play("btn_back", false, 1f);
        Scene.ClosePopup(false);
    }
    
    private void OnClickOK()
    {
        BMSoundHelper.Play("btn_all", false, 1f);
        Scene.ClosePopup(true);
    }

    private void OnClickNotNow()
    {
        BMSoundHelper.Play("btn_all", false, 1f);
        Scene.ClosePopup(false);
    }
    
    private void OnBtnPurchase(tk2dUIItem btn)
    {
        BMSoundHelper.Play("btn_all", false, 1f);

        Package branchPackage = PackageHelper.GetPackageByName("Branch");
        
        PriveLio.ShopItem item = PriveLio.Context.UncleBill.GetShopItemByID(branchPackage.iap);
        Scene.BlockWithMsg("Loading", Scene.PopupCamera);
        
        // The camera is unblocked on both outcomes; on failure the popup simply stays open.
        StoreService.ProcessBuyItem(item, delegate(bool success)
			            {
            Scene.UnBlock(Scene.PopupCamera);

            if (success == true)
            {
                branchPackage.record.locked = false;
                branchPackage.SaveContext();
                
                // When the sync does not report SUCCESS, the purchase info is saved locally
                // instead.
                FacebookSync.SyncPurchasedInfo(delegate(SYNC_MESSAGE sync)
                                               {
                    if (sync != SYNC_MESSAGE.SUCCESS)
                        FacebookSync.SavePurchasedInfo();
                });

                PriveLio.Context.BADManager.DestroyAdManager();
                // Closing with true reports the completed purchase to whoever opened the popup.
                Scene.ClosePopup(true);
            }
        });
    }
}
