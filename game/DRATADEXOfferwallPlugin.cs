using UnityEngine;

/// <summary>
/// Stand-in for the offer-wall device plugin. No offer wall can be reached from this machine:
/// the plugin keeps its settings, and show() answers the callback with the network-disconnect
/// code (-13).
/// </summary>
public class DRATADEXOfferwallPlugin : MonoBehaviour
{
	const int OFFERWALL_NETWORK_DISCONNECT = -13;

	bool m_bCreated = false;
	bool m_bLogged = false;
	bool m_bPaused = false;
	string m_strUID = null;
	bool m_bTestServer = false;
	DRATADEXOfferwallCallback m_callback = null;

	public void createPlugin()
	{
		m_bCreated = true;
	}

	public void setLogged(bool b)
	{
		m_bLogged = b;
	}

	public string getVersion()
	{
		return "offerwall stand-in";
	}

	public void onActivityPaused()
	{
		m_bPaused = true;
	}

	public void onActivityResumed()
	{
		m_bPaused = false;
	}

	public void initialize(string uid, bool bTestServer, DRATADEXOfferwallCallback callback)
	{
		m_strUID = uid;
		m_bTestServer = bTestServer;
		m_callback = callback;
	}

	public void show()
	{
		if (m_bLogged || D.L) Debug.Log("DRATADEXOfferwallPlugin.show: created=" + m_bCreated + ", paused=" + m_bPaused + ", uid=" + m_strUID + ", test=" + m_bTestServer);
		if (m_callback != null)
			m_callback.onOfferwallCallback(OFFERWALL_NETWORK_DISCONNECT);
	}

	public void destroy()
	{
		m_bCreated = false;
		m_callback = null;
	}
}
