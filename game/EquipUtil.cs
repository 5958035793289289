/*
 * Recalculates the equipped-gear fight stats from the current ability values and the player's
 * level, and writes every result into static EquipInfo fields. A missing rod or line is logged and
 * replaced by a fixed default item. Power is summed from the ability parts, scaled by line tension
 * and floored at a minimum. It is then mapped linearly onto gear and inverse gear ratios, each
 * clamped to its range.
 */
using UnityEngine ;

public class EquipUtil
{
    public static void SetEquipInfo()
    {
        ItemRodData ItemRod = EquipInfo.currentRod;
        ItemLineData ItemLine = EquipInfo.currentLine;

        if( ItemRod == null )
        {
            DebugUtil.LogWarning( "itemRod is null" );
            ItemRod = GameData.GetItemRod( "Ro_0001_01" );
        }

        if( ItemLine == null )
        {
            DebugUtil.LogWarning( "itemLine is null" );
            ItemLine = GameData.GetItemLine( "Li_0001_01" );
        }

        // The over-tension timer restarts at zero, so a recalculation also clears any line-break
        // countdown in progress.
        EquipInfo.m_fOverTensionTime = 0.0f;

        float fLevelBonus = GameData.GetLevelBonusDamage( UserInfo.Data.m_iLevel );

        float fPower = EquipInfo.currentAbility.BaseRodDamage +
                        EquipInfo.currentAbility.BaseReelDamage +
                        EquipInfo.currentAbility.RodOptionDamageAdd_Value +
                        EquipInfo.currentAbility.ReelOptionDamageAdd_Value +
                        EquipInfo.currentAbility.BoosterFixedDamageAdd + fLevelBonus;

        // The tension quantity is stored first, and the gauge starts at half of it. For example, a
        // quantity of 80 opens the fight with a gauge of 40.
        EquipInfo.m_fCurrTensionGage =
        ( EquipInfo.m_fTensionQuantity = fPower * EquipInfo.currentAbility.BaseLineTension * EquipData.fTensionConst ) * 0.5f;

        EquipInfo.m_fPower = fPower * EquipInfo.currentAbility.BaseLineTension;

        // Only the lower bound is enforced here, so power above fSecPowerMax passes through. That
        // makes m_fToFishPower exceed 10.
        if( EquipInfo.m_fPower < EquipData.fSecPowerMin ) EquipInfo.m_fPower = EquipData.fSecPowerMin;

        EquipInfo.m_fToFishPower = EquipInfo.m_fPower / EquipData.fSecPowerMax * 10.0f;

        // The fraction is the position of power between fSecPowerMin and fSecPowerMax. For
        // example, with 100 and 300, power 200 gives 0.5 and a ratio halfway between the min and
        // max. Power above the max is clamped on the next line.
        EquipInfo.m_fGearRatio =
            EquipData.fGearRatioMin +
            ( ( EquipData.fGearRatioMax - EquipData.fGearRatioMin ) * ( ( EquipInfo.m_fPower - EquipData.fSecPowerMin ) / ( EquipData.fSecPowerMax - EquipData.fSecPowerMin ) ) );
        EquipInfo.m_fGearRatio = Mathf.Clamp( EquipInfo.m_fGearRatio, EquipData.fGearRatioMin, EquipData.fGearRatioMax );

        EquipInfo.m_fInvGearRatio =
            EquipData.fInvGearRatioMin +
            ( ( EquipData.fInvGearRatioMax - EquipData.fInvGearRatioMin ) * ( ( EquipInfo.m_fPower - EquipData.fSecPowerMin ) / ( EquipData.fSecPowerMax - EquipData.fSecPowerMin ) ) );
        EquipInfo.m_fInvGearRatio = Mathf.Clamp( EquipInfo.m_fInvGearRatio, EquipData.fInvGearRatioMin, EquipData.fInvGearRatioMax );

        EquipInfo.m_fGearRatioPower = EquipInfo.m_fPower * EquipInfo.m_fGearRatio;

        // The driving distance comes from the rod, falling back to the default rod when none is
        // equipped.
        EquipInfo.m_fDrivingDist = ItemRod.m_fLength;

        EquipInfo.m_fTotalLineLength = EquipInfo.currentAbility.BaseLineLength + GameData.GetLevelBonusLength( UserInfo.Data.m_iLevel );
    }
}
