/*
 * Decides whether the limited-package popup may be shown, and shows it. Show calls delHide right
 * away when a popup is already held or showing is not enabled. Otherwise it marks the session as
 * shown, opens the popup with the first two packages, and wires its check box to store or clear
 * today's date under the popup's event key. IsAutoShow adds two checks on top of IsShowEnable: the
 * once-per-session flag and the do-not-show-today date. All state here is static.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupLimitPackageManager
{
	/// <summary>
	/// Set by the first successful Show. It blocks IsAutoShow but not a direct Show.
	/// </summary>
	private static bool m_bWasShowed = false;

	/// <summary>
	/// While non-null, Show calls delHide and returns at once.
	/// </summary>
	private static PopupLimitPackageCamera	m_popup	= null;

	public static void Show(PopupLimitPackageCamera.DelegateHide delHide)
	{
        if (m_popup != null || !IsShowEnable)
        {
            delHide();
			return;
		}

		List<PackageStoreInfo>	listPackage	= PackageStoreData.GetPackageStoreItemList();

		m_bWasShowed = true;

		m_popup	= PopupLimitPackageCamera.Instantiate();
		m_popup.m_delegateCheckBox = delegate(PopupLimitPackageCamera popup, bool isCheck)
		{
			if (isCheck)
			{
				UserInfo.Instance.AppendEvent("PopupLimitPackageCamera", DateTime.Today.ToString());
            }
            else
            {
                UserInfo.Instance.AppendEvent("PopupLimitPackageCamera", string.Empty);
            }

            UserInfo.SaveNow();
		};
		m_popup.m_delHide = delHide;
		// IsShowEnable has already ensured at least two non-null packages exist.
		m_popup.Show(listPackage[0], listPackage[1]);
	}

	/// <summary>
	/// True only when the stored date parses and equals today; a date stored yesterday gives false.
	/// A parse failure is logged and also gives false.
	/// </summary>
	static bool DoNotShowAgainPackageStore
	{
		get
		{
			bool result = false;

			try
			{
                string strDate = UserInfo.GetFirstEnter("PopupLimitPackageCamera");

                if (strDate != null && strDate != string.Empty)
                {
                    DateTime previewTime = Convert.ToDateTime(strDate);

                    DateTime currTime = DateTime.Today;

                    if (previewTime == currTime)
                    {
                        result = true;
                    }
                }
			}
			catch (Exception e)
			{
				if (D.L)
					Debug.LogError("DoNotShowAgainPackageStore: exception=" + e.Message);
			}

			return result;
		}
	}

    /// <summary>
    /// Locked during the tutorial, and for players below level 3 unless m_bInspection is set.
    /// </summary>
    public static bool IsLockContents
    {
        get
        {
            if (InGameInfo.IsTutorialMode)
            {
                return true;
            }

            if (!PackageStoreData.m_bInspection && UserInfo.Data.m_iLevel < 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool IsAutoShow
    {
		get
		{
            if (IsLockContents)
            {
                return false;
            }
            else if (m_bWasShowed || DoNotShowAgainPackageStore) 
            {
                return false;
            }
            else
            {
                return IsShowEnable;
            }
		}
	}

    /// <summary>
    /// False when contents are locked, when the shared visibility value is 3, or when fewer than
    /// two non-null packages exist.
    /// </summary>
    public static bool IsShowEnable
    {
		get
		{
            if (IsLockContents)
            {
                return false;
            }
            else if (PackageStoreData.m_iVisible == 3)
            {
                return false;
            }
			List<PackageStoreInfo>	listPackage	= PackageStoreData.GetPackageStoreItemList();
            if (listPackage == null || listPackage.Count < 2 || listPackage[0] == null || listPackage[1] == null)
            {
                return false;
            }

            return true;
		}
	}
}
