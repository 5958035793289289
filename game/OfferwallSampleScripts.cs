/*
 * Test screen that adds an offerwall plugin component in Start and drives it from a column of five
 * IMGUI buttons: initialize, initialize in test mode, show, destroy and exit. Awake fixes the
 * button layout before the first OnGUI. OnApplicationPause forwards pause and resume to the
 * plugin, and the nested callback only logs the result codes it receives.
 */
using UnityEngine;

public class OfferwallSampleScripts : MonoBehaviour
{
	private class OfferwallCallback : DRATADEXOfferwallCallback
	{
		/// <summary>
		/// Codes -13, -12 and -11 are logged with the names shown; every other value is logged as
		/// an error.
		/// </summary>
		public void onOfferwallCallback(int callbackValue)
		{
			switch (callbackValue)
			{
			case -13:
				Debug.Log("onOfferwallCallback result : OFFERWALL_NETWORK_DISCONNECT " + callbackValue);
				break;
			case -12:
				Debug.Log("onOfferwallCallback result : OFFERWALL_CLOSE " + callbackValue);
				break;
			case -11:
				Debug.Log("onOfferwallCallback result : OFFERWALL_OPEN " + callbackValue);
				break;
			default:
				Debug.Log("onOfferwallCallback result : error " + callbackValue);
				break;
			}
		}
	}

	private const int BUTTON_COUNT = 5;

	private static int screenWidth;

	private static int screenHeight;

	private static int BTN_WIDTH;

	private static int BTN_HEIGHT;

	private DRATADEXOfferwallPlugin offerwallObject;

	private OfferwallCallback offerwallCallback;

	/// <summary>
	/// Field initialisers read the static sizes; Awake sets both positions again once those sizes
	/// are read from the screen.
	/// </summary>
	private int xPosition = screenWidth / 2 - BTN_WIDTH / 2;

	private int yPosition = screenHeight / 5 - BTN_HEIGHT;

	private void Awake()
	{
		// Both screenWidth and screenHeight take the larger screen dimension. For a 1920 by 1080
		// screen both become 1920, giving xPosition 960 - 75 = 885 and yPosition 384 - 50 = 334.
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
		xPosition = screenWidth / 2 - BTN_WIDTH / 2;
		yPosition = screenHeight / 5 - BTN_HEIGHT;
	}

	private int computePosY(int number)
	{
		// Row n sits n button heights below yPosition, so in the 1920 example the rows fall at
		// 334, 384, 434 and so on.
		return yPosition + BTN_HEIGHT * number;
	}

	private void Start()
	{
		offerwallCallback = new OfferwallCallback();
		offerwallObject = base.gameObject.AddComponent<DRATADEXOfferwallPlugin>();
		offerwallObject.createPlugin();
		offerwallObject.setLogged(true);
		Debug.Log(offerwallObject.getVersion());
	}

	private void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			offerwallObject.onActivityPaused();
		}
		else
		{
			offerwallObject.onActivityResumed();
		}
	}

	private void OnGUI()
	{
		// row++ hands computePosY the values 0 to 4 in order, so the buttons stack without gaps.
		int row = 0;
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "initialize"))
		{
			Debug.Log("initialize");
			offerwallObject.initialize("uid", false, offerwallCallback);
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "initialize test"))
		{
			Debug.Log("initialize test");
			offerwallObject.initialize("uid", true, offerwallCallback);
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "show"))
		{
			Debug.Log("show");
			offerwallObject.show();
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "destroy"))
		{
			Debug.Log("destroy");
			offerwallObject.destroy();
		}
		if (GUI.Button(new Rect(xPosition, computePosY(row++), BTN_WIDTH, BTN_HEIGHT), "Exit"))
		{
			Debug.Log("Exit");
			offerwallObject.destroy();
			Application.Quit();
		}
	}
}
