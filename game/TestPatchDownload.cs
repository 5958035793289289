/*
 * Test screen for checking patch downloads from two CDN base URIs: the user enters a patch version
 * and toggles each CDN, and the start button saves those choices to PlayerPrefs and runs
 * StartPatchDownload. That coroutine fills up to four TestPatchInfo slots, one android and one
 * iphone entry for each enabled CDN. It waits on PatchAfter for each slot in turn, then sets
 * downloadDone. OnGUI reads the slots every frame to draw progress bars, and isOn and
 * downloadError choose between the setup, progress and error views.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class TestPatchDownload : MonoBehaviour
{
	private const string URI_AMAZON = "http://cdn-global.example/acefishing/patch/";
	private const string URI_CHINA = "http://cdn-china.example/";

	private bool isOn = false;
	private bool downloadDone = false;
	private bool downloadError = false;

	/// <summary>
	/// Four slots, one for each platform of each CDN; StartPatchDownload never fills more than
	/// four.
	/// </summary>
	private TestPatchInfo[] infoArr = new TestPatchInfo[]{
		new TestPatchInfo (),
		new TestPatchInfo (),
		new TestPatchInfo (),
		new TestPatchInfo ()};

	private string inputVer = String.Empty;
	private bool testAmazon = true;
	private bool testChina = true;

	/// <summary>
	/// Only the exact text "True", as written by bool.ToString, gives true. A missing key reads as
	/// an empty string and gives false, so on a first run both tests start off even though the
	/// fields default to true.
	/// </summary>
	private bool ParsetBool(string v)
	{
		if (v == "True")
		{
			return true;
		}

		return false;
	}

	void Start ()
	{
		inputVer = PlayerPrefs.GetString ("LAST_PATCH_VERSION");
		testAmazon = ParsetBool( PlayerPrefs.GetString ("LAST_TEST_AMAZON_CDN"));
		testChina = ParsetBool(PlayerPrefs.GetString ("LAST_TEST_CHINA_CDN"));
	}

	#region OnGUI
	void OnGUI ()
	{
		float result_width = Screen.width;
		float result_height = Screen.height;
		
		if (!isOn)
		{
			GUI.Label (new Rect (0f, 0f, result_width / 2f, 25f), "INPUT PATCH VERSION:");
			inputVer = GUI.TextField (new Rect (result_width / 2f, 0f, result_width / 2f, 25f), inputVer);

			if (GUI.Button (new Rect (0f, 25f, result_width / 2f, 25f), "AMAZON CDN"))
			{
				testAmazon = !testAmazon;
			}

			GUI.Label (new Rect (result_width/2f, 25f, result_width/2f, 25f), testAmazon ? "TEST ON" : "TEST OFF");

			if (GUI.Button (new Rect (0f, 50f, result_width / 2f, 25f), "CHINA CDN"))
			{
				testChina = !testChina;
			}
			
			GUI.Label (new Rect (result_width/2f, 50f, result_width/2f, 25f), testChina ? "TEST ON" : "TEST OFF");
			
			if (GUI.Button (new Rect (0f, 75f, result_width, 25f), "DOWNLOAD START: " + inputVer))
			{
				downloadDone = false;
				isOn = true;
				StartCoroutine (StartPatchDownload ());
				
				// Booleans are saved with ToString so that ParsetBool in Start can read them back.
				PlayerPrefs.SetString ("LAST_PATCH_VERSION", inputVer);
				PlayerPrefs.SetString ("LAST_TEST_AMAZON_CDN", testAmazon.ToString ());
				PlayerPrefs.SetString ("LAST_TEST_CHINA_CDN", testChina.ToString ());
			}
		}
		else
		{ 
			if (downloadError)
			{
				// A full-screen empty button under the label clears downloadError on any click,
				// which returns to the progress view.
				if (GUI.Button (new Rect (0f, 0f, result_width, result_height), string.Empty))
				{
					downloadError = false;
				}
				
				string errMsg = string.Empty;
				errMsg += "==== error ===\n";
				errMsg += TestPatchInfo.errorMessage;
				
				GUI.Label (new Rect (5f, 5f, result_width, result_height), errMsg);
				
			}
			else
			{
				float w = 0;
				float h = 0;
				
				for (int i = 0; i < infoArr.Length; i++)
				{
					TestPatchInfo info = infoArr [i];
					
					// Bar width is the screen width times the fraction done; for example, 0.25 on
					// an 800-pixel screen gives 200. All four slots are drawn, including any this
					// run did not fill.
					w = result_width * info.percent;


					string str = String.Empty;

					str += info.marketName + '\n';
					str += info.uri + '\n';
					str += string.Format ("count: {0}/{1}\n", info.curCount, info.maxCount);
					// The p format shows the fraction as a percentage, so 0.25 appears as about 25
					// %.
					str += string.Format ("progress: {0:p}\n", info.percent, info.maxCount);

					str += "error: " + info.errorCode + '\n';
					
					h = i * 100;
					
					// Clicking any progress bar switches to the full-screen error view.
					if (GUI.Button (new Rect (0f, h, w, 90f), string.Empty))
					{
						downloadError = true;
					}
					
					GUI.Label (new Rect (5f, h + 5, result_width, 90f), str);
				}
				
				if (downloadDone)
				{
					if (GUI.Button (new Rect (0f, result_height - 50f, result_width, 50f), "finish"))
					{
						isOn = false;
					}

					string str = string.Empty;
					str += "==== error ===\n";
					str += TestPatchInfo.errorMessage;
					
					// h still holds the last row's offset, which is 300 for four slots, so the
					// summary sits one row below it at 400.
					GUI.Label (new Rect (5f, h + 100f, result_width, result_height), str);
				}
			}
		}
	}
	#endregion

	IEnumerator StartPatchDownload ()
	{
		// idx starts at -1 and is incremented before each use, so enabled entries pack from slot
		// 0; with only the second CDN on, its android and iphone entries go to slots 0 and 1.
		int idx = -1;
		
		if (testAmazon)
		{
			idx++;
			
			infoArr [idx].marketName = "AMAZON android";
			infoArr [idx].uri = URI_AMAZON + inputVer + "/android/";
			
			// yield return on the nested coroutine waits until PatchAfter finishes before the next
			// entry starts, so the downloads run one at a time.
			yield return StartCoroutine (PatchAfter (idx));
			
			idx++;
			
			infoArr [idx].marketName = "AMAZON iphone";
			infoArr [idx].uri = URI_AMAZON + inputVer + "/iphone/";
			
			yield return StartCoroutine (PatchAfter (idx));
		}
		
		if (testChina)
		{
			idx++;
			
			infoArr [idx].marketName = "CHINA android";
			infoArr [idx].uri = URI_CHINA + inputVer + "/android/";
			
			yield return StartCoroutine (PatchAfter (idx));
			
			idx++;
			
			infoArr [idx].marketName = "CHINA iphone";
			infoArr [idx].uri = URI_CHINA + inputVer + "/iphone/";
			
			yield return StartCoroutine (PatchAfter (idx));
		}
		
		downloadDone = true;
	}
}
