using UnityEngine;

/// <summary>
/// Stand-in for the Chartboost device plugin. No ad network can be reached from this machine: a
/// load or show answers the notifier object with CB_LOAD_FAILED ("4") through SendMessage.
/// </summary>
public class DRATADEXChartboostPlugin
{
	const string CB_LOAD_FAILED = "4";

	bool m_bLog = false;
	bool m_bEnable = true;
	bool m_bPaused = false;
	string m_strAppID = null;
	string m_strNotifierObject = null;
	string m_strNotifierMethod = null;

	public void setLog(bool b)
	{
		m_bLog = b;
	}

	public string getVersion()
	{
		return "chartboost stand-in";
	}

	public void install(string appId, string appSignature)
	{
		m_strAppID = appId;
	}

	public void setNotifier(string objectName, string methodName)
	{
		m_strNotifierObject = objectName;
		m_strNotifierMethod = methodName;
	}

	public void pause()
	{
		m_bPaused = true;
	}

	public void resume()
	{
		m_bPaused = false;
	}

	public void setEnable(bool b)
	{
		m_bEnable = b;
	}

	public void loadInterstitial()
	{
		Notify(CB_LOAD_FAILED);
	}

	public void showInterstitial()
	{
		Notify(CB_LOAD_FAILED);
	}

	void Notify(string type)
	{
		if (m_bLog) Debug.Log("DRATADEXChartboostPlugin: app=" + m_strAppID + ", enable=" + m_bEnable + ", paused=" + m_bPaused + " -> " + type);
		if (m_bEnable == false || string.IsNullOrEmpty(m_strNotifierObject))
			return;
		GameObject go = GameObject.Find(m_strNotifierObject);
		if (go != null)
			go.SendMessage(m_strNotifierMethod, type);
	}
}
