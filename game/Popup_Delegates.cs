/*
 * Delegate signatures for equipment UI events and fade timing, plus callback interfaces for
 * offerwall results and push notifications.
 */
using UnityEngine;

public delegate void DelegateEvent(EQUIP_UI_EVENT evt);
public delegate void DelegateFadeInOutTiming(bool bFadeIn);

public interface DRATADEXOfferwallCallback
{
	void onOfferwallCallback(int result);
}

public interface DRATADEXPushCallback
{
	void onReceivedGCMPush(int pushID, int remainPushCallback);
	void onReceivedLocalPush(int pushID, int remainPushCallback);
}
