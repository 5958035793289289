/*
 * Test screen for an interstitial ad plugin. Start creates the plugin, installs it and registers a
 * notifier. Pausing and resuming the app pauses and resumes the plugin. OnGUI draws three buttons
 * to enable, load and show, plus a text area for the latest status. The status text is set by the
 * buttons and by the numeric callback.
 */
using UnityEngine;
using System;

public class DRATADEXChartboostScript : MonoBehaviour {
	
	DRATADEXChartboostPlugin chartboostPlugin;
	
	int left = 10;
	int top = 10;
	int pos = 10;
	int offset = 100;
	int btnWidth = 320;
	
	string strMesaage = "Enable Chartboost!";
	bool isEnable = true;
	
	// Use this for initialization
	void Start () {
		chartboostPlugin = new DRATADEXChartboostPlugin();
		chartboostPlugin.setLog(false);
		if(D.L)
			Debug.Log("ver : " + chartboostPlugin.getVersion());
		
		// Chartboost app id, app signature
		chartboostPlugin.install("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		
		// Gives the plugin an object name and a method name for its notifications;
		// ChartboostCallback below carries that name.
		chartboostPlugin.setNotifier("Main Camera", "ChartboostCallback");
		
	}
	
	void OnApplicationPause(bool isPause) {
		if(D.L)
			Debug.Log("isPause : " + isPause);
		if(isPause) {
			chartboostPlugin.pause();
		}
		else {
			chartboostPlugin.resume();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Stacks the buttons below the text area, which sits at top=10: index 1 gives 10+100+10=120,
	/// index 2 gives 220 and index 3 gives 320.
	/// </summary>
	int computePosY(int index) {
		return top + offset * index + pos;
	}
	
	void OnGUI() {
		int index = 1;
		int btnPosY = 0;
		
		btnPosY = computePosY(index++);
		// Flips the local flag and passes the new state to the plugin, so the two stay in step.
		if(GUI.Button (new Rect(left, btnPosY, btnWidth, offset), "Enable or Disable")) {
			isEnable = !isEnable;
			chartboostPlugin.setEnable(isEnable);
			if(isEnable)
				strMesaage = "Enable";
			else
				strMesaage = "Disable";
		}
		
		btnPosY = computePosY(index++);
		if(GUI.Button (new Rect(left, btnPosY, btnWidth, offset), "Load Chartboost")) {
			strMesaage = "Load Chartboost";
			chartboostPlugin.loadInterstitial();
		}
		
		btnPosY = computePosY(index++);
		if(GUI.Button (new Rect(left, btnPosY, btnWidth, offset), "Show Chartboost")) {
			strMesaage = "Show Chartboost";
			chartboostPlugin.showInterstitial();
		}
		
		GUI.TextArea (new Rect(left, top, btnWidth, offset), strMesaage);
	}

	void ChartboostCallback(string typeString) {
		// Convert.ToInt32 throws on non-numeric text; codes outside 0 to 6 leave the message
		// unchanged.
		int type = Convert.ToInt32(typeString);
		switch(type) {
				// Chartboost
			case 0:
				strMesaage = "CB_REQUEST";
				break;
			case 1:
				strMesaage = "CB_CANCEL_SUCCESS";
				break;
			case 2:
				strMesaage = "CB_CANCEL_FAILED";
				break;
			case 3:
				strMesaage = "CB_LOAD_SUCCESS";
				break;
			case 4:
				strMesaage = "CB_LOAD_FAILED";
				break;
			case 5:
				strMesaage = "CB_CLOSE";
				break;
			case 6:
				strMesaage = "CB_CLICK";
				break;
		}
		if(D.L)
			Debug.Log("ChartboostCallback : " + type);
		if(D.L)
			Debug.Log("ChartboostCallback message : " + strMesaage);
	}
	
}
