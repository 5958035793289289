/*
 * Confirmation popup for selling a fish, buying an aquarium or buying a slot, with the case chosen
 * by the PopupAquaUIType passed to Show. After Instantiate, a caller must call Init with the
 * AquariumData, assign the delegates, then call Show. Init stores the data and option type, which
 * ChangeUI, SetOptionUI and SetButtonUI read to pick panels, price buttons and boost texts. Button
 * handlers report the choice through m_delegateCommand2 (gold and cash flags) or m_delegateCommand
 * (a yes flag). _Hide pops the popup camera, dismisses whichever panel is active, fades the
 * backdrop, calls m_delegateHide and destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupAquaCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. If two popups exist, it holds the one woken last, and
	/// it becomes null when either is destroyed.
	/// </summary>
	public static PopupAquaCamera Instance;

	public PopupAquaCamera.DelegateHide m_delegateHide;

	public PopupAquaCamera.DelegateCommand m_delegateCommand;

	public PopupAquaCamera.DelegateCommand2 m_delegateCommand2;

	public Camera m_cameraPopup;

	public SpriteRoot m_imgBlack;

	public SpriteRoot[] m_arrBg3x3;

	public UIButton[] m_arrBtn;

	public UIPanel m_FishPanel;

	public SpriteText m_textFishTitle;

	public SpriteText m_textSellFishDesc;

	public SpriteText m_textFishGold;

	public UIPanel m_AquaPanel;

	public Transform m_tmIconGold1;

	public Transform m_tmIconGold2;

	public Transform m_tmIconCash;

	public Transform m_tmAquaImgPos;

	public Transform m_tmUnderline;

	public SpriteText m_textAquaName1;

	public SpriteText m_textAquaName2;

	public SpriteText m_textSpecialDesc;

	public SpriteText m_textBuyAquaDesc;

	public SpriteText m_textAquaCash;

	public SpriteText m_textAquaGold;

	public SpriteText m_textBuySlotDesc1;

	public SpriteText m_textBuySlotDesc2;

	public SpriteText m_textPopupTitle;

	public GameObject m_goBuyAquaParent;

	public GameObject m_goBuySlotParent;

	public GameObject m_objSpecialUI;

	public SpriteRoot m_imgIconGold;

	public SpriteRoot m_imgIconGrowth;

	public SpriteText m_textGoldOption;

	public SpriteText m_textGrowthOption;

	/// <summary>
	/// Written by Show. SetOptionUI places the special description and underline only when this is
	/// BuyAqua.
	/// </summary>
	public PopupAquaUIType m_eUIType;

	/// <summary>
	/// Worked out from the data by AquariumInfo.GetOptionType in Init. It selects the Normal,
	/// GoldBoost or GrowthBoost layout in SetOptionUI.
	/// </summary>
	private AquaOptionType m_eOptionUIType;

	private AquariumData m_data;

	[HideInInspector]
	public GameObject m_objAquaImg;

	// Picture frame of the aquarium, as the list row numbers it; the thumbnail itself is loaded
	// by the record's name in LoadAquaImage.
	public int m_iAquaImgNum;

	/// <summary>
	/// This no-op fade lets Update run safely before Init, which replaces it with a 0.1-second fade
	/// bound to DelegateAniBlack.
	/// </summary>
	private TimeAnimation m_aniBlack = new TimeAnimation(1f, delegate(float a, TimeAnimation.Ani b)
	{
	});

	/// <summary>
	/// Becomes true after any yes, no, gold or cash handler has played its sound.
	/// </summary>
	public bool m_bDefaultSound;

	/// <summary>
	/// The backdrop alpha is v times 0.5, so a full show gives half opacity. The backdrop is
	/// resized to 110% before it is switched on, and switched off only once hiding ends.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		this.m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(this.m_imgBlack, 1.1f);
			this.m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			this.m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return this.m_cameraPopup;
	}

	public void OnEscape()
	{
		this.Hide();
	}

	private void Awake()
	{
		PopupAquaCamera.Instance = this;
		UnityUtil.CheckRenderCamera(this, this.m_cameraPopup);
	}

	private void OnDestroy()
	{
		PopupAquaCamera.Instance = null;
	}

	private void InitLocalization()
	{
		this.m_textAquaGold.Color = ShopInfo.colorGold_TopBar;
		this.m_textAquaCash.Color = ShopInfo.colorCash_TopBar;
		Localization.SetSpriteText(this.m_textSellFishDesc, "#SellAquaFishDESC", new object[]
		{
			"Fish name"
		});
	}

	/// <summary>
	/// Must run before Show, because Show reads the data and the option type stored here. Null
	/// background entries are skipped, but every m_arrBtn entry must be set, because each one is
	/// resized and given the default transitions.
	/// </summary>
	public void Init(AquariumData data)
	{
		this.m_data = data;
		UnityUtil.SetButtonScript(this);
		this.InitLocalization();
		for (int i = 0; i < this.m_arrBg3x3.Length; i++)
		{
			if (this.m_arrBg3x3[i] != null)
			{
				UnityUtil.SetResize3x3(this.m_arrBg3x3[i]);
			}
		}
		for (int j = 0; j < this.m_arrBtn.Length; j++)
		{
			UnityUtil.SetResize3x3(this.m_arrBtn[j]);
			this.m_arrBtn[j].Transitions = UnityUtil.DefaultButtonAnimation();
		}
		this.m_aniBlack = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		this.m_aniBlack.HideJust();
		this.m_eOptionUIType = AquariumInfo.GetOptionType(data);
	}

	/// <summary>
	/// Normal hides the boost widgets and sets the description y to 0. A boost type shows its own
	/// icon and an "x{0}" multiplier, so a gold option of 1.5 reads "x1.5", and moves the
	/// description to y = -17.5. Positions are applied only for BuyAqua. Normal puts the underline
	/// at 0 and the buy description at -1. A boost type hands the underline and description to
	/// ResizeForBuySpecialAqua, which writes their positions itself. Other UI types clear the
	/// special description.
	/// </summary>
	private void SetOptionUI()
	{
		Vector3 localPosition = this.m_tmUnderline.localPosition;
		Vector3 localPosition2 = this.m_textSpecialDesc.transform.localPosition;
		Vector3 localPosition3 = this.m_textBuyAquaDesc.transform.localPosition;
		switch (this.m_eOptionUIType)
		{
		case AquaOptionType.Normal:
			this.m_objSpecialUI.SetActive(false);
			this.m_textSpecialDesc.LocalizedText = string.Empty;
			localPosition2.y = 0f;
			break;
		case AquaOptionType.GoldBoost:
			this.m_objSpecialUI.SetActive(true);
			this.m_imgIconGold.gameObject.SetActive(true);
			this.m_imgIconGrowth.gameObject.SetActive(false);
			this.m_textGoldOption.OutlineLineColor = new Color(0.43529412f, 0.22352941f, 0f, 1f);
			this.m_textGoldOption.Text = string.Format("x{0}", this.m_data.m_fGoldOption);
			this.m_textSpecialDesc.LocalizedText = Localization.Get("#AquaGoldBoostDesc", new object[]
			{
				this.m_data.m_fGoldOption
			});
			localPosition2.y = -17.5f;
			break;
		case AquaOptionType.GrowthBoost:
			this.m_objSpecialUI.SetActive(true);
			this.m_imgIconGold.gameObject.SetActive(false);
			this.m_imgIconGrowth.gameObject.SetActive(true);
			this.m_textGrowthOption.OutlineLineColor = new Color(0.14901961f, 0.56078434f, 0.64705884f);
			this.m_textGrowthOption.Text = string.Format("x{0}", this.m_data.m_fGrowthOption);
			this.m_textSpecialDesc.LocalizedText = Localization.Get("#AquaGrowthBoostDesc", new object[]
			{
				this.m_data.m_fGrowthOption
			});
			localPosition2.y = -17.5f;
			break;
		}
		if (this.m_eUIType == PopupAquaUIType.BuyAqua)
		{
			this.m_textSpecialDesc.transform.localPosition = localPosition2;
			if (this.m_eOptionUIType == AquaOptionType.Normal)
			{
				localPosition.y = 0f;
				localPosition3.y = -1f;
				this.m_tmUnderline.localPosition = localPosition;
				this.m_textBuyAquaDesc.transform.localPosition = localPosition3;
			}
			else
			{
				localPosition.y = -16f;
				localPosition3.y = -16.5f;
				this.ResizeForBuySpecialAqua();
			}
		}
		else
		{
			this.m_textSpecialDesc.Text = string.Empty;
		}
	}

	private void ResizeForBuySpecialAqua()
	{
		// The text height is the line count times characterSize, plus one lineSpacing between each
		// pair of lines. For example, 3 lines of size 5 with spacing 1 give 15 + 2 = 17.
		float fLineCount = this.m_textSpecialDesc.GetDisplayLineCount();
		float fTextHeight = fLineCount * this.m_textSpecialDesc.characterSize;
		fTextHeight += (fLineCount - 1f) * this.m_textSpecialDesc.lineSpacing;
		Vector3 localPosition = this.m_tmUnderline.localPosition;
		Vector3 localPosition2 = this.m_textBuyAquaDesc.transform.localPosition;
		// Text taller than 11.55 pushes the layout apart by d, the excess: background piece 3 and
		// the aquarium image rise by d, piece 0 drops by d, and the underline and buy description
		// move d below their base of -16 and -16.5. With the height of 17, d = 5.45, which puts
		// the underline at -21.45 and the description at -21.95.
		if (fTextHeight > 11.55f)
		{
			float d = fTextHeight - 11.55f;
			Transform tmBg3 = this.m_arrBg3x3[3].transform;
			Vector3 localPosition3 = tmBg3.localPosition;
			localPosition3.y += d;
			tmBg3.localPosition = localPosition3;
			Transform tmBg0 = this.m_arrBg3x3[0].transform;
			Vector3 localPosition4 = tmBg0.localPosition;
			localPosition4.y -= d;
			tmBg0.localPosition = localPosition4;
			Vector3 localPosition5 = this.m_tmAquaImgPos.localPosition;
			localPosition5.y += d;
			this.m_tmAquaImgPos.localPosition = localPosition5;
			localPosition.y = -16f - d;
			localPosition2.y = -16.5f - d;
			// The middle piece is resized to the vertical gap between the moved pieces 3 and 0, so
			// the frame stays closed.
			float fMiddleHeight = localPosition3.y - localPosition4.y;
			this.m_arrBg3x3[1].SetSize(this.m_arrBg3x3[1].width, fMiddleHeight);
			this.m_arrBg3x3[1].SetCustomMeshResize3x3();
		}
		else
		{
			localPosition.y = -16f;
			localPosition2.y = -16.5f;
		}
		this.m_tmUnderline.localPosition = localPosition;
		this.m_textBuyAquaDesc.transform.localPosition = localPosition2;
	}

	private void Update()
	{
		this.m_aniBlack.Update();
	}

	/// <summary>
	/// The three-argument delegate is preferred and receives gold = true, cash = false. If only the
	/// two-argument delegate is set, it gets yes = true and cannot tell gold from cash. OnYesCash
	/// mirrors this with the flags swapped.
	/// </summary>
	private void OnYesGold()
	{
		if (this.m_delegateCommand2 != null)
		{
			this.m_delegateCommand2(this, true, false);
		}
		else if (this.m_delegateCommand != null)
		{
			this.m_delegateCommand(this, true);
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		this.m_bDefaultSound = true;
	}

	private void OnYesCash()
	{
		if (this.m_delegateCommand2 != null)
		{
			this.m_delegateCommand2(this, false, true);
		}
		else if (this.m_delegateCommand != null)
		{
			this.m_delegateCommand(this, true);
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		this.m_bDefaultSound = true;
	}

	/// <summary>
	/// This handler calls m_delegateCommand directly, so that delegate must be set for any button
	/// wired here.
	/// </summary>
	private void OnYes()
	{
		this.m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		this.m_bDefaultSound = true;
	}

	/// <summary>
	/// If both delegates are set, both are told no: false for the two-argument one, and false,
	/// false for the three-argument one.
	/// </summary>
	private void OnNo()
	{
		if (this.m_delegateCommand != null)
		{
			this.m_delegateCommand(this, false);
		}
		if (this.m_delegateCommand2 != null)
		{
			this.m_delegateCommand2(this, false, false);
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		this.m_bDefaultSound = true;
	}

	/// <summary>
	/// Loads the thumbnail prefab named by the data from UI/iQuariumPanel/ and parents it under
	/// m_tmAquaImgPos. It is scaled by 70 and sits at z = -0.1 in front of its parent. _Hide
	/// destroys this instance.
	/// </summary>
	private void LoadAquaImage()
	{
		string str = this.m_data.m_strThumbName;
		UnityEngine.Object @object = Resources.Load("UI/iQuariumPanel/" + str);
		if (D.L)
		{
			Debug.Log("Load image name : " + str);
		}
		if (@object == null && D.L)
		{
			Debug.Log("o == null. img name : " + str);
		}
		this.m_objAquaImg = (UnityEngine.Object.Instantiate(@object) as GameObject);
		Transform transform = this.m_objAquaImg.transform;
		transform.parent = this.m_tmAquaImgPos;
		transform.localScale = new Vector3(70f, 70f, 70f);
		transform.localPosition = new Vector3(0f, 0f, -0.1f);
		UnityUtil.SetLayerRecursively(transform, UnityLayer.Show_NoInput);
	}

	/// <summary>
	/// SellFish turns off the aquarium panel. Both buy types load the image, lay out the price
	/// buttons, and turn off the other buy group and the fish panel. The panel left active decides
	/// which coroutines _Show and _Hide run, and SetOptionUI runs for every type.
	/// </summary>
	private void ChangeUI(PopupAquaUIType eUIType)
	{
		Vector3 localPosition = this.m_arrBtn[3].gameObject.transform.localPosition;
		switch (eUIType)
		{
		case PopupAquaUIType.SellFish:
			this.m_AquaPanel.gameObject.SetActive(false);
			break;
		case PopupAquaUIType.BuyAqua:
			this.LoadAquaImage();
			this.SetButtonUI();
			this.m_goBuySlotParent.SetActive(false);
			this.m_FishPanel.gameObject.SetActive(false);
			break;
		case PopupAquaUIType.BuySlot:
			this.LoadAquaImage();
			this.SetButtonUI();
			this.m_goBuyAquaParent.SetActive(false);
			this.m_FishPanel.gameObject.SetActive(false);
			break;
		}
		this.SetOptionUI();
	}

	/// <summary>
	/// Button 2 is cash and button 3 is gold. With both prices positive, both buttons show. With
	/// gold at 0, only cash shows, centred at x = 0. With cash at 0, cash hides and gold moves to x
	/// = 0 at the cash button's y and z. If neither price is positive, the layout stays as it was.
	/// </summary>
	private void SetButtonUI()
	{
		int iCashBtn = 2;
		int iGoldBtn = 3;
		Vector3 localPosition = this.m_arrBtn[iCashBtn].gameObject.transform.localPosition;
		if (this.m_data.m_iGoldPrice > 0 && this.m_data.m_iCashPrice > 0)
		{
			this.m_arrBtn[iGoldBtn].gameObject.SetActive(true);
			this.m_arrBtn[iCashBtn].gameObject.SetActive(true);
		}
		else if (this.m_data.m_iGoldPrice == 0 && this.m_data.m_iCashPrice > 0)
		{
			this.m_arrBtn[iGoldBtn].gameObject.SetActive(false);
			this.m_arrBtn[iCashBtn].gameObject.SetActive(true);
			this.m_arrBtn[iCashBtn].gameObject.transform.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
		}
		else if (this.m_data.m_iGoldPrice > 0 && this.m_data.m_iCashPrice == 0)
		{
			this.m_arrBtn[iCashBtn].gameObject.SetActive(false);
			this.m_arrBtn[iGoldBtn].gameObject.transform.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
		}
	}

	/// <summary>
	/// The UI type is stored before _Show, because ChangeUI and SetOptionUI read m_eUIType.
	/// </summary>
	public void Show(PopupAquaUIType eUIType)
	{
		this.m_eUIType = eUIType;
		this._Show(eUIType);
	}

	public void Hide()
	{
		this._Hide();
	}

	/// <summary>
	/// ChangeUI turns off the fish panel for both buy types, so the fish panel animates in only
	/// when it is still active, as it stays for SellFish.
	/// </summary>
	private void _Show(PopupAquaUIType eUIType)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		PopupCameraManager.Push(this, base.GetType().ToString());
		this.ChangeUI(this.m_eUIType);
		if (this.m_FishPanel.gameObject.activeSelf)
		{
			base.StartCoroutine(this.ShowFishPanelAfter());
		}
		else
		{
			base.StartCoroutine(this.ShowAquaPanelAfter());
		}
	}

	/// <summary>
	/// Missing delegates are only logged, and the hide still goes ahead. The image is destroyed at
	/// once and the multiplier texts are cleared. The panel to dismiss is chosen by the same
	/// activeSelf test that _Show used.
	/// </summary>
	private void _Hide()
	{
		SoundManager.Instance.PlayXButtonSound();
		if (this.m_delegateHide == null && D.L)
		{
			Debug.LogError("link is null");
		}
		if (this.m_delegateCommand == null && this.m_delegateCommand2 == null && D.L)
		{
			Debug.LogError("link is null");
		}
		UnityEngine.Object.DestroyImmediate(this.m_objAquaImg);
		this.m_textGoldOption.Text = string.Empty;
		this.m_textGrowthOption.Text = string.Empty;
		PopupCameraManager.Pop(this);
		if (D.L)
		{
			Debug.Log(this.m_eUIType);
		}
		if (this.m_FishPanel.gameObject.activeSelf)
		{
			base.StartCoroutine(this.HideFishPanelAfter());
		}
		else
		{
			base.StartCoroutine(this.HideAquaPanelAfter());
		}
	}

	/// <summary>
	/// After one frame the backdrop starts fading in, and 0.1 seconds later, matching the fade
	/// length set in Init, the panel comes in. ShowFishPanelAfter does the same for the fish panel.
	/// </summary>
	private IEnumerator ShowAquaPanelAfter()
	{
		yield return null;
		this.m_aniBlack.Show(true);
		yield return new WaitForSeconds(0.1f);
		this.m_AquaPanel.BringIn();
		yield break;
	}

	private IEnumerator ShowFishPanelAfter()
	{
		yield return null;
		this.m_aniBlack.Show(true);
		yield return new WaitForSeconds(0.1f);
		this.m_FishPanel.BringIn();
		yield break;
	}

	/// <summary>
	/// After one frame the panel is dismissed. After 0.2 seconds the backdrop fades out and
	/// m_delegateHide, which must be set, is called. The object is destroyed 0.5 seconds later,
	/// after the 0.1-second fade has ended.
	/// </summary>
	private IEnumerator HideAquaPanelAfter()
	{
		yield return null;
		this.m_AquaPanel.Dismiss();
		yield return new WaitForSeconds(0.2f);
		this.m_aniBlack.Show(false);
		this.m_delegateHide(this);
		UnityEngine.Object.Destroy(base.gameObject, 0.5f);
		yield break;
	}

	private IEnumerator HideFishPanelAfter()
	{
		yield return null;
		this.m_FishPanel.Dismiss();
		yield return new WaitForSeconds(0.2f);
		this.m_aniBlack.Show(false);
		this.m_delegateHide(this);
		UnityEngine.Object.Destroy(base.gameObject, 0.5f);
		yield break;
	}

	/// <summary>
	/// Returns null and logs when D.L is set, either when the prefab is missing or when it lacks
	/// this component. In the second case the instance is destroyed.
	/// </summary>
	public static PopupAquaCamera Instantiate()
	{
		UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupAquaCamera");
		if (null == @object)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupAquaCamera) fail");
			}
			return null;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
		PopupAquaCamera component = gameObject.GetComponent<PopupAquaCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupAquaCamera) -> GetComponent<PopupAquaCamera>() fail");
			}
			UnityEngine.Object.Destroy(gameObject);
			return null;
		}
		return component;
	}

	/// <summary>
	/// Gives the screen coordinates of m_tmIconGold2 as seen through the popup camera.
	/// </summary>
	public Vector3 GetGoldPos()
	{
		return this.m_cameraPopup.WorldToScreenPoint(this.m_tmIconGold2.position);
	}

	/// <summary>
	/// Passing false for yes, or false for both gold and cash in DelegateCommand2, means the user
	/// chose no.
	/// </summary>
	public delegate void DelegateCommand(PopupAquaCamera popup, bool yes);

	public delegate void DelegateCommand2(PopupAquaCamera popup, bool gold, bool cash);

	public delegate void DelegateHide(PopupAquaCamera popup);
}
