/*
 * Drives a popup row that shows two fish records, one on the left and one on the right, each
 * wrapped in a DivisionFishItem. Each wrapper looks up its child objects by name and moves them
 * between the Hide and Show_NoInput layers to control what appears. Init builds both wrappers and
 * asks each to load its fish model through LoadFishIcon, whose loader callback hands the instance
 * back to the owning wrapper through LoadFishAfter. StartEffect then plays a timed reveal, left
 * item first and right item from its callback, or applies the final state at once when the object
 * is inactive. All coroutines, including the wrappers' ones, run on this MonoBehaviour, so OnClose
 * and ResetEffect can stop them together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupDivisionFishItem : MonoBehaviour
{
	public enum FishItemSide
	{
		Left,
		Right
	}
	#region FishItem
	/// <summary>
	/// Holds one side's UI: cached child references, the record it displays, and the index used to
	/// query UserInfo.Division for new, updated, point and rank information. Every public method
	/// returns early when the root transform is null, so a wrapper built without a transform does
	/// nothing.
	/// </summary>
	public class DivisionFishItem
	{
		public delegate void DelegatePlayAnimDone();

		/// <summary>
		/// The owning popup, used to start coroutines and to reach LoadFishIcon, the tweens and the
		/// shared animTime values.
		/// </summary>
		PopupDivisionFishItem m_Instance;
		Transform m_tm;
		Transform m_tmBody;

		SpriteBase m_imgBG;
		SpriteBase m_imgGlass;
		SpriteBase m_imgBorder;

		Transform m_tmFish;
		Transform m_tmFishObj;
		/// <summary>
		/// Model of the fish this slot held before an update; it is requested only when the slot
		/// was updated with a different fish.
		/// </summary>
		Transform m_tmPrevFishObj;
		GradeMark m_rank;
		SpriteText m_textPoint;
		CommonGradeManager m_star;
		Transform m_tmNewMark;
		
		SpriteBase m_imgMissionFish;
		SpriteBase m_imgHiddenBG;
		SpriteBase m_imgWildBG;

		Transform m_tmStamp;
		SpriteBase m_imgHiddenStamp;
		SpriteBase m_imgWildStamp;

		SpriteBase m_imgIndexBG;
		SpriteBase m_imgIndexBorder;
		SpriteText m_textIndex;

		/// <summary>
		/// When set, Initialize starts the slot with the None background, which leaves the stars
		/// and point text on Hide.
		/// </summary>
		bool m_bForceHide;
		FishItemSide m_fishItemSide;
		UserDivisionData.DivisionFishData m_fishData;
		
		BGType m_bgType;

		/// <summary>
		/// Position in the division data that every UserInfo.Division query on this slot uses;
		/// m_orderedIdx only feeds the visible number.
		/// </summary>
		int m_idx = 0;
		int m_orderedIdx = 0;

		/// <summary>
		/// Scales captured at construction so ResetEffect can undo the tweens, which overwrite
		/// localScale every frame.
		/// </summary>
		Vector3 m_tmBaseScale = Vector3.one;
		Vector3 m_rankBaseScale = Vector3.one;

		/// <summary>
		/// Defaults to an empty lambda so PlayEffectAnim can invoke it without a null check.
		/// </summary>
		public DelegatePlayAnimDone m_delegateAnimDone = () => { };

		public DivisionFishItem(PopupDivisionFishItem mono, Transform tm, UserDivisionData.DivisionFishData fishData, FishItemSide side, bool bForceHide, int index)
		{
			m_Instance = mono;
			m_tm = tm;
			m_fishData = fishData;
			m_bForceHide = bForceHide;
			m_fishItemSide = side;
			// Index is set before Initialize runs because IsNewFish, which Initialize reads, looks
			// up m_idx.
			Index = index;

			// Each Find below assumes the fixed child hierarchy; a missing child makes the chained
			// GetComponent or transform call throw. When tm is null, none of these fields are set.
			if(m_tm)
			{
				m_imgBG = m_tm.Find("BG").GetComponent<SpriteBase>();
				m_imgGlass = m_imgBG.transform.Find("Glass").GetComponent<SpriteBase>();
				m_imgBorder = m_imgBG.transform.Find("Border").GetComponent<SpriteBase>();
			
				m_star = m_tm.Find("CommonGradeManager").GetComponent<CommonGradeManager>();

				m_tmBody = m_tm.Find("TM_Body").transform;
				m_tmFish = m_tmBody.Find("TM_Fish").transform;

				m_tmFishObj = null;
				m_tmPrevFishObj = null;
				m_rank = m_tmBody.Find("TM_Rank").Find("feb_mark_grade").GetComponent<GradeMark>();
				m_textPoint = m_tmBody.Find("TEXT_Point").GetComponent<SpriteText>();
				m_tmNewMark = m_tmBody.Find("TM_NewMark").transform;

				m_imgMissionFish = m_tmFish.Find("IMG_MissionFish").GetComponent<SpriteBase>();
				m_imgHiddenBG = m_tmFish.Find("IMG_HiddenBG").GetComponent<SpriteBase>();
				m_imgWildBG = m_tmFish.Find("IMG_WildBG").GetComponent<SpriteBase>();

				m_tmStamp = m_tmBody.Find("TM_Stamp").transform;
				m_imgHiddenStamp = m_tmStamp.Find("IMG_HiddenStamp").GetComponent<SpriteBase>();
				m_imgWildStamp = m_tmStamp.Find("IMG_WildStamp").GetComponent<SpriteBase>();

				Transform tm_INDEX = m_tm.Find("TM_Index").transform;
				m_imgIndexBG = tm_INDEX.Find("IMG_INDEX_BG").GetComponent<SpriteBase>();
				m_imgIndexBorder = tm_INDEX.Find("IMG_INDEX_BORDER").GetComponent<SpriteBase>();
				m_textIndex = tm_INDEX.Find("TEXT_INDEX").GetComponent<SpriteText>();

				m_tmBaseScale = m_tm.localScale;
				m_rankBaseScale = m_rank.transform.localScale;
			}

			Initialize();
		}

		public Transform Tm { get { return m_tm; } }

		public Transform TmFishObj
		{
			get { return m_tmFishObj; }
			set { m_tmFishObj = value; }
		}

		public Transform TmPrevFishObj
		{
			get { return m_tmPrevFishObj; }
			set { m_tmPrevFishObj = value; }
		}

		public GradeMark Rank { get { return m_rank; } }

		public SpriteText TextPoint { get { return m_textPoint; } }

		public SpriteBase ImgMissionFish { get { return m_imgMissionFish; } }

		public bool ForceHide { get { return m_bForceHide; } }

		public UserDivisionData.DivisionFishData FishData { get { return m_fishData; } }

		public int Index { set { m_idx = value; } }

		public int OrderedIndex
		{
			set
			{
				m_orderedIdx = value;
				if(m_textIndex)
				{
					// Shown one-based: an ordered index of 0 displays "1".
					m_textIndex.Text = string.Format("{0}", m_orderedIdx + 1);
				}
			}
		}

		/// <summary>
		/// A slot counts as caught only with a positive score and a non-empty id; a record with an
		/// id but 0 points counts as absent.
		/// </summary>
		public bool IsExist { get { return m_fishData.m_iPoint > 0 && m_fishData.m_strFishId.Length > 0; } }

		public bool IsNewFish { get { return UserInfo.Division.IsNewFish(m_idx); } }

		public bool IsUpdateFish { get { return UserInfo.Division.IsUpdateFish(m_idx); } }

		public bool IsUpdateSameFish { get { return UserInfo.Division.IsUpdateFishSame(m_idx); } }

		/// <summary>
		/// Picks the starting background: ForceHide gives None, a new fish gives Silhouette, an
		/// existing fish gives Show, and anything else keeps Silhouette. Example: not forced, not
		/// new, 1200 points with an id gives Show.
		/// </summary>
		void Initialize()
		{
			if(Tm == null)
			{
				return;
			}

			// A null record deactivates the slot's root and is replaced with an empty record, so
			// m_fishData is never null after this point.
			if(m_fishData == null)
			{
				m_tm.gameObject.SetActive(false);
				m_fishData = new UserDivisionData.DivisionFishData();
			}

			m_star.SetGrade(CommonGradeAnchor.Left, m_fishData.m_iRare, IsExist && !ForceHide);

			m_bgType = BGType.Silhouette;
			if(ForceHide)
			{
				m_bgType = BGType.None;
			}
			else if(IsNewFish)
			{
				m_bgType = BGType.Silhouette;
			}
			else if(IsExist && !ForceHide)
			{ 
				m_bgType = BGType.Show;
			}

			// The whole body goes to Hide first, then the body root alone and the fish and stamp
			// subtrees go back to Show_NoInput; the new mark stays on Hide.
			UnityUtil.SetLayerRecursively(m_tmBody.gameObject, UnityLayer.Hide);
			m_tmBody.gameObject.layer = UnityLayer.Show_NoInput;

			UnityUtil.SetLayerRecursively(m_tmFish.gameObject, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmStamp.gameObject, UnityLayer.Show_NoInput);
		
			// "N0" adds group separators for the current culture; under en-US, 1200 becomes
			// "1,200".
			m_textPoint.Text = string.Format("{0} {1}", m_fishData.m_iPoint.ToString("N0"), Localization.Get("#Points"));
			UnityUtil.SetLayerRecursively(m_tmNewMark.gameObject, UnityLayer.Hide);

			SetBGType(m_bgType);
		}

		/// <summary>
		/// When the slot was updated to a different fish, the previous model is requested with
		/// isPrevFish set; the current model is always requested. Both requests carry this slot's
		/// side, so LoadFishIcon routes each result back to this wrapper.
		/// </summary>
		public void TryLoadFish()
		{
			if (IsUpdateFish && !IsUpdateSameFish)
			{
				//이전 물고기도 로드
				m_Instance.LoadFishIcon(UserInfo.Division.GetUpdateFishID(m_idx, true), m_fishItemSide, IsExist && !ForceHide, true);
			}

			//새로운 물고기 로드
			m_Instance.LoadFishIcon(m_fishData.m_strFishId, m_fishItemSide, IsExist && !ForceHide, false);
		}

		/// <summary>
		/// Show puts the glass, border, index border and point text on Show_NoInput; every other
		/// type puts them on Hide and shows the index background instead. Stars go to Hide only for
		/// None and are lit only for Show.
		/// </summary>
		public void SetBGType(BGType type)
		{
			if (Tm == null)
			{
				return;
			}

			bool bShow = (type == BGType.Show ? true : false);

			InitBackImage(type);

			UnityUtil.SetLayerRecursively(m_star.gameObject, (type == BGType.None ? UnityLayer.Hide : UnityLayer.Show_NoInput));
			m_star.SetStarOn(type == BGType.Show ? true : false);


			UnityUtil.SetLayerRecursively(m_imgGlass.gameObject, (bShow ? UnityLayer.Show_NoInput : UnityLayer.Hide));
			UnityUtil.SetLayerRecursively(m_imgBorder.gameObject, (bShow ? UnityLayer.Show_NoInput : UnityLayer.Hide));

			UnityUtil.SetLayerRecursively(m_imgIndexBG.gameObject, ((bShow == false) ? UnityLayer.Show_NoInput : UnityLayer.Hide));
			UnityUtil.SetLayerRecursively(m_imgIndexBorder.gameObject, (bShow ? UnityLayer.Show_NoInput : UnityLayer.Hide));
			
			UnityUtil.SetLayerRecursively(m_textPoint.gameObject, (bShow ? UnityLayer.Show_NoInput : UnityLayer.Hide));

			// In Show, the rank mark gets the previous rank when one is stored (-1 means none),
			// otherwise the grade computed from the fish id and length; in that branch the rank's
			// layer is not changed here.
			if (type == BGType.Show)
			{
				int prevRank = UserInfo.Division.GetPrevRank(m_idx);
				m_rank.SetGrade((prevRank != -1) ? prevRank : GameData.GetFishGrade(m_fishData.m_strFishId, m_fishData.m_fFishLen));
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_rank.gameObject, UnityLayer.Hide);
			}


		}

		/// <summary>
		/// Only the images matching the record's fish type are eligible: Normal uses the mission
		/// image, while Hidden and Wild use their background in Silhouette and their stamp in Show.
		/// Example: a Wild fish in Show gets only the wild stamp on Show_NoInput; with None,
		/// nothing here goes to Show_NoInput.
		/// </summary>
		private void InitBackImage(BGType type)
		{
			if (Tm == null)
			{
				return;
			}

			bool bShow = (type == BGType.Show ? true : false);
			bool bNone = (type == BGType.None ? true : false);

			//Normal or other type
			UnityUtil.SetLayerRecursively(m_imgMissionFish.gameObject, (m_fishData.m_iFishType == DivisionFishType.Normal ? (!bShow && !bNone ? UnityLayer.Show_NoInput : UnityLayer.Hide) : UnityLayer.Hide));
			UnityUtil.SetLayerRecursively(m_imgHiddenBG.gameObject, (m_fishData.m_iFishType == DivisionFishType.Hidden ? (!bShow && !bNone ? UnityLayer.Show_NoInput : UnityLayer.Hide) : UnityLayer.Hide));
			UnityUtil.SetLayerRecursively(m_imgWildBG.gameObject, (m_fishData.m_iFishType == DivisionFishType.Wild ? (!bShow && !bNone ? UnityLayer.Show_NoInput : UnityLayer.Hide) : UnityLayer.Hide));
			UnityUtil.SetLayerRecursively(m_imgHiddenStamp.gameObject, (m_fishData.m_iFishType == DivisionFishType.Hidden ? (bShow && !bNone ? UnityLayer.Show_NoInput : UnityLayer.Hide) : UnityLayer.Hide));
			UnityUtil.SetLayerRecursively(m_imgWildStamp.gameObject, (m_fishData.m_iFishType == DivisionFishType.Wild ? (bShow && !bNone ? UnityLayer.Show_NoInput : UnityLayer.Hide) : UnityLayer.Hide));
		}

		/// <summary>
		/// Called from the loader callback, so tmLoadObj must not be null. The model is parented
		/// under the fish container and stored as the previous or the current model.
		/// </summary>
		public void LoadFishAfter(Transform tmLoadObj, bool isPrevFish)
		{
			if(Tm == null)
			{
				return;
			}

			Transform tmMyObj = null;

			//Loaded
			tmLoadObj.parent = m_tmFish;

			if(isPrevFish)
			{
				m_tmPrevFishObj = tmLoadObj;
				tmMyObj = m_tmPrevFishObj;
			}
			else
			{
				m_tmFishObj = tmLoadObj;
				tmMyObj = m_tmFishObj;
			}

			// Outside Show, the model stays on Hide. In Show, the current model is kept on Hide
			// while an update replaced a different fish, leaving the previous model visible; Show
			// and PlayEffectAnim later swap the two.
			if(m_bgType != BGType.Show)
			{
				UnityUtil.SetLayerRecursively(tmMyObj.gameObject, UnityLayer.Hide);
			}
			else
			{
				if(isPrevFish == false)
				{
					if(IsUpdateFish && !IsUpdateSameFish)
					{
						UnityUtil.SetLayerRecursively(tmMyObj.gameObject, UnityLayer.Hide);
					}
					else
					{
						UnityUtil.SetLayerRecursively(tmMyObj.gameObject, UnityLayer.Show_NoInput);
					}
				}
				else
				{
					UnityUtil.SetLayerRecursively(tmMyObj.gameObject, UnityLayer.Show_NoInput);
				}
			}
		}

		/// <summary>
		/// Deactivates the fish container and the new mark rather than changing their layers.
		/// </summary>
		public void OnClose()
		{
			if(Tm == null)
			{
				return;
			}

			m_tmFish.gameObject.SetActive(false);
			m_tmNewMark.gameObject.SetActive(false);
		}

        /// <summary>
        /// Applies the end state without waiting: in both branches the previous model goes to Hide
        /// and the current one to Show_NoInput.
        /// </summary>
        public void Show()
		{
			if(Tm == null)
			{
				return;
			}

			if(ForceHide)	//우선 숨김
			{
				if(m_tmPrevFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmPrevFishObj.gameObject, UnityLayer.Hide);
				}

				if(m_tmFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmFishObj.gameObject, UnityLayer.Show_NoInput);
				}
				
				SetBGType(BGType.Silhouette);

                if (GameObjectUtil.IsActiveSelf(m_tm.gameObject))
				{
                    // The scale tween starts only while the slot root is itself active; it runs on
                    // the owning popup with totalAnimTime and a peak of 1.5.
                    m_Instance.StartCoroutine(m_Instance.PlayTween(m_fishItemSide, m_tm.gameObject, m_Instance.totalAnimTime, m_tm.transform.localScale.x, 1.5f));
				}
				// Only the text object's own layer changes here, not its children.
				m_textPoint.gameObject.layer = UnityLayer.Hide;

				UnityUtil.SetLayerRecursively(m_tmNewMark.gameObject, UnityLayer.Hide);
			}
			else				//보임
			{
				if(m_tmPrevFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmPrevFishObj.gameObject, UnityLayer.Hide);
				}

				if(m_tmFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmFishObj.gameObject, UnityLayer.Show_NoInput);
				}
				
				m_textPoint.gameObject.layer = (IsExist ? UnityLayer.Show_NoInput : UnityLayer.Hide);

				// A rank of -1 means no new rank is stored, so the grade computed from id and
				// length is used instead.
				int rank = UserInfo.Division.GetNewRank(m_idx);

				if(UserInfo.Division.IsNewFish(m_idx))
				{
					UnityUtil.SetLayerRecursively(m_rank.gameObject, UnityLayer.Hide);
				}
				else if(IsExist)
				{
					m_rank.SetGrade(rank != -1 ? rank : GameData.GetFishGrade(this.FishData.m_strFishId, this.FishData.m_fFishLen));
				}
	        }
		}

		/// <summary>
		/// Stores the callback and starts the reveal on the owning popup. With no root transform it
		/// returns before storing, so no completion callback runs for that slot.
		/// </summary>
		public void PlayEffect(DelegatePlayAnimDone delegateAnimDone, bool bSoundOn = true)
		{
			if(Tm == null)
			{
				return;
			}

			m_delegateAnimDone = delegateAnimDone;

			m_Instance.StartCoroutine(PlayEffectAnim(bSoundOn));
		}

		/// <summary>
		/// With animTime being a third of totalAnimTime, a forced right slot waits animTime, hides
		/// the point text, then waits two more animTime, while a forced left slot does not wait. An
		/// updated visible slot stamps, waits, counts the points up, waits, sets and pops the rank,
		/// waits, then shows the new mark. A visible slot that was not updated only swaps models.
		/// Each path ends by calling the stored callback.
		/// </summary>
		IEnumerator PlayEffectAnim(bool bSoundOn)
		{
			if(ForceHide)	//우선 숨김
			{
				if(m_tmPrevFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmPrevFishObj.gameObject, UnityLayer.Hide);
				}

				if(m_tmFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmFishObj.gameObject, UnityLayer.Show_NoInput);
				}
				
				// In the forced branch only the left slot plays the stamp sound, and both slots
				// share the same ForceHide value from Init, so the pair plays it once.
				if (m_fishItemSide == FishItemSide.Left && bSoundOn)
				{
					SoundManager.Instance.StopUISound();
					SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
				}

				SetBGType(ForceHide ? BGType.Silhouette : BGType.Show);
				if (GameObjectUtil.IsActiveSelf(m_tm.gameObject))
				{
					m_Instance.StartCoroutine(m_Instance.PlayTween(m_fishItemSide, m_tm.gameObject, m_Instance.totalAnimTime, m_tm.transform.localScale.x, 1.5f));
				}

				if (m_fishItemSide == FishItemSide.Right)
				{
					yield return new WaitForSeconds(m_Instance.animTime);
				}

				m_textPoint.gameObject.layer = UnityLayer.Hide;
	
				if(m_fishItemSide == FishItemSide.Right)
				{
					yield return new WaitForSeconds(m_Instance.animTime);
					yield return new WaitForSeconds(m_Instance.animTime);
				}

				UnityUtil.SetLayerRecursively(m_tmNewMark.gameObject, UnityLayer.Hide);
			}
			else				//보임
			{
				if(m_tmPrevFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmPrevFishObj.gameObject, UnityLayer.Hide);
				}

				if(m_tmFishObj)
				{
					UnityUtil.SetLayerRecursively(m_tmFishObj.gameObject, UnityLayer.Show_NoInput);
				}

                if (this.FishData.m_bUpdate)
				{
					if (bSoundOn)
					{ 
						SoundManager.Instance.StopUISound();
						SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
					}
					SetBGType(BGType.Show);

					if (GameObjectUtil.IsActiveSelf(m_tm.gameObject))
					{
						m_Instance.StartCoroutine(m_Instance.PlayTween(m_fishItemSide, m_tm.gameObject, m_Instance.totalAnimTime, m_tm.transform.localScale.x, 1.5f));
					}
					yield return new WaitForSeconds(m_Instance.animTime);

					m_textPoint.gameObject.layer = (IsExist ? UnityLayer.Show_NoInput : UnityLayer.Hide);

					// prevPoint is the score before this update: with 1200 points and a gain of
					// 300, the count runs from 900 to 1200 over 0.5 seconds.
					int maxPoint = this.FishData.m_iPoint;
					int prevPoint = maxPoint - UserInfo.Division.GetPointUp(m_idx);
					
					// 포인트 숫자 올라감
					m_Instance.StartCoroutine(m_Instance.PointAnimation(m_fishItemSide, m_textPoint.gameObject, prevPoint, maxPoint, 0.5f));

					yield return new WaitForSeconds(m_Instance.animTime);

					int newGradeL = UserInfo.Division.GetNewRank(m_idx);

                    if (this.FishData != null)
					{
						m_rank.SetGrade(newGradeL != -1 ? newGradeL : GameData.GetFishGrade(this.FishData.m_strFishId, this.FishData.m_fFishLen));
					}
					// The rank pop uses a peak of 3.0 over animTime, compared with 1.5 over
					// totalAnimTime for the whole slot.
					m_Instance.StartCoroutine(m_Instance.PlayTween(m_fishItemSide, m_rank.gameObject, m_Instance.animTime, m_rank.transform.localScale.x, 3.0f));
					
					yield return new WaitForSeconds(m_Instance.animTime);
					UnityUtil.SetLayerRecursively(m_tmNewMark.gameObject, UnityLayer.Show_NoInput);
				}
			}

			m_delegateAnimDone();
			yield return null;
		}

		/// <summary>
		/// Returns the slot to its pre-reveal look: Silhouette background, base scales restored,
		/// and both models and the new mark on Hide. The popup's ResetEffect stops coroutines
		/// before calling this, so a running tween cannot overwrite the restored scale.
		/// </summary>
		public void ResetEffect()
		{
			if(Tm == null)
			{
				return;
			}

			BGType type = BGType.Silhouette;
			SetBGType(type);

			m_tm.localScale = m_tmBaseScale;
			m_rank.transform.localScale = m_rankBaseScale;

			if(m_tmPrevFishObj)
			{
				UnityUtil.SetLayerRecursively(m_tmPrevFishObj.gameObject, UnityLayer.Hide);
			}

			if(m_tmFishObj)
			{
				UnityUtil.SetLayerRecursively(m_tmFishObj.gameObject, UnityLayer.Hide);
			}
			
			UnityUtil.SetLayerRecursively(m_tmNewMark.gameObject, UnityLayer.Hide);
		}
	}
	#endregion

	#region Variables
	/// <summary>
	/// Each hook defaults to an empty lambda so it can be invoked when no listener is assigned.
	/// </summary>
	public DelegateLoadFishAfter m_delegateLoadFishAfter = (fishObj) => { };
	public DelegateShowAndPlayEnd m_delegateShowAndPlayEnd = () => { };
	public DelegateInitCallAfter m_delegateInitCallAfter = () => { };

	[HeaderAttribute("Left Item")]
	DivisionFishItem m_LeftItem;

	/// <summary>
	/// Root transforms for the two slots; if one is unassigned, that slot's wrapper does nothing.
	/// </summary>
	public Transform m_tmLeftFish;

	[HeaderAttribute("Right Item")]
	DivisionFishItem m_RightItem;

	public Transform m_tmRightFish;

	PopupFishBookInfoCamera m_popupInfo;

	/// <summary>
	/// StartEffect sets both values, with animTime being one third of totalAnimTime; the wrappers
	/// read them for their waits and tweens.
	/// </summary>
	float animTime;
	float totalAnimTime;

	/// <summary>
	/// Start offsets for tweens keyed by instance id, filled by InitAnimation and zeroed by
	/// ResetAnimation; unknown ids read as 0.
	/// </summary>
	Dictionary<int, float> dicAnimElapsedTime;
	#endregion

	#region Property
	public DivisionFishItem LeftItem { get { return m_LeftItem; } }

	public int OrderedIndexL
	{
		set
		{
			if(LeftItem != null)
			{
				LeftItem.OrderedIndex = value;
			}
		}
	}

	/// <summary>
	/// Throws before Init because m_LeftItem is still null.
	/// </summary>
	public UserDivisionData.DivisionFishData FishDataL { get { return m_LeftItem.FishData; } }

	public DivisionFishItem RightItem { get { return m_RightItem; } }

	public int OrderedIndexR
	{
		set
		{
			if(RightItem != null)
			{
				RightItem.OrderedIndex = value;
			}
		}
	}

	public UserDivisionData.DivisionFishData FishDataR { get { return m_RightItem.FishData; } }
	#endregion

	#region Main
	/// <summary>
	/// Both wrappers are built before any load starts, since the load callback hands models to
	/// LeftItem or RightItem and skips a null one. InitAnimation then reads their transforms, and
	/// m_delegateInitCallAfter runs last.
	/// </summary>
	public void Init(UserDivisionData.DivisionFishData fishDataL, UserDivisionData.DivisionFishData fishDataR, bool bForceHide = false, int indexL = 0, int indexR = 0)
	{
		UnityUtil.SetButtonScript(this);

		//Left
		m_LeftItem = new DivisionFishItem(this, m_tmLeftFish, fishDataL, FishItemSide.Left, bForceHide, indexL);

		//Right
		m_RightItem = new DivisionFishItem(this, m_tmRightFish, fishDataR, FishItemSide.Right, bForceHide, indexR);


		LeftItem.TryLoadFish();
		RightItem.TryLoadFish();

		InitAnimation();

		
		m_delegateInitCallAfter();
	}

	/// <summary>
	/// Only a caught fish gets a model. Otherwise the hook receives the slot's mission image, or
	/// null when that wrapper does not exist.
	/// </summary>
	public void LoadFishIcon(string strFishId, FishItemSide side, bool bGotFish, bool isPrevFish)
	{
		GameObject go = null;
		
		//갖고있는 물고기는 로드
		if (bGotFish == true)
		{
			FishLoader.LoadSilhouette(this, strFishId, (result) =>
			{
				//Loaded
				if (result.go == null)
				{
					if (D.L)
					{
						Debug.LogWarning("o is null! strFish : " + result.id);
					}
					// A missing model is replaced with a fixed fallback prefab from Resources so
					// the slot still gets an object.
					result.go = Resources.Load("FishSilhouette/Prefabs/Fi_0006_01") as GameObject;
				}
				go = Instantiate(result.go);

				#region Check Status
				string shader = string.Empty;

				if (bGotFish == false)
				{
					shader = "Custom/FishSilhouette";
				}
				else
				{
					shader = "Custom/Transparent";
				}

				MeshRenderer meshRenderer = go.GetComponentInChildren<MeshRenderer>();
				meshRenderer.material.shader = Shader.Find(shader);
				#endregion
				
				// The new instance starts on the Hide layer; LoadFishAfter decides whether it
				// becomes visible.
				UnityUtil.SetLayerRecursively(go.transform, UnityLayer.Hide);

				Transform tmObj = go.transform;

				if (side == FishItemSide.Left)
				{
					if (LeftItem != null)
						LeftItem.LoadFishAfter(tmObj, isPrevFish);
				}
				else if (side == FishItemSide.Right)
				{
					if (RightItem != null)
						RightItem.LoadFishAfter(tmObj, isPrevFish);
				}
				// Position and scale are set after LoadFishAfter has parented the model, when the
				// item exists, so they are local to the fish container; the scale set here is
				// replaced by either branch below.
				tmObj.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
				tmObj.localScale = new Vector3(2.0f, 2.0f, 1.0f);
				//새우, 참돔은 크기 조절
				if (result.id == "Fi_0018_01" || result.id == "Fi_0004_01")
				{
					tmObj.localScale = Vector3.one;
				}
				else
				{
					tmObj.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}

				// Only the current model is reported; previous models are never passed to the
				// hook.
				if (isPrevFish == false)
				{
					m_delegateLoadFishAfter(go);
				}
			}, false);
		}
		else
		{
			if (isPrevFish == false)
			{
				m_delegateLoadFishAfter( (side == FishItemSide.Left ? (LeftItem != null ? m_LeftItem.ImgMissionFish.gameObject : null) : (RightItem != null ? m_RightItem.ImgMissionFish.gameObject : null)) );
			}
		}
	}

	/// <summary>
	/// Sets both slots to Silhouette; before Init this throws because the wrappers are null.
	/// </summary>
	public void DisableAll()
	{
		SetBGType(BGType.Silhouette, FishItemSide.Left);
		SetBGType(BGType.Silhouette, FishItemSide.Right);
	}

	void SetBGType(BGType type, FishItemSide side)
	{
		switch (side)
		{
			case FishItemSide.Left:
				m_LeftItem.SetBGType(type);
				break;
			case FishItemSide.Right:
				m_RightItem.SetBGType(type);
				break;
		}

	}
	#endregion

	#region Event Handers
	/// <summary>
	/// Skips slots with an empty id or ForceHide; OnFish additionally requires a positive score.
	/// </summary>
	void OnFishLeft()
	{
		if (LeftItem == null)
		{
			return;
		}

		string strFish = LeftItem.FishData.m_strFishId;
		if(strFish.Length > 0 && !LeftItem.ForceHide)
		{
			OnFish(LeftItem);
		}
	}

	void OnFishRight()
	{
		if (RightItem == null)
		{
			return;
		}

		string strFish = RightItem.FishData.m_strFishId;
		if(strFish.Length > 0 && !RightItem.ForceHide)
		{
			OnFish(RightItem);
		}
	}

	void OnFish(DivisionFishItem fishItem)
	{
		if(!fishItem.IsExist)
		{
			return;
		}

		if (D.L)
		{
			Debug.Log("Fish Click");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		ShowFishbookInfo(fishItem.FishData, fishItem.IsExist);
	}
	#endregion

	/// <summary>
	/// Only one info popup exists at a time: m_popupInfo is cleared by the hide hook. A fish id
	/// unknown to GameData opens nothing.
	/// </summary>
	void ShowFishbookInfo(UserDivisionData.DivisionFishData divisionFishData, bool bGotFish)
	{
		if(m_popupInfo != null)
			return;

		FishData fishData = GameData.GetFish(divisionFishData.m_strFishId);

		if(fishData == null)
		{
			return;
		}

		m_popupInfo = PopupFishBookInfoCamera.Instantiate();
		m_popupInfo.m_delegateHide = (popup) =>
		{
			m_popupInfo = null;
		};

		m_popupInfo.m_delegateCommand = (popup, yes) =>
		{
			popup.Hide();
		};

		//잡은 것과 못 잡은 것을 구분한다. 
		string strFishName = Localization.Get(divisionFishData.m_strFishId);
		// From OnFish, bGotFish is always true, because OnFish returns early when IsExist is
		// false.
		if (bGotFish == true)		
		{
			m_popupInfo.m_textTitle.LocalizedText = strFishName;
		}
		else
		{
			m_popupInfo.m_textTitle.LocalizedText = "???";
		}

		Localization.ResizeMultilineLocalizedText(m_popupInfo.m_textTitle, strFishName);

		string strFi		= fishData.m_strModel;
		int iRare			= fishData.m_iRareRate;
		string strHabitat	= fishData.m_strHabitat;

		m_popupInfo.ShowDivisionfish(divisionFishData, divisionFishData.m_strFishId, strFi, strHabitat, bGotFish, 63/*desc height*/, iRare);
	}

	public void OnClose()
	{
		if(LeftItem != null)
		{
			LeftItem.OnClose();
		}

		if(RightItem != null)
		{
			RightItem.OnClose();
		}


		// Cancels pending model loads requested by this popup and stops every coroutine started on
		// it, including both wrappers' reveals and tweens.
		FishLoader.CancelLoadSilhouette(this);
		StopAllCoroutines();
	}

	/// <summary>
	/// Example: _animTime 1.5 gives animTime 0.5, and a full right-slot reveal waits three of
	/// those. Unity cannot start coroutines on an inactive object, so an inactive popup goes
	/// straight to the final state through Show.
	/// </summary>
	public void StartEffect(float _animTime, bool bSoundOn = true)
	{
		totalAnimTime = _animTime;
		animTime = _animTime / 3.0f;

		if(GameObjectUtil.IsActiveSelf(gameObject))	
		{
			PlayEffect(bSoundOn);
		}
		else
		{
			Show();
		}
	}

	public void Show()
	{
		if(LeftItem != null)
			LeftItem.Show();

		if(RightItem != null)
			RightItem.Show();

		m_delegateShowAndPlayEnd();
	}
	
	/// <summary>
	/// The left reveal's callback starts the right reveal, whose callback fires
	/// m_delegateShowAndPlayEnd, so the end hook waits for both slots in turn.
	/// </summary>
	void PlayEffect(bool bSoundOn = true)
	{
		if(LeftItem != null)
		{
			LeftItem.PlayEffect(() =>
			{
				RightItem.PlayEffect(() =>
				{
					m_delegateShowAndPlayEnd();
				}, true);
			}, bSoundOn);
		}
		else if(RightItem != null)
		{
			RightItem.PlayEffect(() =>
			{
				m_delegateShowAndPlayEnd();
			}, bSoundOn);
		}
	}

	public void ResetEffect()
	{
		// Coroutines stop first so no tween writes a scale after the wrappers restore their base
		// scales.
		StopAllCoroutines();

		if(LeftItem != null)
		{
			LeftItem.ResetEffect();
		}

		if(RightItem != null)
		{
			RightItem.ResetEffect();
		}

		ResetAnimation();
	}

	#region Animation
	void InitAnimation()
	{
		dicAnimElapsedTime = new Dictionary<int, float>();

		if(LeftItem != null && LeftItem.Tm != null)
		{
			dicAnimElapsedTime[LeftItem.Tm.GetInstanceID()] = 0.0f;
			dicAnimElapsedTime[LeftItem.TextPoint.GetInstanceID()] = 0.0f;
			dicAnimElapsedTime[LeftItem.Rank.GetInstanceID()] = 0.0f;
		}


		if(RightItem != null && RightItem.Tm != null)
		{
			dicAnimElapsedTime[RightItem.Tm.GetInstanceID()] = 0.0f;
			dicAnimElapsedTime[RightItem.TextPoint.GetInstanceID()] = 0.0f;
			dicAnimElapsedTime[RightItem.Rank.GetInstanceID()] = 0.0f;
		}
	}

	void ResetAnimation()
	{
		if(dicAnimElapsedTime == null)
		{
			return;
		}

		// The keys are copied first so the loop does not enumerate the dictionary it writes to.
		List<int> keyList = new List<int>(dicAnimElapsedTime.Keys);
		foreach(int item in keyList)
		{
			dicAnimElapsedTime[item] = 0.0f;
		}
	}

	float GetElapsedTime(GameObject obj)
	{
		float elapsedTime = 0.0f;

		if(obj != null && dicAnimElapsedTime != null)
		{
			dicAnimElapsedTime.TryGetValue(obj.GetInstanceID(), out elapsedTime);
		}

		return elapsedTime;
	}

	/// <summary>
	/// Sets the scale once per frame until the elapsed time reaches animationTime. The first frame
	/// (elapsed 0) uses baseScale, later frames use the spring interpolation between maxScale and
	/// 1, and the end restores baseScale. Adding Time.deltaTime ties the duration to real time
	/// rather than frame count.
	/// </summary>
	IEnumerator PlayTween(FishItemSide side, GameObject targetObj, float animationTime, float baseScale, float maxScale)
	{
		Transform t = targetObj.transform;
		
		float elapsedTime = GetElapsedTime(targetObj);
		float animTimeMax = animationTime;

		if (t != null)
		{
			while (elapsedTime < animTimeMax)
			{
				float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Spring, elapsedTime, animTimeMax, maxScale, 1);
				
				if (elapsedTime == 0)
				{
					scale = baseScale;
				}

				t.localScale = new Vector3(scale, scale, 1);
				
				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			t.localScale = new Vector3(baseScale, baseScale, 1);
		}
		yield return null;
	}


	IEnumerator PointAnimation(FishItemSide side, GameObject targetObj, int prevPoint, int maxPoint, float animationTime)
	{
		SpriteText text = targetObj.GetComponent<SpriteText>();
		
		float elapsedTime = GetElapsedTime(targetObj);
		float animTimeMax = animationTime;

		if (text != null)
		{
			while (elapsedTime < animTimeMax)
			{
				// The int cast drops any fraction the interpolation returns. After the loop,
				// maxPoint is written exactly, so the text always ends on the final score.
				int changePoint = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, elapsedTime, animTimeMax, prevPoint, maxPoint);
				text.Text = string.Format("{0} {1}", changePoint.ToString("N0"), Localization.Get("#Points"));

				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			text.Text = string.Format("{0} {1}", maxPoint.ToString("N0"), Localization.Get("#Points"));
		}
		
		yield return null;
	}
	#endregion

	public delegate void DelegateInitCallAfter();
	public enum BGType
	{
		None = 0,
		Silhouette,
		Show
	}

	// Delegate
	public delegate void DelegateLoadFishAfter(GameObject fishObj);
	public delegate void DelegateShowAndPlayEnd();
}
