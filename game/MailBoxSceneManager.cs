/*
 * Boots the mail box scene: Awake publishes the component through the static Instance, Start
 * destroys the inspector-listed leftovers and then creates, initialises and shows the mail box
 * popup, and escape input is passed on to that popup.
 */
using UnityEngine;

public class MailBoxSceneManager : MonoBehaviour
{
	//============================================================
	// Instance
	//============================================================
	static public MailBoxSceneManager Instance;
	#region STATIC_METHOD
	#endregion STATIC_METHOD

	//============================================================
	// Static variable
	//============================================================
	#region SERIALIZED_FIELD
	public GameObject[] m_arrDestroyObj;
	#endregion SERIALIZED_FIELD



	#region PROPERTY
	#endregion PROPERTY
	
	#region MEMBER_VARIABLE
	PopupMailBoxV2Camera m_popup;
	#endregion MEMBER_VARIABLE

	#region METHOD
	/// <summary>
	/// Must run after Start, which creates m_popup.
	/// </summary>
	public void OnSceneEscape()
	{
		if(D.L) Debug.Log("OnEscape");

		m_popup.OnExit();
	}
	#endregion METHOD

	#region UNITY_CALLBACK
	void Awake()
	{
		Instance = this;

		AppQuitCheckObject.On();
	}

	void Start()
	{
		for(int i = 0; i < m_arrDestroyObj.Length; i++)
		{
			if(m_arrDestroyObj[i] != null)
			{
				Destroy(m_arrDestroyObj[i]);
			}
		}

		m_popup = PopupMailBoxV2Camera.Instantiate();
		m_popup.Init();
		m_popup.Show();
	}

	void OnDestroy()
	{
		// Clearing the static reference keeps callers from reaching this manager after the scene
		// unloads.
		Instance = null;
	}
	#endregion UNITY_CALLBACK
}
