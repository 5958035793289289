/*
 * Debug scene for quest data. The user picks a map and quest id, steps through quest numbers, and
 * either dumps a quest's condition text and data fields into an on-screen text area or passes the
 * number to the quest popup's test methods. m_bInit chooses between those two paths: it is set
 * once the quest popup has been shown and cleared by "Show Condition", and while set it also hides
 * the text area. Two batch checks fill the same area, one listing star-grade quests targeting
 * "all" or "none", the other listing main-quest texts whose lookup returns the key unchanged in
 * each of ten locales.
 */
using UnityEngine;

public class TestQuestScene : MonoBehaviour {

	public NPC_Dialog		m_npcDialog;
	public GameObject[]		m_arrObj;

	/// <summary>
	/// Text drawn in the on-screen area while m_bInit is false; it is rebuilt by SetQuestInfo and
	/// by both check methods.
	/// </summary>
	private string m_strDisplay = string.Empty;

	private string		m_strMapId = "M_0001_01";
	private string		m_strQuestId = "Q01001";
	private string 		m_strQuestNo = "0";

	/// <summary>
	/// Numeric quest index shared by Prev, Next, Set and Show Condition; it starts at 0 and Prev
	/// can take it below zero.
	/// </summary>
	int m_nQuest;

	bool 		m_bInit = false;


	// Use this for initialization
	void Awake () 
	{
	}

	void OnDestroy()
	{
	}

	// Use this for initialization
	void Start () 
	{
		PluginManager pm = PluginManager.Instance;
		if( D.L) Debug.Log ("pm.hideFlags");

		// Each listed object that is still assigned is destroyed immediately.
		for(int i=0;i< m_arrObj.Length;++i )
		{
			if( m_arrObj[i] != null )
				DestroyImmediate( m_arrObj[i] );
		}
	}

	void Update()
	{
	}

	public void ShowDefault( )
	{
		PopupQuestV2Camera.instance.SetPopupMode( QUEST_MODE.Default );
		PopupQuestV2Camera.instance.Show();
	}

	public void ShowCurrentMainQuest( )
	{
		PopupQuestV2Camera.instance.SetPopupMode( QUEST_MODE.CurrMainQuest );
		PopupQuestV2Camera.instance.Show();
	}

	void SetQuestInfo( )
	{
		// The same quest id is looked up both in the quest info and in the game data table.
		QuestDataAndParam qdap = QuestInfo.instance.GetByQuestID( m_strQuestId );
		QuestData qd = GameData.GetQuest( m_strQuestId );

		// A warning is logged for each missing lookup; the reads below are skipped if either is missing.
		if( qdap == null )
			if( D.L) Debug.LogWarning ("qp null. strQuestId : " + m_strQuestId);

		if( qd == null )
			if( D.L) Debug.LogWarning ("data null. strQuestId : " + m_strQuestId);

		if( qdap == null || qd == null )
			return;

		if( D.L) Debug.Log ("=============================================");
		if( D.L) Debug.Log ("ConditionTitle : " + qdap.GetConditionText()[0]);
		if( D.L) Debug.Log ("Condition : " + qdap.GetConditionText()[1]);
		if( D.L) Debug.Log ("---------------------------------------------");
		if( D.L) Debug.Log ("m_strCategory : " + qd.questCategory);
		if( D.L) Debug.Log ("m_strPerformCondition : " + qd.m_strPerformCondition);
		if( D.L) Debug.Log ("m_strPerformParam : " + qd.m_strPerformParam);
		if( D.L) Debug.Log ("m_strPerformTarget : " + qd.m_strPerformTarget);
		if( D.L) Debug.Log ("m_strConditionParam : " + qd.m_strConditionParam);
		if( D.L) Debug.Log ("---------------------------------------------");
		m_strDisplay = "=============================================\n";
		// Index 0 of the condition text is shown as the title and index 1 as the condition.
		m_strDisplay += "ConditionTitle : " + qdap.GetConditionText()[0] + "\n";
		m_strDisplay += "Condition : " + qdap.GetConditionText()[1] + "\n";
		m_strDisplay += "---------------------------------------------\n";
		m_strDisplay += "m_strCategory : " + qd.questCategory + "\n";
		m_strDisplay += "m_strPerformCondition : " + qd.m_strPerformCondition + "\n";
		m_strDisplay += "m_strPerformParam : " + qd.m_strPerformParam + "\n";
		m_strDisplay += "m_strPerformTarget : " + qd.m_strPerformTarget + "\n";
		m_strDisplay += "m_strConditionParam : " + qd.m_strConditionParam + "\n";
		m_strDisplay += "---------------------------------------------";
	}

	void OnGUI()
	{
		int button_width = 100;
		int button_height = 80;
		int padding = 20;
		
		// The first column starts a quarter of the screen width in, and GoGame is drawn one button
		// width to the left of that point.
		int buttonXStart = Screen.width / 4;
		int buttonY = 0;
		
		// 게임 씬으로 이동합니다.
		if( GUI.Button( new Rect( buttonXStart - button_width , buttonY, button_width, button_height), "GoGame" ) )
		{
			UnityScene.GoGame();
		}
		
		if (GUI.Button( new Rect( buttonXStart , buttonY, button_width, button_height), "Test\nShow"))
		{
			m_bInit = true;
			this.ShowDefault();
		}
		
		// Each column moves right by the current button width plus 20 pixels of padding; the width
		// drops from 100 to 80 just below.
		buttonXStart += button_width + padding;


		button_width = 80;
		GUI.Label( new Rect( buttonXStart , 0, button_width , 20) , "MapID : " );
		m_strMapId = GUI.TextArea( new Rect( buttonXStart , 20, button_width, 20) , m_strMapId );
		GUI.Label( new Rect( buttonXStart , 40, button_width , 20) , "QuestID : " );
		m_strQuestId = GUI.TextArea( new Rect( buttonXStart , 60, button_width, 20) , m_strQuestId );
		
		buttonXStart += button_width + padding;

		GUI.Label( new Rect( buttonXStart , 0, button_width , 20) , "QuestNo : " );
		m_strQuestNo= GUI.TextArea( new Rect( buttonXStart , 20, button_width, 20) , m_strQuestNo );
		if( GUI.Button( new Rect( buttonXStart , 40, (button_width*0.5f), 40), "Prev" ) )
			{
				m_nQuest -= 1;
				m_strQuestNo = string.Empty + m_nQuest;
				// The id is "Q01" plus the number padded to three digits: 7 becomes "Q01007" and
				// 123 becomes "Q01123".
				m_strQuestId = string.Format( "Q01{0:000}" , m_nQuest );

				// Before the popup has been shown, the quest's details go to the text area; after
				// that, the popup shows the description for the map and number instead.
				if( !m_bInit )
				{
					SetQuestInfo();
				}
				else
				{
					PopupQuestV2Camera.instance.TestShowDesc( m_strMapId , m_nQuest );
				}
			}
		
		if( GUI.Button( new Rect( buttonXStart+(button_width*0.5f) , 40 , (button_width*0.5f), 40 ), "Next" ) )
		{
			m_nQuest += 1;
			m_strQuestNo = string.Empty + m_nQuest;
			m_strQuestId = string.Format( "Q01{0:000}" , m_nQuest );
			
			if( !m_bInit )
			{
				SetQuestInfo();
			}
			else
			{
				PopupQuestV2Camera.instance.TestShowDesc( m_strMapId , m_nQuest );
			}
		}
		buttonXStart += button_width + padding;
		
		if ( GUI.Button( new Rect( buttonXStart , 0, button_width, button_height), "Set" ) )
		{
			//n = parsed quest val
			int.TryParse(m_strQuestNo, out m_nQuest);
			// m_nQuest holds the parsed number, or 0 if the text was not a number; unlike Show
			// Condition, the quest id string is left as it was.
			PopupQuestV2Camera.instance.TestShowDesc( m_strMapId , m_nQuest );
		}


		buttonXStart = Screen.width / 4;
		
		if (GUI.Button( new Rect( buttonXStart , button_height, button_width, 50), "Show\nCurrMainQ"))
		{
			if( D.L) Debug.LogWarning ("strMapId : " + m_strMapId);
			PopupQuestV2Camera.instance.TestShowMainQuest( m_strMapId , 0 , m_npcDialog );
		}
		buttonXStart += button_width + padding;
		
		if ( GUI.Button( new Rect( buttonXStart , button_height, button_width, 50), "Stamp" + "\n" + "Text" ) )
		{
			QuestInfo.instance.GetDoingQuestList();
			PopupQuestV2Camera.instance.StampTest();
		}
		buttonXStart += button_width + padding;
		
		if (GUI.Button( new Rect( buttonXStart , button_height, button_width, 50), "Get" + "\n" + "QuestInfo"))
		{
			QuestData qd = GameData.GetQuest( m_strQuestId );

			if( D.L && qd != null )
			{
				Debug.Log ("=============================================");
				Debug.Log ("m_strDesc : " + qd.m_strDesc);
				Debug.Log ("m_strPreformCondition : " + qd.m_strPerformCondition);
				Debug.Log ("m_strPreformTarget : " + qd.m_strPerformTarget);
				Debug.Log ("m_strPreformParam : " + qd.m_strPerformParam);

				int a = 0;
				// The perform param becomes 0 if it is not a number; the goal is that amount added
				// to current gold, so param "500" with 1200 gold logs a goal of 1700.
				int.TryParse( qd.m_strPerformParam , out a );
				Debug.Log ("m_strPreformParam to int : " + a );	
				Debug.Log ("Curr gold : " + UserInfo.nowLoginer.gold );	
				Debug.Log ("Goal gold : " + ( a + UserInfo.nowLoginer.gold ) );
				Debug.Log ("---------------------------------------------");
			}
		}
		
		buttonXStart += button_width + padding;
		
		if ( GUI.Button( new Rect( buttonXStart , button_height, button_width, 50), "Show"+ "\n" + "Condition" ) )
		{
			m_bInit = false;

			// The typed number rebuilds the quest id, and since m_bInit is now false the condition
			// text appears in the area.
			int.TryParse(m_strQuestNo, out m_nQuest);
			m_strQuestId = string.Format( "Q01{0:000}" , m_nQuest );
			
			if( D.L) Debug.LogWarning(m_strQuestId);
			SetQuestInfo();

		}

		buttonXStart = Screen.width / 4;

		if( GUI.Button( new Rect( buttonXStart , 130 , button_width, 50), "Show" + "\n" + "DescCam" ) )
		{
			QuestDataAndParam qdap = QuestInfo.instance.GetByQuestID( m_strQuestId );
			PopupQuestDescCamera inst = PopupQuestDescCamera.Instantiate();
			inst.ShowMainQuest( qdap );
		}

		buttonXStart += button_width + padding;

		if( GUI.Button( new Rect( buttonXStart , 130 , button_width, 50), "Hide" + "\n" + "DescCam" ) )
		{
			PopupQuestDescCamera qdc = PopupQuestDescCamera.Instantiate();
			qdc.Hide();
		}

		buttonXStart += button_width + padding;


		if( GUI.Button( new Rect( buttonXStart , 130 , button_width, 50), "Check" + "\n" + "Condition" ) )
		{
			CheckQuestTargetError();
		}

		buttonXStart += button_width + padding;
		
		if( GUI.Button( new Rect( buttonXStart , 130 , button_width, 50), "Check" + "\n" + "Text" ) )
		{
			CheckLocalizationText();
		}

		if( !m_bInit )
		GUI.TextArea( new Rect( Screen.width / 3 , Screen.height / 3 , 400 , 400 ) , m_strDisplay );
	}

	bool CheckTargetAll( string strTarget )
	{
		// The comparison ignores case, so "ALL", "All" and "none" all match, and both words give
		// true.
		if( string.Compare( strTarget , "all" , true ) == 0 )
		{
			return true;
		}
		else if( string.Compare( strTarget , "none" , true ) == 0 )
		{
			return true;
		}
		return false;
	}


	void CheckQuestTargetError()
	{
		// The display is cleared first, so it lists only quest ids found in this run.
		m_strDisplay = string.Empty;

		string strCategory = null;
		string strPerformTarget = null;

		int nCount = 0;
		
		foreach(QuestData qd in GameData.GetQuestList())
		{
			strCategory = qd.questCategory;
			strPerformTarget = qd.m_strPerformTarget;

			// A quest is listed only when its category is one of the two star-grade categories and
			// its target is all or none.
			if( CheckCategory( strCategory ) )
			{
				if( CheckTargetAll( strPerformTarget ) )
				{
					m_strDisplay += string.Format( "{0}\n" , qd.questID );
				}
			}
		}


	}

	bool CheckCategory( string strCategory )
	{
		switch( strCategory )
		{
		case "stargradeover":
		case "stargradeunder":
			return true;
		}
		
		return false;
	}

	void CheckLocalizationText()
	{
		string strText = string.Empty;
		m_strDisplay = string.Empty;

		// Runs for locale options 0 through 9, appending one section per language; the locale is
		// left at the last one set.
		for( int i=0;i<10;++i)
		{
			m_strDisplay += CheckMainQuestTextError( i );
		}


	}

	string CheckMainQuestTextError( int nOption )
	{
		string strText = string.Empty;
		QuestDataAndParam qdap = null;
		// Switching the active locale makes the lookups below return that language's text.
		Localization.SetLocale( (LANGUAGE_OPTION)nOption );

		System.Collections.Generic.List< string> errors = new System.Collections.Generic.List<string>();

		foreach( QuestData qd in GameData.GetQuestList())
		{
			qdap = QuestInfo.instance.GetByQuestID( qd.questID );

			if( qdap == null )
				continue;

			// Only main quests are checked; quests without a QuestDataAndParam entry are skipped.
			if( qdap.mqData.questLevel != Quest.eQuestType.MainQuest )
				continue;

			strText = Localization.Get( qd.m_strTitle );
			// A lookup that returns its own key unchanged counts as untranslated and the key is
			// recorded; title, description and requirement text are each checked this way.
			if( strText.CompareTo( qd.m_strTitle ) == 0 )
			{			
				errors.Add( strText );
			}
			
			strText = Localization.Get( qd.m_strDesc );
			if( strText.CompareTo( qd.m_strDesc ) == 0 )
			{	
				errors.Add( strText );
			}

			strText = Localization.Get( qd.m_strDesc_Req );
			if( strText.CompareTo( qd.m_strDesc_Req ) == 0 )
			{			
				errors.Add( strText );
			}

		}

		// The header names the current locale and the errors follow one per line; with no errors
		// only the header is returned.
		strText = "\n\n=======[Current Language : " + Localization.locale.ToString() + "]=======\n";

		foreach( string str in errors )
		{
			strText += string.Format( "{0}\n" , str );
		}

		return strText;
	}

}
