/*
 * Shows the guild battle record screen: total points for both guilds, the ranking, a countdown to
 * the end of the current battle state and a 3D model of the target fish. Init fills the score
 * panel and creates the timer. UpdatePanelInfo takes a map record, refreshes the points and
 * ranking, then loads the fish asynchronously and reports success through a callback. The stage
 * lights follow the fish: they come on only after a successful load and go off when the panel is
 * disabled or destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuildBattleRecordPanel : MonoBehaviour
{
	private void OnDisable()
	{
		this.SetLightActive(false);
	}

	private void OnDestroy()
	{
		this.SetLightActive(false);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Must run before the timer or score panel are used. The timer parent is switched on here
	/// because InitTimer attaches the timer under it.
	/// </summary>
	public void Init()
	{
		this.m_scorePanel.Init(GuildBattleInfo.MyGuild, GuildBattleInfo.RivalGuild);
		this.m_tmTimerParent.gameObject.SetActive(true);
		this.InitTimer();
	}

	/// <summary>
	/// Creates the timer only once. If the resource load or the instantiate fails, it returns with
	/// m_timerUI still null, so a later call retries.
	/// </summary>
	private void InitTimer()
	{
		if (this.m_timerUI != null)
		{
			return;
		}
		UnityEngine.Object original = Resources.Load("UI/Common/TimerUI");
		if (UnityUtil.IsNull("Resources.Load fail.", new object[]
		{
			original
		}))
		{
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
		if (UnityUtil.IsNull("Instantiate fail.", new object[]
		{
			gameObject
		}))
		{
			return;
		}
		gameObject.transform.parent = this.m_tmTimerParent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		this.m_timerUI = gameObject.GetComponent<TimerUI>();
		this.m_timerUI.SetMode(TimerUI.Mode.Timer, TimerUI.ShowType.Hour);
		// Counts down from the remaining time of the state the UI is currently showing.
		this.m_timerUI.SetTime(GuildInfo.Battle.GetStateRemainTime(GuildInfo.Battle.m_iStateForUI), true);
		// When time runs out, the timer is hidden and moved to the Hide layer. The text shows the
		// key "#GuildBattleState2_TimeOver", the battle is forced into state 3, and the delegate
		// is cleared so this runs only once.
		this.m_timerUI.SetDelegateTimeOver(delegate
		{
			this.m_timerUI.gameObject.SetActive(false);
			UnityUtil.SetLayerRecursively(this.m_timerUI.transform, UnityLayer.Hide);
			this.m_textTimeOver.LocalizedText = string.Format("#GuildBattleState{0}_TimeOver", 2);
			GuildInfo.Battle.ForceChangeState(3);
			this.m_timerUI.SetDelegateTimeOver(null);
		});
	}

	public void PlayAnimation()
	{
		base.StartCoroutine(this.PlayAnimationAfter());
	}

	/// <summary>
	/// Waits 0.2 seconds before starting the score animation.
	/// </summary>
	private IEnumerator PlayAnimationAfter()
	{
		yield return new WaitForSeconds(0.2f);
		this.m_scorePanel.PlayAnimation();
		yield break;
	}

	public void StopAnimation()
	{
		this.m_scorePanel.StopAnimation();
	}

	/// <summary>
	/// delLoadFishAfter is called exactly once on every path. It gets false for null data, an
	/// unknown fish ID or a failed model load, and true only when the fish is shown. The lights are
	/// set to match the same result.
	/// </summary>
	public void UpdatePanelInfo(GuildBattleData.MapRecord data, Action<bool> delLoadFishAfter)
	{
		this.m_data = data;
		if (this.m_data != null)
		{
			this.UpdateTotalPointUI();
			this.UpdateRanking();
			this.LoadFishInfo(this.m_data.m_strFishID, delegate(bool bSuccess)
			{
				this.SetLightActive(bSuccess);
				delLoadFishAfter(bSuccess);
			});
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("data null");
			}
			delLoadFishAfter(false);
		}
	}

	/// <summary>
	/// Reports Unknown whenever there is no record or the battle is not in play, whatever result
	/// the record holds.
	/// </summary>
	public GuildBattleData.GBResult GetResult()
	{
		if (this.m_data == null || !GuildInfo.Battle.IsPlay())
		{
			return GuildBattleData.GBResult.Unknown;
		}
		return this.m_data.m_eResult;
	}

	private void UpdateTotalPointUI()
	{
		foreach (SpriteText spriteText in this.m_arrTextTotalOurPoint)
		{
			spriteText.TextSP = GuildBattleInfo.MyGuild.m_iTotalMapPoint.ToString();
		}
		foreach (SpriteText spriteText2 in this.m_arrTextTotalRivalPoint)
		{
			spriteText2.TextSP = GuildBattleInfo.RivalGuild.m_iTotalMapPoint.ToString();
		}
	}

	public void UpdateRanking()
	{
		this.m_scorePanel.UpdateDataUI(this.m_data);
	}

	private void SetLightActive(bool bActive)
	{
		this.m_objLights.SetActive(bActive);
	}

	private void SetFishName(string strFishId)
	{
		string localizedText = Localization.Get(strFishId, new object[0]);
		foreach (SpriteText spriteText in this.m_arrTextName)
		{
			spriteText.LocalizedText = localizedText;
		}
	}

	/// <summary>
	/// The grade and name are set before loading starts, so they appear even if the model later
	/// fails.
	/// </summary>
	private void LoadFishInfo(string strFishId, Action<bool> delLoadFishAfter)
	{
		FishData fish = GameData.GetFish(strFishId);
		if (fish == null)
		{
			delLoadFishAfter(false);
			return;
		}
		this.m_commonGrade.SetGrade(strFishId, fish.m_iRareRate);
		this.SetFishName(strFishId);
		PluginManager.Instance.ShowLoading();
		UIManager.SafeLockInput();
		// Loading indicator and input lock are released first thing in the callback, so they are
		// undone on failure as well. The previous fish is destroyed only once a new model is
		// ready, then replaced by a fresh copy named after the fish ID.
		FishLoader.LoadFish(fish, delegate(FishLoaderResult result)
		{
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();
			GameObject gameObject = result.go;
			if (gameObject == null)
			{
				delLoadFishAfter(false);
				return;
			}
			if (this.m_objFish != null)
			{
				UnityEngine.Object.Destroy(this.m_objFish);
			}
			gameObject = UnityEngine.Object.Instantiate<GameObject>(gameObject);
			this.m_objFish = gameObject;
			this.m_objFish.name = strFishId;
			this.SetLightActive(true);
			this.SetFishTransform(this.m_objFish, fish);
			this.m_objMainLight = GameObject.Find("MainLight");
			delLoadFishAfter(true);
		});
	}

	/// <summary>
	/// The parent is reset before the fish is attached and then placed at (0, 12, -20). The fish
	/// goes on a layer that is shown but takes no input. Its first animation loops at 0.7 speed.
	/// </summary>
	private void SetFishTransform(GameObject obj, FishData data)
	{
		this.m_tmFishParent.localScale = Vector3.one;
		this.m_tmFishParent.localRotation = Quaternion.identity;
		this.m_tmFishParent.localPosition = Vector3.zero;
		UnityUtil.SetLayerRecursively(obj, UnityLayer.Show_NoInput);
		GameObject gameObject = obj.transform.GetChild(0).gameObject;
		Transform transform = obj.transform;
		transform.parent = this.m_tmFishParent;
		this.m_tmFishParent.localScale = Vector3.one;
		TransformUtil.LocalPositionX(this.m_tmFishParent, 0f);
		TransformUtil.LocalPositionY(this.m_tmFishParent, 12f);
		TransformUtil.LocalPositionZ(this.m_tmFishParent, -20f);
		Animation animation;
		Renderer renderer;
		UnityUtil.SetFishUITransform(data, obj, out animation, out renderer);
		if (animation != null)
		{
			animation.Play(FishAni.strAni[0]);
			animation[FishAni.strAni[0]].wrapMode = WrapMode.Loop;
			animation[FishAni.strAni[0]].speed = 0.7f;
		}
		// A fish the player has already caught is drawn with the normal diffuse shader. Any other
		// fish gets the Custom/Black shader instead.
		bool bDiffuseShader = UserInfo.IsGotFish(data.m_strID);
		this.SetFishShader(renderer, bDiffuseShader);
	}

	private void SetFishShader(Renderer renderer, bool bDiffuseShader)
	{
		if (renderer == null)
		{
			return;
		}
		if (bDiffuseShader)
		{
			renderer.material.shader = Shader.Find("Mobile/Diffuse");
		}
		else
		{
			renderer.material.shader = Shader.Find("Custom/Black");
		}
	}

	public Transform m_tmTimerParent;

	public Transform m_tmFishParent;

	public GameObject m_objLights;

	public SpriteText[] m_arrTextTotalOurPoint;

	public SpriteText[] m_arrTextTotalRivalPoint;

	public SpriteText[] m_arrTextName;

	public SpriteText m_textTimeOver;

	public CommonGradeManager m_commonGrade;

	public GuildBattleScorePanel m_scorePanel;

	private GameObject m_objMainLight;

	private GameObject m_objFish;

	private TimerUI m_timerUI;

	private GuildBattleData.MapRecord m_data;
}
