/*
 * Shows a simpler popup that lists NamedRewardItem entries under a fixed localized title and
 * description. Show pushes the popup onto PopupCameraManager, plays a popup sound, builds one
 * scroll-list row per item and starts ShowAfter. ShowAfter waits one frame, then fades in the
 * backdrop and brings in the panel. The backdrop is the only TimeAnimation, and Update advances it
 * every frame. Instantiate loads the prefab and calls Init to build that animation. OnClose and
 * OnEscape report false through m_delCommand, pop the manager, call m_delHide and destroy the
 * object.
 */
using UnityEngine;
using System.Collections;

public class PopupNamedRewardCamera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateCommand(bool bYes);
	public DelegateCommand m_delCommand = delegate(bool a) {};
	public delegate void DelegateHide();
	public DelegateHide m_delHide = delegate() {};

	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgBgCover;
	public Transform m_tmBG;
	public Transform m_tmBottom;
	public GameObject m_objSlider;
	public GameObject m_objSliderBG;
    public GameObject m_objItem;
    public UIScrollList m_sclItem;
	public SpriteText m_textTitle;
	public SpriteText m_textDesc;
	public SpriteText m_textBtnName;

	/// <summary>
	/// Starts as TimeAnimation.Empty so Update can advance it before Init replaces it.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	//----------------------------------------------------------------
	public Camera GetCamera() { return m_camera; }
	public void OnEscape() { OnClose(); }

	#region AnimationState Functions
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The backdrop alpha reaches at most 0.5, and the backdrop is resized only at the start of
		// showing.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	#endregion //AnimationState Functions

	//---------------------------------------------------------------- System Functions
	void Start()
	{
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	//---------------------------------------------------------------- 
	void Init()
	{
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_textBtnName.LocalizedText = "#ButtonOK";
	}

	public void Show(NamedRewardItem[] listItem) 
	{
		PopupCameraManager.Push(this, this.GetType().ToString());

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		m_textTitle.LocalizedText = "#NamedRewardTitle";
		m_textDesc.LocalizedText = "#NamedRewardDesc";

		// The slider appears only for 4 or more items.
		if (listItem.Length < 4)
		{
			m_objSlider.SetActive(false);
			m_objSliderBG.SetActive(false);
		}
		else
		{
			m_objSlider.SetActive(true);
			m_objSliderBG.SetActive(true);
		}

		// Each created row must carry a PopupBoxItemInfoItem component, which is filled from its
		// item. The template is deactivated once the loop ends.
		foreach (NamedRewardItem item in listItem)
		{
			IUIListObject obj = m_sclItem.CreateItem(m_objItem);
			PopupBoxItemInfoItem info = obj.gameObject.GetComponent<PopupBoxItemInfoItem>();
			info.Init(item);
		}

		m_objItem.SetActive(false);

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);

		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);

		m_panel.BringIn();
	}

	/// <summary>
	/// The panel is dismissed and the fade-out started before m_delHide runs and the popup object
	/// is destroyed.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		m_delHide();

		Destroy(gameObject);
	}

	void OnYes()
	{
		m_delCommand(true);
	}

	/// <summary>
	/// The close sound plays before false is reported, which is the reverse of the order in the
	/// drop popup.
	/// </summary>
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();

		m_delCommand(false);
		Hide();
	}

	//---------------------------------------------------------------- 
	public static PopupNamedRewardCamera Instantiate()
	{
		// On a prefab without this component, the instance is destroyed and null is returned
		// without calling Init.
		Object firstObject = Resources.Load("UI/PopupPanel/PopupNamedRewardCamera");
		GameObject go = Instantiate(firstObject) as GameObject;
		PopupNamedRewardCamera camera = go.GetComponent<PopupNamedRewardCamera>();
		if (null == camera)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupNamedRewardCamera) -> GetComponent<PopupNamedRewardCamera>() fail"); }
			Destroy(go);    //not create
			return null;
		}

		camera.Init();
		return camera;
	}
}
