/*
 * Wires the four guild battle bottom buttons to the ranking, history, reward and rule views on
 * GuildInfo.Battle. It also shows a "new" mark on the reward button that follows
 * GuildBattleInfo.NewRewardExists. The handler subscribes in Awake and unsubscribes in OnDestroy,
 * and Start calls it once so the mark matches the state at startup.
 */
using UnityEngine;

public class GuildBattleBottomUI : MonoBehaviour {
	public UIButton m_btnRanking;
	public UIButton m_btnHistory;
	public UIButton m_btnReward;
	public UIButton m_btnRule;
	private GameObject m_goRewardNewMark;
	
	void Awake() {
		GuildBattleInfo.NewRewardEvent += new System.EventHandler(this.NewRewardEventHandler);
	}
	
	void OnDestroy() {
		// Removing a fresh delegate instance works because delegate equality compares the target
		// and method.
		GuildBattleInfo.NewRewardEvent -= new System.EventHandler(this.NewRewardEventHandler);
	}

	void NewRewardEventHandler(object sender, System.EventArgs e) {
		if (GuildBattleInfo.NewRewardExists)  {
			// m_goRewardNewMark 가 아직 생성 되지 않은 경우
			if (m_goRewardNewMark == null) {
				// The mark is created on the first new reward and afterwards only toggled.
				m_goRewardNewMark = UnityUtil.LoadNewMark(m_btnReward.transform, new Vector3(9.0f, 6.0f, -1.0f));
			} else {
				m_goRewardNewMark.SetActive(true);
			}
		} else {
			// This branch is reached even when the mark was never created, so m_goRewardNewMark
			// can be null here.
			GameObjectUtil.SmartActive(m_goRewardNewMark, false);
		}
	}
	
	// Use this for initialization
	void Start () {
		SetButton( m_btnRanking, "OnRanking", "#GuildBattle_Ranking" );
		// Buttons call their handler by name, so "OnHistroy" must match the method name exactly as
		// it is spelled.
		SetButton( m_btnHistory, "OnHistroy", "#GuildBattle_History" );
		SetButton( m_btnReward, "OnReward", "#GuildBattle_Reward" );
		SetButton( m_btnRule, "OnRule", "#GuildBattle_Rule" );

		// The handler reads neither argument, so passing null for both is fine.
		this.NewRewardEventHandler(null, null);
	}
	
	void SetButton( UIButton btn, string method, string name ) {
		btn.Transitions = UnityUtil.DefaultButtonAnimation ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
		btn.LocalizedText = name;
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	void OnRanking () {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		if( D.L ) { Debug.Log( "OnRanking" ); }
		
		GuildInfo.Battle.ShowRank();				
	}
	
	void OnHistroy () {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		if( D.L ) { Debug.Log( "OnHistroy" ); }
		
		GuildInfo.Battle.ShowHistory();
	}
	
	void OnReward () {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		if( D.L ) { Debug.Log( "OnReward" ); }
		
		GuildInfo.Battle.ShowReward(true);
	}
	
	void OnRule () {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		GuildInfo.Battle.ShowRule(true);
	}
}
