/*
 * Shows a one-time daily bonus popup. The static Show loads and instantiates the prefab, marks it
 * to be shown and stores a close callback. Start then loads the item icon, sets up a fading black
 * backdrop and the localized texts. A coroutine fades the backdrop in, brings in the panel and
 * pushes the popup onto the camera stack. Confirming or escaping reverses this and, after a
 * second, calls the callback and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PopupDailyBonus2Camera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public SpriteText m_textItemName;
	public SpriteText m_textMessage;
	public Transform m_tmKey;
	public Transform m_tmGlow;
	public UIButton m_btnYes;

	private bool m_show = false;
	private TimeAnimation m_aniBlack = null;
	
	private PopupDelegateAction m_funcClose = null;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape");
		
		OnYes();
	}

	void Awake()
	{
		m_btnYes.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	void Start()
	{
		// Instances not created through Show keep m_show false and remove themselves here.
		if ( m_show == false )
		{
			Destroy(gameObject);
			return;
		}

		// Drops any pending icon request for this owner before making a new one.
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, "Ie_0001_01", (result) =>
		{
			if ( result.go == null )
			{
				if (D.L)
					Debug.LogError("Load daily bonus icon fail.");
				return;
			}
			
			Transform tm = result.go.transform;
			tm.parent = m_tmKey;
			tm.localScale = Vector3.one;
			tm.localPosition = Vector3.zero;
			
			UnityUtil.AddSubjectOnParentPanel(result.go);
			
			SpriteRoot sr = result.go.GetComponent<SpriteRoot>();
			if ( sr != null )
				sr.SetSize(21.4138f, 20.1664f);
		}, true);

		m_aniBlack = new TimeAnimation(0.3f, delegate(float v, TimeAnimation.Ani ani)
		{
			// The backdrop reaches at most half opacity: v = 1 gives alpha 0.5.
			m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
			
			if ( ani == TimeAnimation.Ani.BeginShow )
			{
				UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
				
				m_imgBlack.gameObject.SetActive(true);
			}
			else if ( ani == TimeAnimation.Ani.EndHide )
				m_imgBlack.gameObject.SetActive(false);
		} );

		// Starts fully hidden so the first Show(true) fades in from zero.
		m_aniBlack.HideJust();

		m_btnYes.LocalizedText = "#Error_Done";
		m_btnYes.scriptWithMethodToInvoke = this;

		if ( Localization.IsDE || Localization.IsFR )
			m_textTitle.lineSpacing = 0.75f;

		m_textTitle.LocalizedText = "#DailyBonus2_Title";
		m_textItemName.LocalizedText = "Ie_0001_01";

		if ( !Localization.IsKO )
			m_textMessage.lineSpacing = 1.0f;
		
		m_textMessage.LocalizedText = "#DailyBonus2_Message";		
		// A message that wraps past two lines is refit to two lines.
		if ( m_textMessage.GetDisplayLineCount() > 2 )
			Localization.ResizeToCustomLineLocalizedText(m_textMessage, m_textMessage.Text, 2);

		StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);

		// The panel appears only after the backdrop fade of m_aniBlack.Max seconds has finished.
		yield return new WaitForSeconds(m_aniBlack.Max);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		m_panel.BringIn();
		
		PopupCameraManager.Push(this, GetType().ToString());
	}

	void Update()
	{
		m_aniBlack.Update();
		m_tmGlow.Rotate(Vector3.forward, Time.deltaTime * 90);
	}

	void OnYes()
	{
		// This guard makes repeated confirm or escape act only once.
		if ( m_show == false )
			return;
		m_show = false;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		PopupCameraManager.Pop(this);

		StartCoroutine(OnYesAfter());
	}

	IEnumerator OnYesAfter()
	{
		yield return new WaitForSeconds(1.0f);
		
		// The callback is called without a null check, so Show must be given a non-null action.
		m_funcClose();
		
		Destroy(gameObject, 0.1f);
	}

	
	public static void Show(PopupDelegateAction func)
	{
		UnityEngine.Object loaded = Resources.Load("UI/PopupPanel/PopupDailyBonus2Camera");
		if ( null == loaded )
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupDailyBonus2Camera) fail");
			return;
		}
		
		GameObject popup = Instantiate(loaded) as GameObject;
		PopupDailyBonus2Camera iu = popup.GetComponent<PopupDailyBonus2Camera>();
		if ( null == iu )
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupDailyBonus2Camera) -> GetComponent<PopupDailyBonus2Camera>() fail");

			Destroy(popup);
			return;
		}

		// Start runs after Instantiate returns, so it sees these values.
		iu.m_show = true;
		iu.m_funcClose = func;
	}
}
