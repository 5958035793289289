/*
 * Shows a friend's profile picture, country picture, name, division tier and login time in a popup
 * whose two buttons and close action call delegates the caller assigns. A caller gets an instance
 * from Instantiate, sets the delegates, then calls Show. Show fills the widgets, and a coroutine
 * one frame later pushes the popup onto PopupCameraManager and brings the panel in. Update drives
 * the 0.2-second fade built in Awake, which dims the backdrop and changes the vertex alpha of both
 * picture meshes. Hide, reached through OnHide or OnEscape, undoes this a frame later, calls the
 * close delegate and destroys the object after the fade.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupAddFriendInfoCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Each delegate starts as an empty lambda, so OnRed, OnBlue and HideAfter can call it without
	/// a null check even if the caller never assigns one.
	/// </summary>
	public PopupDelegateAction m_delegateRed = new PopupDelegateAction(delegate()
	{
	});

	public PopupDelegateAction m_delegateBlue = new PopupDelegateAction(delegate()
	{
	});

	public PopupDelegateAction m_delegateClose = new PopupDelegateAction(delegate()
	{
	});

	public UIPanel m_panel;

	public GameObject m_picCountry;

	public GameObject m_picProfile;

	public SpriteRoot m_imgBlack;

	public SpriteText m_textTitle;

	public SpriteText m_textName;

	public SpriteText m_textLastConnection;

	public UIButton m_btntRed;

	public UIButton m_btntBlue;

	public DivisionIconManager m_divisionIconManager;

	private DivisionIcon m_divisionIcon;

	/// <summary>
	/// This is a placeholder until Awake replaces it with a 0.2-second fade bound to
	/// DelegateAniBlack.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// The fade calls this with progress v. The backdrop reaches only half opacity while the
	/// pictures follow v fully: at v = 0.4 the black alpha is 0.2 and the picture alpha is 0.4.
	/// Mesh colors are read as an array, edited and assigned back, because mesh.colors hands out a
	/// copy.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		this.m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		MeshFilter component = this.m_picProfile.GetComponent<MeshFilter>();
		Color[] array = component.mesh.colors;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].a = v;
		}
		component.mesh.colors = array;
		component = this.m_picCountry.GetComponent<MeshFilter>();
		array = component.mesh.colors;
		for (int j = 0; j < array.Length; j++)
		{
			array[j].a = v;
		}
		component.mesh.colors = array;
		// The backdrop turns on and stretches to 110% when showing begins, and turns off only when
		// hiding ends, so it stays visible throughout the fade-out.
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			this.m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(this.m_imgBlack, 1.1f);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			this.m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return base.GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape");
		}
		this.OnHide();
	}

	private void Awake()
	{
		this.m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		// Starting hidden means the first Show(true) fades in from the hidden state.
		this.m_aniBlack.HideJust();
	}

	private void Start()
	{
		UnityUtil.CheckRenderCamera(this, base.GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
	}

	private void Update()
	{
		this.m_aniBlack.Update();
	}

	/// <summary>
	/// A null texture is skipped, so that picture keeps whatever texture its material already has.
	/// Add shows both buttons and one login line. Cancel hides the blue button, centres the red one
	/// at x = 0 and adds a second line with the request time. Any other state only logs when D.L is
	/// set.
	/// </summary>
	public void Show(FriendV4Info data, Texture texPicture, Texture texCountry, FriendUIState state)
	{
		if (texPicture != null)
		{
			this.m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", texPicture);
		}
		if (texCountry != null)
		{
			this.m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", texCountry);
			UnityUtil.SetLayerRecursively(this.m_picCountry, UnityLayer.Show_NoInput);
		}
		this.m_textTitle.LocalizedText = "#Friend_Contact_Information";
		this.m_textLastConnection.maxWidth = 54f;
		if (state == FriendUIState.Add)
		{
			this.m_btntBlue.LocalizedText = "#Add";
			this.m_btntRed.LocalizedText = "#Friend_Hide";
			this.m_textLastConnection.LocalizedText = Localization.Get("#Min_0019", new object[]
			{
				UnityUtil.DeltaDateAgoToText(data.date_login, false)
			});
		}
		else if (state == FriendUIState.Cancel)
		{
			this.m_btntBlue.gameObject.SetActive(false);
			UnityUtil.SetLayerRecursively(this.m_btntBlue, UnityLayer.Hide);
			this.m_btntRed.LocalizedText = "#Cancel";
			Vector3 localPosition = this.m_btntRed.transform.localPosition;
			localPosition.x = 0f;
			this.m_btntRed.transform.localPosition = localPosition;
			string str = Localization.Get("#Min_0019", new object[]
			{
				UnityUtil.DeltaDateAgoToText(data.date_login, false)
			});
			this.m_textLastConnection.LocalizedText = str;
			// The resolved first line is read back from .text, so the request line is joined to
			// the displayed string and not to a localization key.
			string text = this.m_textLastConnection.text;
			text = text + "\n" + Localization.Get("#RequestTimeAgo", new object[]
			{
				UnityUtil.DeltaDateAgoToText(data.date_send, false)
			});
			this.m_textLastConnection.LocalizedText = text;
		}
		else if (D.L)
		{
			Debug.LogError("PopupAddFriendInfoCamera show, unknown state=" + state);
		}
		this.m_textName.LocalizedText = data.display_name;
		this.SetTier(data.tier);
		// Pushing, fading and the panel entrance all run one frame after Show returns.
		base.StartCoroutine(this.ShowAfter());
	}

	private IEnumerator ShowAfter()
	{
		yield return null;
		PopupCameraManager.Push(this, base.GetType().ToString());
		this.m_aniBlack.Show(true);
		this.m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		yield break;
	}

	public void Hide()
	{
		base.StartCoroutine(this.HideAfter());
	}

	private IEnumerator HideAfter()
	{
		yield return null;
		// The pictures are switched off and moved to the Hide layer at once, before the backdrop
		// fades out.
		this.m_picCountry.gameObject.SetActive(false);
		this.m_picProfile.gameObject.SetActive(false);
		UnityUtil.SetLayerRecursively(this.m_picCountry.gameObject, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(this.m_picProfile.gameObject, UnityLayer.Hide);
		PopupCameraManager.Pop(this);
		this.m_panel.Dismiss();
		this.m_aniBlack.Show(false);
		this.m_delegateClose();
		// Destruction waits m_aniBlack.Max so the backdrop fade-out can play before the object is
		// removed.
		UnityEngine.Object.Destroy(base.gameObject, this.m_aniBlack.Max);
		yield break;
	}

	private void OnRed()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		this.m_delegateRed();
	}

	private void OnBlue()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		this.m_delegateBlue();
	}

	private void OnHide()
	{
		if (D.L)
		{
			Debug.Log("OnHide");
		}
		SoundManager.Instance.PlayXButtonSound();
		this.Hide();
	}

	/// <summary>
	/// Returns null and logs when D.L is set, either when the prefab is missing or when it lacks
	/// this component. In the second case the stray instance is destroyed first.
	/// </summary>
	public static PopupAddFriendInfoCamera Instantiate()
	{
		UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupAddFriendInfoCamera");
		if (null == @object)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupAddFriendInfoCamera) fail");
			}
			return null;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
		PopupAddFriendInfoCamera component = gameObject.GetComponent<PopupAddFriendInfoCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupAddFriendInfoCamera) -> GetComponent<PopupAddFriendInfoCamera>() fail");
			}
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}
		return component;
	}

	/// <summary>
	/// The first call loads an icon from the manager. Later calls only change that icon's Tier, so
	/// repeated Show calls reuse one icon.
	/// </summary>
	private void SetTier(int tier)
	{
		if (this.m_divisionIcon == null)
		{
			this.m_divisionIcon = this.m_divisionIconManager.LoadDivisionIcon(tier);
		}
		else
		{
			this.m_divisionIcon.Tier = tier;
		}
	}
}
