/*
 * A popup for equipping a pearl. The caller supplies the pearl through SetItemInfo and a result
 * delegate through OnPopupPickerResult, and SetPopupData only styles the title when texture fonts
 * are in use. The Yes button runs a caller-supplied callback if there is one; otherwise it builds
 * PopupPearlEquipDetailData from the pearl and pushes the detail state. The back key acts like No.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPearlEquipSelect : PopupBase
{
			#region VARIABLES

			public GameObject	m_objBackground = null;

			public UIPageScrollView2 m_PageScrollView = null;

			public PopupPearlEquipItem m_objSetItem = null;

			public UIScrollBar m_scrollBar	= null;

			public GameObject	m_objArrow	= null;

			public UITweenController m_oTween;

			public UITweenController m_oTweenInfo;

			public UITweenController m_oTweenArrow;

			//	FX
			public GameObject	m_objFxList;
			private	object		m_lockEff = new object();

			private List<PearlItemInfo>	m_list = new List<PearlItemInfo>();

			private RESULT		m_eResult	= RESULT.NONE;

			private EquipSocketItemInfo m_eqNewItem = null;

			private DelegatePopupPearlEquipSelect m_OnPopupPearlEquipSelect	= null;

			#endregion

			#region GET / SET

			/// <summary>
			/// Write-only. It must be set before CallBackYes, which reads the pearl's fields
			/// directly.
			/// </summary>
			public EquipSocketItemInfo SetItemInfo
			{
						set{ m_eqNewItem = value; }
			}

			public DelegatePopupPearlEquipSelect OnPopupPickerResult
			{ 
						set{ m_OnPopupPearlEquipSelect = value; }
			}
			#endregion

			#region FUNCTION

			//	fx list show
			public void FxListShow()
			{
						if(m_objFxList != null)
						{
									m_objFxList.SetActive(true);
						}
			}

			//	fx list hide
			public void FxListHide()
			{
						if(m_objFxList != null)
						{
									m_objFxList.SetActive(false);
						}
			}

			public void SetPopupData(EquipSocketItemInfo eqItem)
			{
						if(this.m_objTitle != null)
						{
									if(GameDefine._USE_TEXTURE_FONT_)
									{
												EventCallBack eventCallBack = m_objTitle.GetComponent<EventCallBack>();
												// The title font mesh is chosen from the current
												// language's entry in the global string table.
												eventCallBack.setFontMesh(Global._CURRENT_LANGUAGE_STRING_KEY__[Global._CURRENT_LANGUAGE_][6]);
										
												FontMesh refFontMesh =  m_objTitle.GetComponent<FontMesh>();
												TextureFont.SetPopupHeader(refFontMesh);
									}	
						}
			}
			#endregion
			
			#region Overide Function
			public override void CallBackYes()
			{
						// A caller callback replaces the default behavior, and the detail popup is
						// skipped.
						if(null != m_callbackYesButton)
						{
									m_callbackYesButton();
									return;
						}
						
						PopupPearlEquipDetailData pickerData = new PopupPearlEquipDetailData();

						// The integer grade is cast directly to the ItemGrade enum.
						ItemGrade eObjType = (ItemGrade)m_eqNewItem.m_iGrade;

						Color	colorStar = ShopInfo.GetGradeColor(m_eqNewItem.m_iGrade);
						// Half alpha, the same treatment the list slots give the grade color.
						colorStar.a = 0.5f;

						// Enhancement rates are looked up by grade.
						TDPearlEnhanceRate tdEnhanceRate = TableCSVManager.GetTableData<TDPearlAttributeValue>().GetPearlEnhanceRate(m_eqNewItem.m_iGrade);

						pickerData.eqItem = m_eqNewItem;
						pickerData.strItemID = m_eqNewItem.m_strItemID;
						// Level, grade and star count all come from the grade.
						pickerData.iLevel = m_eqNewItem.m_iGrade;
						pickerData.eState = PEARL_EQUIP_DETAIL_STATE.EQUIP;
						pickerData.iGrade = m_eqNewItem.m_iGrade;
						pickerData.clrObjective = colorStar;
						pickerData.eObjType = eObjType;
						pickerData.iStarCnt = m_eqNewItem.m_iGrade;
						pickerData.nSocketUID = m_eqNewItem.m_nSocketItemUID;

						pickerData.bFavorite = m_eqNewItem.m_bFavorite;

						pickerData.IsCollection = false;

						// Rates are scaled by 10000 and truncated to an int; a rate of 0.0125
						// becomes 125.
						pickerData.iHPVALUE = (int)(tdEnhanceRate.STATUS_HP_RATE * 10000);
						pickerData.iATVALUE = (int)(tdEnhanceRate.STATUS_AP_RATE * 10000);
						pickerData.iDFVALUE = (int)(tdEnhanceRate.STATUS_DP_RATE * 10000);

						// The background object goes to the detail state, and its result comes
						// back through OnCallbackDetailMenu.
						Global._GrandOpenClass.PushState("STATE_POPUP_PEARLEQUIP_DETAIL", m_objBackground, pickerData, delegate(RESULT eResult, GameObject objEquipItem)
                        {
					                OnCallbackDetailMenu(eResult, objEquipItem);
				                });
			}
			
			public override void BackKeyEvent ()
			{
						// The back key takes the same path as the No button.
						CallBackNo();
			}
			
			public override void UpdateBackKeyCanvas()
			{
			}
			#endregion

			#region CALLBACK
			public void OnCallbackDetailMenu(RESULT eResult, GameObject objEquipItem)
			{
						if(eResult == RESULT.SUCCESS)
						{						
						}
			}
			#endregion
}
