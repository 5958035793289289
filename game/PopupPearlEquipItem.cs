/*
 * A selectable pearl slot for an equip list. Init binds an EquipSocketItemInfo, or none, to the
 * slot: it clears the previous icon, draws grade stars and color, requests the icon
 * asynchronously, and shows the favorite and target tag. A click reaches OnSelect through the
 * UIButton, which fires m_delSelect with the slot index and data only when data is bound. The
 * evolution and new marks are built on demand by a UIMarkProxy through delegates registered in
 * Awake, and dimming hides both. PearlItemInfo is a plain record that holds a socket UID, pearl
 * data and display flags.
 */
using System;
using UnityEngine;

public class PopupPearlEquipItem : MonoBehaviour
{
			#region CONSTANT

			/// <summary>
			/// Receives the slot index given to Init and the data bound to that slot.
			/// </summary>
			public delegate void DelegateSelect(int index, EquipSocketItemInfo data);


			#endregion

			#region VARIABLES

			public Transform	m_tmStar;

			public GameObject[] m_objStars;

			public GameObject	m_objTag;

			public GameObject	m_objDim;

			public SpriteRoot	m_imgGradeColor;

			public SpriteText	m_Tagtext;

			public GameObject	m_objFavorite;



			private EquipSocketItemInfo	m_data;

			private SpriteRoot			m_imgBtn;

			private GameObject			m_objIcon;

			/// <summary>
			/// Stays -1 until Init assigns the slot's position.
			/// </summary>
			private int					m_index = -1;

			private bool				m_bTagActive	= false;

			private bool				m_bDim = false;

			private bool				m_bEvolutionMark = false;	//	승급, 승화 마크
			private bool				m_bNewMark = false;			//	신규 진진 유물 

			private UIMarkProxy			m_markProxy = null;

			private UIMarkProxyData		m_mpDataEvo = new UIMarkProxyData();
			private UIMarkProxyData		m_mpDataNew = new UIMarkProxyData();

			//	FX
			private IEffectController 	m_fxFavSet = null;
			private IEffectController	m_fxFavUnset = null;

			/// <summary>
			/// Starts as an empty delegate, so OnSelect can invoke it without a null check.
			/// </summary>
			public DelegateSelect		m_delSelect = delegate(int a, EquipSocketItemInfo b){};

			#endregion

			#region FUNCTION

			public bool IsDim()
			{
						return m_bDim;
			}

			public bool IsExistData()
			{
						if(null != m_data)
						{
									return true;
						}

						return false;
			}

			void Awake()
			{
						UIButton eventhandler = GetComponent<UIButton>();
						// Awake sets only the method name; Start also points the button at this
						// script.
						eventhandler.methodToInvoke = "OnSelect";

						//	Mark Proxy
						m_markProxy = new UIMarkProxy(transform);
						// The proxy calls these delegates whenever a mark is refreshed, so flag
						// changes must go through UpdateMark to become visible.
						m_markProxy.SetDelegateUpdateMark(UIMarkProxy.MarkType.PearlEvolution, UpdatePearlEvolutionMark);
						m_markProxy.SetDelegateUpdateMark(UIMarkProxy.MarkType.New, UpdateNewMark);

						//	Effect
						m_fxFavSet = EffectManager.GetController(transform, "PearlFavSet", new Vector3(5.8f, 6.1f, -5f), null);
						// The effect's sound goes through PlayEffectSound, so the sound it plays
						// matches the current favorite state.
						m_fxFavSet.SetCustomSoundPlay(PlayEffectSound);
			}

			public void SetDim(bool bDim)
			{
						m_bDim = bDim;
						m_objDim.SetActive(m_bDim);

						// Dimming affects both marks, so all of them are refreshed instead of a
						// single type.
						m_markProxy.UpdateMarkAll();
			}

			public void SetNewMark( bool bActive )
			{
						m_bNewMark = bActive;

						m_markProxy.UpdateMark(UIMarkProxy.MarkType.New);
			}
			public void SetUpgradeMark( bool bActive )
			{
						m_bEvolutionMark = bActive;

						m_markProxy.UpdateMark(UIMarkProxy.MarkType.PearlEvolution);
			}

			private UIMarkProxyData UpdatePearlEvolutionMark()
			{
						m_mpDataEvo.Type = UIMarkProxy.MarkType.PearlEvolution;
						m_mpDataEvo.vScale = new Vector3(0.8f, 0.8f, 1f);
						// Puts the mark near the top-left corner: a 20x20 button gives (-8, 8,
						// -25), and the negative z draws it in front. This reads m_imgBtn, which
						// Init assigns.
						m_mpDataEvo.vPos = new Vector3(-m_imgBtn.width * 0.4f, m_imgBtn.height * 0.4f, -25f);

						//	딤드 되어 있으면 꺼줌
						bool bActive = false;
						// The mark shows only when its flag is set and the slot is not dimmed.
						if(m_bEvolutionMark == true && m_bDim == false)
						{
									bActive = true;
						}

						m_mpDataEvo.bShow = bActive;

						return m_mpDataEvo;
			}
			private UIMarkProxyData UpdateNewMark()
			{
						m_mpDataNew.Type = UIMarkProxy.MarkType.New;
						m_mpDataNew.vScale = new Vector3(0.8f, 0.8f, 1f);
						m_mpDataNew.vPos = new Vector3(-m_imgBtn.width * 0.4f, m_imgBtn.height *0.4f, -25f);

						bool bActive = false;
						if(m_bNewMark == true && m_bDim == false)
						{
									bActive = true;
						}
						m_mpDataNew.bShow = bActive;

						return m_mpDataNew;
			}

			/// <summary>
			/// Rebinds the slot; data may be null for an empty slot.
			/// </summary>
			public void Init(int index, EquipSocketItemInfo data = null)
			{
						m_index = index;

						//	buttonless
						if(null == m_imgBtn)
						{
									// Fetched once from this GameObject and reused by later Init
									// calls and by the mark delegates.
									m_imgBtn = gameObject.GetComponent<SpriteRoot>();
						}

						m_imgBtn.Color = new Color(0.6f, 0.6f, 0.6f);




						//	Icon
						if(null != m_objIcon)
						{
									// Detaches the earlier icon from its panel and destroys it, so
									// a reused slot never shows a stale icon. m_objIcon is set
									// only when a load finishes, so only icons that have already
									// arrived are removed here.
									UnityUtil.RemoveSubjectOnParentPanel(m_objIcon);
									UnityUtil.DestroyIcon(m_objIcon);
									m_objIcon = null;
						}

						//	tagtext
						if(null != m_Tagtext)
						{
									m_Tagtext.LocalizedText = "#S7_Equiped";
						}

						m_data = data;

						if(m_data != null)
						{
									SetGradeUI(data.m_iGrade);
									CreateIcon(data.m_strItemID);
									m_objFavorite.SetActive(data.m_bFavorite);
									if(m_objTag != null)
									{
												// A target UID of 0 means no target, and the tag is
												// hidden. Otherwise the tag color depends on whether
												// the user has that target item equipped.
												if(m_data.m_nTargetItemUID == 0)
												{
															m_objTag.SetActive(false);
												}
												else
												{
															m_objTag.SetActive(true);
															PackedSprite sprite = m_objTag.GetComponent<PackedSprite>();

															if(UserInfo.Instance.IsEquip(m_data.m_nTargetItemUID))
															{
																		sprite.SetColor(new Color(0.40784314f, 0.24705882f, 0.99607843f, 1f));
															}
															else
															{
																		sprite.SetColor(new Color(1.0f, 0.09803922f, 0.09803922f, 1.0f));
															}
												}
									}
						}
						else
						{
									// An empty slot hides the stars, the grade color, the favorite
									// and the tag.
									m_tmStar.gameObject.SetActive(false);
									m_imgGradeColor.gameObject.SetActive(false);
									m_objFavorite.SetActive(false);
									m_objTag.SetActive(false);
						}
			}

			/// <summary>
			/// Shows the first grade stars centered around zero. For grade 3 and an offset of 4.4,
			/// x is -4.4, 0 and 4.4. Stars past the grade are hidden, and a grade of 0 or less
			/// hides all five.
			/// </summary>
			private void SetGradeUI(int grade)
			{
						float star_offset = 4.4f;

						m_tmStar.gameObject.SetActive(true);

						for(int i = 0; i < 5; ++i)
						{
									int iIdx = i + 1;
									Transform tmTarget = m_tmStar.FindChild(iIdx.ToString() + "_Star");
									GameObject objStar = tmTarget.gameObject;
									if(i < grade)
									{
												objStar.SetActive(true);
												objStar.transform.localPosition = new Vector3(-(grade - 1) * star_offset * 0.5f + star_offset * i, 0, -0.1f);
									} 
									else
									{
												objStar.SetActive(false);
									}
						}

						m_imgGradeColor.gameObject.SetActive(true);
						
						Color colorGrade = ShopInfo.GetGradeColor(grade);
						// Half alpha keeps the grade color translucent behind the icon.
						colorGrade.a = 0.5f;
						m_imgGradeColor.Color = colorGrade;
			}

			/// <summary>
			/// The icon loads asynchronously. The callback parents it under this slot, sizes its
			/// sprite to 10x10 and registers it with the parent panel; OnDestroy cancels any load
			/// still pending for this owner.
			/// </summary>
			private void CreateIcon(string strItemID)
			{
						//	Icon
						ItemLoader.LoadIcon(this, strItemID, delegate(IconLoadResult result)
						                    {
													m_objIcon = result.go;
													if(null != m_objIcon)
													{
																m_objIcon.transform.parent = transform;
																m_objIcon.transform.localPosition = new Vector3(0, 0, -0.2f);
																m_objIcon.transform.localScale = Vector3.one;
											
																PackedSprite pkSprite = m_objIcon.GetComponent<PackedSprite>();
																if(null != pkSprite)
																{
																			pkSprite.SetSize(10f, 10f);
																}

																UnityUtil.AddSubjectOnParentPanel(m_objIcon);
													}
						                    }, true);
			}

			/// <summary>
			/// Clicks on an empty slot are ignored.
			/// </summary>
			public void OnSelect()
			{
						if(null != m_data)
						{
									SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
									m_delSelect(m_index, m_data);
						}
			}

			void Start()
			{
						UIButton eventhandler = GetComponent<UIButton>();
						eventhandler.methodToInvoke = "OnSelect";
						eventhandler.scriptWithMethodToInvoke = this;
			}

			public void PlayFavoriteEffect()
			{		
						if(m_data != null)
						{
									// An inactive object plays only the sound, without the effect.
									// In both cases the favorite icon is then synced to the data.
									if(gameObject.activeInHierarchy == true)
									{
												m_fxFavSet.Play();
									}
									else
									{
												PlayEffectSound();
									}
									
									m_objFavorite.SetActive(m_data.m_bFavorite);
						} 
						else
						{
									m_objFavorite.SetActive(false);
						}
			}

			private void PlayEffectSound()
			{
						if(m_data != null)
						{						
									// ResultMark plays when the pearl is now a favorite and
									// ResultExp when it is not.
									if(m_data.m_bFavorite)
									{
												SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);
									}
									else
									{
												SoundManager.Instance.PlayUISound(UI_SOUND.ResultExp);
									}
						}
			}

			void Update()
			{			
						
			}

			void OnDestroy()
			{
						ItemLoader.CancelLoadIcon(this);
			}

			#endregion
}

/// <summary>
/// One list entry: a socket UID paired with its pearl data and the dim, upgrade and new flags used
/// for display.
/// </summary>
public class PearlItemInfo
{
			public long					m_nSocketUID;

			public EquipSocketItemInfo	m_PearlData;

			public bool					m_bDim;

			public PEARL_DIM_TYPE		m_eDimType;

			public bool					m_bUpgrade;

			public bool					m_bNew;
}
