/*
 * Decides whether the firework event effect should exist in a match and forwards play requests to
 * it. The check looks for one booster ID in any of six equipped booster slots. InitParticle must
 * run before PlayParticle, because only InitParticle creates the effect, and it does so only when
 * the booster is equipped in default or contest mode.
 */
using UnityEngine;
/// <summary>
/// First birth day event manager.
/// </summary>
public class FirstBirthDayEventManager
{
	private static FirstBirthDayEventManager s_instance;
	/// <summary>
	/// Stays null until InitParticle finds the event booster equipped, so PlayParticle does nothing
	/// before then.
	/// </summary>
	public FirstBirthDayEvent m_particle = null;
	
	public static FirstBirthDayEventManager Instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = new FirstBirthDayEventManager();
			}
			return s_instance;
		}
	}
	/// <summary>
	/// Checks the event booster.
	/// </summary>
	/// <returns><c>true</c>, if event booster was checked, <c>false</c> otherwise.</returns>
	public bool CheckEventBooster()
	{
		string strFirstSlot = UserInfo.Instance.GetEquipBoosterID(BoosterSlotTag.Slot1);
		string strSecondSlot = UserInfo.Instance.GetEquipBoosterID(BoosterSlotTag.Slot2);
		string strThridSlot = UserInfo.Instance.GetEquipBoosterID(BoosterSlotTag.Slot3);
		string strFourSlot = UserInfo.Instance.GetEquipBoosterID(BoosterSlotTag.Slot4);
		string strFiveSlot = UserInfo.Instance.GetEquipBoosterID(BoosterSlotTag.Slot5);
		string strSixSlot = UserInfo.Instance.GetEquipBoosterID(BoosterSlotTag.Slot6);
		
		string strBoosterId = "bs_2001_01";
	   
		// The comparison ignores case. An empty slot returning null compares as unequal rather
		// than throwing.
		if(string.Compare(strFirstSlot, strBoosterId, true) == 0 || string.Compare(strSecondSlot, strBoosterId, true) == 0	|| string.Compare(strThridSlot, strBoosterId, true) == 0	|| 
			string.Compare(strFourSlot, strBoosterId, true) == 0  || string.Compare(strFiveSlot, strBoosterId, true) == 0  || string.Compare(strSixSlot, strBoosterId, true) == 0)
		{
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Inits the particle.
	/// </summary>
	public void InitParticle()
	{
		
		// In any other game mode an effect that already exists is left in whatever state it was
		// in.
		if(!InGameInfo.IsDefaultMode && !InGameInfo.IsContestMode)
		{
			return;
		}
		
		if(CheckEventBooster() == false)
		{
			// Without the booster, an existing effect is hidden but no new one is created.
			if(m_particle != null)
				m_particle.Init();
			return;
		}
		
		if(m_particle == null)
		{
			m_particle = FirstBirthDayEvent.Instance;
		}
		m_particle.Init();
	}
	/// <summary>
	/// Plaies the particle.
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	public void PlayParticle(Vector3 pos)
	{
		if(m_particle != null)
			m_particle.PlayParticle(pos);
	}
}
