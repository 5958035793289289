/*
 * Runs the option scene: Awake publishes the static Instance and closes plugin loading indicators
 * as many times as their reported count, Start opens the option popup with music, and either
 * escape path waits 0.1 s before returning to the main scene.
 */
using UnityEngine;
using System.Collections;

public class OptionSceneManager : MonoBehaviour
{
	public static OptionSceneManager Instance;

	void Awake()
	{
		Instance = this;

		if(D.L){Debug.Log("OptionSceneManager Awake() - LoadOptionData");}

		int iCoutToClose = PluginManager.Instance.GetLoadingCount();
		for( int i=0 ; i<iCoutToClose ; i++ )
		{
			PluginManager.Instance.HideLoading();
		}
	}

	// Use this for initialization
	void Start ()
	{
		AppQuitCheckObject.On();

		SoundManager.Instance.PlayBGM();
		PopupOptionV2Camera.InstantiateAndShow(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void OnSceneEscape()
	{
		if(D.L){Debug.Log("OptionScene Escape");}
		StartCoroutine( hideAfter() );
	}

	void DelegateOptionHide()
	{
		StartCoroutine( hideAfter() );
	}
	
	IEnumerator hideAfter()
	{
		yield return new WaitForSeconds(0.1f);
		
		UnityScene.GoMain();
	}
}
