/*
 * Test screen for a push plugin. Start adds the plugin component, and six stacked IMGUI buttons
 * register and cancel local push 1, attach and detach the nested callback, toggle the
 * operation-on-running setting, and exit. The callback logs each received push ID and remaining
 * count. Unlike the offerwall sample, the layout sizes are set in a static constructor.
 */
using UnityEngine;

public class PushSampleScripts : MonoBehaviour
{
	private class PushCallback : DRATADEXPushCallback
	{
		public void onReceivedLocalPush(int callbackValue, int remainCount)
		{
			Debug.Log("onReceivedLocalPush pushID : " + callbackValue + ", remainPushCallback : " + remainCount);
		}

		public void onReceivedGCMPush(int callbackValue, int remainCount)
		{
			Debug.Log("onReceivedGCMPush pushID : " + callbackValue + ", remainPushCallback : " + remainCount);
		}
	}

	private const int BUTTON_COUNT = 6;

	private static int screenWidth;

	private static int screenHeight;

	private static int BTN_WIDTH;

	private static int BTN_HEIGHT;

	private DRATADEXPushPlugin pushObject;

	private PushCallback pushCallback;

	private int xPosition = screenWidth / 2 - BTN_WIDTH / 2;

	/// <summary>
	/// With a 1920 by 1080 screen both sizes are 1920, so yPosition is 1920 / 6 - 50 = 270 and
	/// xPosition is 960 - 75 = 885.
	/// </summary>
	private int yPosition = screenHeight / 6 - BTN_HEIGHT;

	/// <summary>
	/// Starts true, so the first press passes true and the next passes false, alternating after
	/// each press.
	/// </summary>
	private bool testOperationOnRunningFlag = true;

	/// <summary>
	/// The static constructor runs before the first instance is created, so the xPosition and
	/// yPosition initialisers already see these sizes. Both screenWidth and screenHeight take the
	/// larger screen dimension.
	/// </summary>
	static PushSampleScripts()
	{
		int width;
		if (Screen.width > Screen.height)
		{
			width = Screen.width;
		}
		else
		{
			width = Screen.height;
		}
		screenWidth = width;
		int height;
		if (Screen.height > Screen.width)
		{
			height = Screen.height;
		}
		else
		{
			height = Screen.width;
		}
		screenHeight = height;
		BTN_WIDTH = 150;
		BTN_HEIGHT = 50;
	}

	private int computePosY(int number)
	{
		return yPosition + BTN_HEIGHT * number;
	}

	private void Start()
	{
		pushCallback = new PushCallback();
		pushObject = base.gameObject.AddComponent<DRATADEXPushPlugin>();
		pushObject.createPlugin();
		pushObject.setLogged(true);
		Debug.Log(pushObject.getVersion());
	}

	private void OnGUI()
	{
		int row = 0;
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "registerLocalpush"))
		{
			Debug.Log("registerLocalpush");
			pushObject.registerLocalpush(1, "I'mTitle", "thisis MSG", "that's Ticker", "bar,popup", string.Empty, string.Empty, "app", 5L);
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "unRegisterLocalpush"))
		{
			Debug.Log("unRegisterLocalpush");
			// Passes the same ID 1 that registerLocalpush uses.
			pushObject.unRegisterLocalpush(1);
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "registerUnityCallbackHandler"))
		{
			Debug.Log("registerUnityCallbackHandler");
			pushObject.registerUnityCallbackHandler(pushCallback);
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "unRegisterUnityCallbackHandler"))
		{
			Debug.Log("unRegisterUnityCallbackHandler");
			pushObject.unRegisterUnityCallbackHandler();
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "setOperationOnRunning"))
		{
			Debug.Log("setOperationOnRunning");
			Debug.Log("testOperationOnRunningFlag : " + testOperationOnRunningFlag);
			pushObject.setOperationOnRunning(testOperationOnRunningFlag);
			testOperationOnRunningFlag = !testOperationOnRunningFlag;
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "Exit"))
		{
			Debug.Log("Exit");
			pushObject.destroy();
			Application.Quit();
		}
	}
}
