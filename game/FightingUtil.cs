/*
 * Runs the per-frame math of a fishing fight: the line tension gauge, damage to the hooked fish's
 * HP, hit and critical rolls, and the fish's virtual distance. Every method reads and writes
 * shared static state in EquipInfo, TargetFishInfo, FightingInfo and FightingAbilityProcData
 * rather than returning values, and tutorial steps in UserInfo replace the normal formulas through
 * the UpdateTut helpers. SetEquipVsTargetFish must run first, because it sets the reeling
 * distances and the starting half-full gauge that the per-frame updates read. CheckAttackHit sets
 * the hit flag that UpdateHealth checks, and UpdateHealth builds up fAccumDamage and
 * fReelInputTime, which CheckCritical later uses and zeroes.
 */
using UnityEngine;

public class FightingUtil {
    /// <summary>
    /// Fetches the InGameProc singleton on every access. The miss message, critical display,
    /// distortion effect and tutorial dialogs are all reached through it.
    /// </summary>
    private static InGameProc m_InGameProc
    {
        get
        {
            return Singleton<InGameProc>.Instance;
        }
    }

    /// <summary>
    /// Used only to drive the power-zone animation when the skill scene is active instead of the
    /// normal game scene.
    /// </summary>
    private static InGameSkillProc m_InGameSkillProc
    {
        get
        {
            return Singleton<InGameSkillProc>.Instance;
        }
    }

    /// <summary>
    /// Prepares the equipment against the current fish. m_fReelingDist is later scaled by turns of
    /// the reel (fRotAng / 360) to pull the fish in, and m_fInvReelingDist is scaled by seconds to
    /// let it drift out.
    /// </summary>
    public static void SetEquipVsTargetFish() {
        EquipInfo.m_fReelingDist = TargetFishInfo.m_fInvRunAwayDist * EquipInfo.m_fGearRatio;

        float fFleeDistConst = TargetFishInfo.m_fFleeDistConst;

        // God and Named modes take the flee constant from the last fish result, and Teamwork mode
        // from the last teamwork result. Every other mode keeps the target fish's own constant.
        if (InGameInfo.IsGodMode || InGameInfo.IsNamedMode) {
            fFleeDistConst = UserInfo.LastFishRes.m_fFishFleeDist;
        }
        else if (InGameInfo.IsTeamworkMode) {
            fFleeDistConst = UserInfo.LastTeamworkFishRes.m_fFishFleeDist;
        }

        EquipInfo.m_fInvReelingDist = TargetFishInfo.m_fRunAwayDist * EquipInfo.m_fInvGearRatio * fFleeDistConst;

        // The gauge starts half full. For example, a capacity of 100 starts at 50.
        EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * 0.5f;
    }

    /// <summary>
    /// Called each frame; a positive fRotAng means the reel turned this frame. While m_bLoseTension
    /// is set, neither reeling nor releasing applies, and the gauge is recomputed by
    /// MathUtil.SimpleFeedbackFloat from its current value and m_fLoseTensionVal. Afterwards the
    /// ratio is compared with InGameData.fPowerZoneRatio, and the code handles three bands: over
    /// capacity, inside the power zone, and below it.
    /// </summary>
    public static void UpdateTension(float fRotAng)
    {
        if (EquipInfo.m_bLoseTension == true) {
            EquipInfo.m_fCurrTensionGage = MathUtil.SimpleFeedbackFloat(EquipInfo.m_fCurrTensionGage, EquipInfo.m_fLoseTensionVal, Time.deltaTime, 7f);
        } else {
            if (fRotAng > 0f) {
                UpdateReelingTension(fRotAng);

                // Vibration feedback is updated only on frames where the reel turns.
                VibrationSingleton.Instance.UpdateVibrateInReeling(VibrationSingleton.GetTension());
            } else {
                UpdateReleasingTension();
            }
        }

        // This ratio is not clamped yet, because UpdateReelingTension can push the gauge past
        // capacity. Clamping happens in the first branch below.
        float fTensionRatio = EquipInfo.m_fCurrTensionGage / EquipInfo.m_fTensionQuantity;
        if (fTensionRatio > InGameData.fPowerZoneRatio) {
            // m_bAniOverTension works as a one-shot trigger: it is cleared here and set again
            // further down. The animation call therefore fires on the first frame after the flag
            // is re-armed, not on every frame.
            if (FightingInfo.m_bAniOverTension) {
                FightingInfo.m_bAniOverTension = false;

                if (UnityScene.IsInGame) {
                    m_InGameProc.m_InGameMiscUI.SetPowerZoneAniState(POWERZONE_ANI_STATE.PowerZone);
                } else if (UnityScene.IsInGameSkill) {
                    m_InGameSkillProc.m_InGameMiscUI.SetPowerZoneAniState(POWERZONE_ANI_STATE.PowerZone);
                }
            }

            FightingInfo.m_bOverTensionGage = true;

            // Over capacity: over-tension time keeps accumulating (with UnityUtil.deltaTime, not
            // Time.deltaTime) and the gauge is held at exactly full.
            if (EquipInfo.m_fCurrTensionGage > EquipInfo.m_fTensionQuantity) {
                EquipInfo.m_fOverTensionTime += UnityUtil.deltaTime;

                EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity;
                EquipInfo.m_fCurrTensionRatio = 1f; // 100 %
            } else {
                // m_bOverTensionGage was set to true just above, so whether this branch runs
                // depends only on m_bActivePowerZone.
                if (FightingInfo.m_bOverTensionGage == true && FightingInfo.m_bActivePowerZone == false) {
                    // The last reeling increment as a share of capacity decides whether the power
                    // zone activates. For example, capacity 100 with an increment of 10 gives
                    // 0.10, which is under 0.13 and activates it; an increment of 15 gives 0.15
                    // and does not.
                    float fPerMomentRatio = FightingInfo.m_fMomentIncTension / EquipInfo.m_fTensionQuantity;
                    if (fPerMomentRatio < 0.13f) {
                        FightingInfo.m_bEscapeLineBreak = true;
                        FightingInfo.m_bActivePowerZone = true;
                    }

                    FightingInfo.m_bAniOverTension = true;
                    FightingInfo.m_bOverTensionGage = false;
                }

                // Inside the band but not over full, any accumulated over-tension time is reset.
                EquipInfo.m_fOverTensionTime = 0f;
                EquipInfo.m_fCurrTensionRatio = EquipInfo.m_fCurrTensionGage / EquipInfo.m_fTensionQuantity;
            }
        }
        else {
            // Below the power-zone ratio the power zone always switches off, so the next entry
            // into the band re-runs the 13% test.
            FightingInfo.m_bActivePowerZone = false;

            // A gauge under 0.001 is snapped to exactly zero so the ratio reads 0%.
            if (EquipInfo.m_fCurrTensionGage < 0.001f) {
                EquipInfo.m_fOverTensionTime = 0f;
                EquipInfo.m_fCurrTensionGage = 0f;
                EquipInfo.m_fCurrTensionRatio = 0f; // 0 %
            } else {
                EquipInfo.m_fOverTensionTime = 0f;
                EquipInfo.m_fCurrTensionRatio = EquipInfo.m_fCurrTensionGage / EquipInfo.m_fTensionQuantity;
            }
        }
    }

    /// <summary>
    /// Applies one frame of reeling damage to the fish. Tutorial steps can take over through
    /// UpdateTutHealth, and a missed attack (from CheckAttackHit) deals nothing. Base damage is
    /// power × fDamageConst × turns × fever multiplier × defense factor. Rod, reel and booster
    /// bonuses are then subtracted on top of it, and these bonuses are scaled by neither fever nor
    /// defense.
    /// </summary>
    public static void UpdateHealth(float fRotAng)
    {
        if (UpdateTutHealth()) {
            return;
        }

        if (FightingAbilityProcData.IsNormalAttackHit == false) {
            return;
        }

        // Converts the rotation angle into full reel turns. For example, 180 degrees gives 0.5.
        float fAng = fRotAng * MathUtil.m_fInv360;
        float fCurrHP = TargetFishInfo.m_fCurrHP;
        float fAttack = EquipInfo.m_fPower * TackleData.fDamageConst * fAng;
        // Defense is stored in ten-thousandths: 2000 gives a factor of 0.8, and 10000 or more
        // gives 0, which blocks all base damage.
        float fDefense = 1f - TargetFishInfo.m_fFishNormalDefense * 0.0001f;
        fDefense = Mathf.Clamp01(fDefense);

        // fAttack here only feeds the error log. It is overwritten further down with the frame's
        // total HP loss.
        if (fAttack <= 0f) {
            if (D.L) Debug.LogError("fCurrHP = " + fCurrHP + " MathUtil.m_fInv360 = " + MathUtil.m_fInv360 + " fRotAng = " + fRotAng);
            if (D.L) Debug.LogError("EquipInfo.m_fPowe = " + EquipInfo.m_fPower + " TackleData.fDamageConst = " + TackleData.fDamageConst + " fAng = " + fAng);
        }
        // Worked example: power 200, fDamageConst 0.5, fAng 0.5, fever 1 and defense factor 0.8
        // remove 40 HP.
        TargetFishInfo.m_fCurrHP -= EquipInfo.m_fPower * TackleData.fDamageConst * fAng * FeverTimeInfo.instance.FeverDamagePercent * fDefense;

        bool isMap1 = MapInfo.IsMap1;
        bool isMap2 = MapInfo.IsMap2;
        bool isMap3 = MapInfo.IsMap3;
        bool isMap4 = MapInfo.IsMap4;
        bool isMap5 = MapInfo.IsMap5;
        bool isMap6 = MapInfo.IsMap6;
        bool isMap7 = MapInfo.IsMap7;

        // A fish whose length falls between the small and large thresholds gets neither size
        // bonus.
        bool isSmallFish = TargetFishInfo.m_fFishLength < FishDefData.fSmallFishLen;
        bool isLargeFish = TargetFishInfo.m_fFishLength > FishDefData.fLargeFishLen;

        bool isSeaWater = MapInfo.IsSeaWater;
        bool isFreshWater = MapInfo.IsFreshWater;

        bool isNamedWolrd = InGameInfo.ePlayMode == INGAME_MODE.Named;

        EquipAbilityInfo currentAbility = EquipInfo.currentAbility;
        // This base (line tension × damage constant × turns) is shared by the rod, reel and
        // booster bonuses. Despite its name, it is not limited to the rod.
        float rodDamage = currentAbility.BaseLineTension * TackleData.fDamageConst * fAng;

        #region Rod

        // The rod bonus factor adds the general rod option to each entry whose condition (map,
        // fish size, water type) holds. Each condition is its own flag, so any combination that is
        // true contributes.
        float RodOptionVal = 0f;
        RodOptionVal += currentAbility.RodOptionDamageAdd;

        if (isMap1) {
            RodOptionVal += currentAbility.RodOptionDamageMap1;
        }

        if (isMap2) {
            RodOptionVal += currentAbility.RodOptionDamageMap2;
        }

        if (isMap3) {
            RodOptionVal += currentAbility.RodOptionDamageMap3;
        }

        if (isMap4) {
            RodOptionVal += currentAbility.RodOptionDamageMap4;
        }

        if (isMap5) {
            RodOptionVal += currentAbility.RodOptionDamageMap5;
        }

        if (isMap6) {
            RodOptionVal += currentAbility.RodOptionDamageMap6;
        }

        if (isMap7) {
            RodOptionVal += currentAbility.RodOptionDamageMap7;
        }

        if (isSmallFish) {
            RodOptionVal += currentAbility.RodOptionDamageSmallFish;
        }

        if (isLargeFish) {
            RodOptionVal += currentAbility.RodOptionDamageLargeFish;
        }

        if (isSeaWater) {
            RodOptionVal += currentAbility.RodOptionDamageSeaWater;
        }

        if (isFreshWater) {
            RodOptionVal += currentAbility.RodOptionDamageFreshWater;
        }

        // A sum of zero or less adds no rod damage. For example, a sum of 0.1, a rodDamage of 30
        // and an option value of 2 remove 6 HP.
        if (RodOptionVal > 0) {
            float rodOptionValue = currentAbility.BaseRodDamageNoUpgrade + currentAbility.RodOptionDamageAdd_Value;
            float rodUseAmount = RodOptionVal * rodDamage * rodOptionValue;

            if (rodUseAmount <= 0f && D.L) Debug.LogError("RodOptionDamage: "
                                                    + rodUseAmount + ", " + RodOptionVal + ", "
                                                    + rodOptionValue + ", " + rodDamage);
            TargetFishInfo.m_fCurrHP -= rodUseAmount;
        }

        #endregion // Rod

        #region the REEL
        // The reel bonus mirrors the rod block. It sums the reel options for the same conditions
        // and multiplies by the same rodDamage base.
        float ReelOptionVal = 0f;
        ReelOptionVal += currentAbility.ReelOptionDamageAdd;

        if (isMap1) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap1;
        }

        if (isMap2) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap2;
        }

        if (isMap3) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap3;
        }

        if (isMap4) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap4;
        }

        if (isMap5) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap5;
        }

        if (isMap6) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap6;
        }

        if (isMap7) {
            ReelOptionVal += currentAbility.ReelOptionDamageMap7;
        }

        if (isSmallFish) {
            ReelOptionVal += currentAbility.ReelOptionDamageSmallFish;
        }

        if (isLargeFish) {
            ReelOptionVal += currentAbility.ReelOptionDamageLargeFish;

        }

        if (isSeaWater) {
            ReelOptionVal += currentAbility.ReelOptionDamageSeaWater;
        }

        if (isFreshWater) {
            ReelOptionVal += currentAbility.ReelOptionDamageFreshWater;

        }

        // The multiplier is the reel's base damage plus its option value. A non-positive sum skips
        // the subtraction.
        if (ReelOptionVal > 0) {
            float ReelOptionValue = currentAbility.BaseReelDamageNoUpgrade + currentAbility.ReelOptionDamageAdd_Value;
            float reelUseAmount = ReelOptionVal * rodDamage * ReelOptionValue;

            if (reelUseAmount <= 0f && D.L) Debug.LogError("ReelOptionDamage: "
                                                    + reelUseAmount + ", " + ReelOptionVal + ", "
                                                    + ReelOptionValue + ", " + rodDamage);
            TargetFishInfo.m_fCurrHP -= reelUseAmount;
        }
        #endregion // the REEL

        #region Booster
        // Each booster part counts only when positive. The Named bonus also requires the Named
        // play mode.
        float BoosterDamage = 0f;
        if (currentAbility.BoosterDamageAdd > 0f) {
            BoosterDamage += currentAbility.BoosterDamageAdd;
        }

        if( isNamedWolrd && currentAbility.BoosterNamedDamageAdd > 0f) {
            BoosterDamage += currentAbility.BoosterNamedDamageAdd;
        }

        if (currentAbility.BuffDamageAdd > 0f) {
            BoosterDamage += currentAbility.BuffDamageAdd;
        }

        if (BoosterDamage > 0f) {
            // The booster scales with the rod and reel base damage together.
            float boosterDamageBase = currentAbility.BaseRodDamageNoUpgrade + currentAbility.BaseReelDamageNoUpgrade;
            float boosterUseAmount = BoosterDamage * rodDamage * boosterDamageBase;

            if (boosterUseAmount <= 0f && D.L) Debug.LogError("CommonOptionDamage: "
                                                         + boosterUseAmount + ", " + BoosterDamage + ", "
                                                         + boosterDamageBase + ", " + rodDamage);
            TargetFishInfo.m_fCurrHP -= boosterUseAmount;
        }

        #endregion // Booster

        // fAttack becomes this frame's total HP loss, taken before clamping, so it can exceed the
        // fish's remaining HP.
        fAttack = fCurrHP - TargetFishInfo.m_fCurrHP;

        if (fAttack <= 0f && D.L) Debug.LogError("TargetFishInfo.m_fCurrHP: " + TargetFishInfo.m_fCurrHP + ", " + fCurrHP);
        // FightingProcData.fDamage receives the unclamped loss. The two accumulators below receive
        // the loss after clamping to zero. For example, with 10 HP left and 25 damage, fDamage
        // grows by 25 while fAccumDamage grows by 10.
        FightingProcData.fDamage += fCurrHP - TargetFishInfo.m_fCurrHP;

        if (TargetFishInfo.m_fCurrHP < 0f) {
            TargetFishInfo.m_fCurrHP = 0f; 
        }

        FightingAbilityProcData.fAccumDamage += fCurrHP - TargetFishInfo.m_fCurrHP;

        FightingAbilityProcData.AddNormalAllDamageAccum(fCurrHP - TargetFishInfo.m_fCurrHP);

        // Reel input time counts only frames that reached this point, meaning non-tutorial hits.
        // CheckCritical later tests it against 3 seconds.
        FightingAbilityProcData.fReelInputTime += Time.deltaTime;

        // Once the fish reaches zero HP, the critical window is cleared so CheckCritical finds
        // nothing to amplify.
        if (TargetFishInfo.m_fCurrHP <= 0f) {
            FightingAbilityProcData.fAccumDamage = 0f;
            FightingAbilityProcData.fReelInputTime = 0f;
        }

        // Keeps the highest fever multiplier seen during this fight.
        TargetFishInfo.m_fMaxFeverPercent = 
            Mathf.Max(TargetFishInfo.m_fMaxFeverPercent, FeverTimeInfo.instance.FeverDamagePercent);

        // Fighting time also advances only on non-tutorial hit frames. Whole seconds 1 to 60 are
        // logged, and anything outside that range returns here.
        TargetFishInfo.m_FightingPlayTime += Time.deltaTime;
        int currentTime = (int)TargetFishInfo.m_FightingPlayTime;
        if (currentTime < 1 || currentTime > 60) {
            return;
        }

        FightingPlayLog currentPlayLog = null;
        // The first frame of a new second creates that second's entry and logs the previous
        // second's entry. Later frames in the same second overwrite it, so each entry ends up
        // holding the values from that second's last frame.
        if(!TargetFishInfo.m_LastFightingPlayLog.ContainsKey(currentTime)) {
            currentPlayLog = new FightingPlayLog();
            currentPlayLog.time = currentTime;
            TargetFishInfo.m_LastFightingPlayLog[currentTime] = currentPlayLog;

            if (TargetFishInfo.m_LastFightingPlayLog.ContainsKey(currentTime - 1)) {
                FightingPlayLog beforeLog = TargetFishInfo.m_LastFightingPlayLog[currentTime - 1];

                if (D.L) Debug.Log("play_log: " + beforeLog.time + ", " + beforeLog.hp_per + "%, "
                                                 + beforeLog.distance + "m");
            }
        }
        else {
            currentPlayLog = TargetFishInfo.m_LastFightingPlayLog[currentTime];
        }

        // Both values are truncated to integers. For example, 749.9 HP of 1000 is stored as 74.
        currentPlayLog.hp_per = (int)(TargetFishInfo.m_fCurrHP / TargetFishInfo.m_fHP * 100f);
        currentPlayLog.distance = (int)TargetFishInfo.m_fVirtualDist;
    }

    /// <summary>
    /// Decides whether normal attacks land and stores the result for UpdateHealth. The tutorial and
    /// the skill scene always hit. Otherwise, accuracy (a fraction, converted to ten-thousandths)
    /// minus the fish's avoidance is floored at zero, the booster is added, and the total is scaled
    /// back to 0–1.
    /// </summary>
    public static void CheckAttackHit() {
        if (InGameInfo.IsTutorialMode || UnityScene.IsInGameSkill) {
            FightingAbilityProcData.SetNormalAttackHit(true);
            return;
        }

        float HitVal = FightingAbilityProcData.fAccuracyPercentage * 10000f - TargetFishInfo.m_fFishNormalAttackAvoid;

        if (HitVal < 0f) {
            HitVal = 0f;
        }

        HitVal += EquipInfo.currentAbility.BoosterHitAdd;
        // Example: accuracy 0.9 gives 9000; minus an avoidance of 1500 gives 7500; plus a booster
        // of 500 gives 8000, which scales to a hit chance of 0.8.
        HitVal *= 0.0001f;
        HitVal = Mathf.Clamp01(HitVal);

        // The integer overload of Random.Range excludes the maximum, so the roll is 0.0001 to
        // 0.9999. A chance of 1 therefore always hits, and a chance of 0 always misses.
        float RandomVal = UnityEngine.Random.Range(1, 10000);
        RandomVal *= 0.0001f;

        if (RandomVal > HitVal) {
            FightingAbilityProcData.SetNormalAttackHit(false);
            // A miss also shows the miss message through the game-scene UI.
            m_InGameProc.m_uiInGamePanel.m_InGameMsgV2.ShowMissAttack();
        } else {
            FightingAbilityProcData.SetNormalAttackHit(true);
        }
    }

    /// <summary>
    /// Tries to turn the damage built up by UpdateHealth into one critical hit, and returns true
    /// only when the hit is applied. The attempt counter goes up before any early return, and the
    /// damage window is consumed and zeroed whether or not the roll succeeds. A successful crit
    /// deals the accumulated damage times a multiplier, on top of what was already dealt.
    /// </summary>
    public static bool CheckCritical()
    {
        if (InGameInfo.IsTutorialMode || UnityScene.IsInGameSkill) {
            return false;
        }

        if (TargetFishInfo.m_fCurrHP <= 0f) {
            return false;
        }

        FightingAbilityProcData.iCriticalTryAllCnt++;

        float fAccumDamage = FightingAbilityProcData.fAccumDamage;
        float fReelInputTime = FightingAbilityProcData.fReelInputTime;

        // Resetting before the roll means each window of damage gets exactly one chance at a
        // critical.
        FightingAbilityProcData.fAccumDamage = 0f;
        FightingAbilityProcData.fReelInputTime = 0f;

        if (fAccumDamage <= 0f) {
            return false;
        }

        // Critical chance is already a fraction. Avoidance and the booster are in ten-thousandths,
        // and the avoidance subtraction is floored at zero before the booster is added.
        float fCriticalChance = FightingAbilityProcData.fCriticalPercentage 
                              - TargetFishInfo.m_fFishCriticalAvoid * 0.0001f;
        if (fCriticalChance < 0f) {
            fCriticalChance = 0f;
        }

        fCriticalChance += EquipInfo.currentAbility.BoosterCritical * 0.0001f;
        fCriticalChance = Mathf.Clamp01(fCriticalChance);

        float fRandomVal = UnityEngine.Random.Range(1, 10000);
        fRandomVal *= 0.0001f;

        if (fRandomVal > fCriticalChance) {
            return false;
        }

        // This caps the long-run rate: the success count including this one, divided by all tries,
        // must not exceed the chance. For example, with a chance of 0.2 after 10 tries, 1 earlier
        // success gives 2/10 and passes, while 2 earlier successes give 3/10 and are rejected.
        float fChkRatio = FightingAbilityProcData.iCriticalSuccessCnt + 1;
        float fChkCnt = FightingAbilityProcData.iCriticalTryAllCnt;

        float fCurrentRatio = fChkRatio / fChkCnt;

        if (fCurrentRatio > fCriticalChance) {
            return false;
        }

        // The multiplier starts at 0.5. For example, an ability of 0.3 plus a booster of 2000
        // (0.2) gives 1.0, so 40 accumulated damage becomes a 40-damage critical.
        float fCriticalProbAbility = 0.5f + FightingAbilityProcData.fCriticalAbility
                             + EquipInfo.currentAbility.BoosterCriticalDamageAdd * 0.0001f;

        float fDamageVal = fAccumDamage * fCriticalProbAbility;
        if (fDamageVal <= 0f) {
            return false;
        }

        // The accumulator records at most the remaining HP. HP was confirmed positive at the top,
        // so one of these two branches always runs and counts the success.
        if (TargetFishInfo.m_fCurrHP >= fDamageVal) {
            FightingAbilityProcData.AddCriticalDamageAccum(fDamageVal);
            FightingAbilityProcData.iCriticalSuccessCnt++;
        }
        else if (TargetFishInfo.m_fCurrHP > 0f) {
            FightingAbilityProcData.AddCriticalDamageAccum(TargetFishInfo.m_fCurrHP);
            FightingAbilityProcData.iCriticalSuccessCnt++;
        }

        // The distortion effect needs a capable device, a fish that is not groggy, and more than 3
        // seconds of reel input in the window just consumed.
        if (UserInfo.NotSupportMetalAPI == false && UserInfo.LowPerformanceDevice == false
            && TargetFishInfo.m_eCycleState != FIGHTING_CYCLE_STATE.GroggyCycle && fReelInputTime > 3f) {
           m_InGameProc.m_FishLineObject.PlayCriticalDistortEffect();
        }

        // HP is reduced by the full value and then clamped, and the display also shows the full
        // value, not the capped amount.
        TargetFishInfo.m_fCurrHP -= fDamageVal;
        if (TargetFishInfo.m_fCurrHP < 0f) {
            TargetFishInfo.m_fCurrHP = 0f;
        }

        m_InGameProc.m_InGameFishingInfo.DisplayCriticalDamage(fDamageVal);

        return true;
    }

    /// <summary>
    /// Returns true when the current tutorial step replaces the normal damage formula. Those steps
    /// drain a fixed share of max HP per second. Once HP falls under fMinHPRatio of max, it is set
    /// to one percent below that ratio, so it comes to rest at that level. Jerking sub-steps other
    /// than FreeFighting and Fighting, and any other tutorial, return false and use normal damage.
    /// </summary>
    private static bool UpdateTutHealth()
    {
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd) {
            return false;
        }

        bool isTutHealthPos = false;
        float fDamageRatio = 0.1f;
        float fMinHPRatio = 0.6f;

        switch(UserInfo.eCurrInGameTutorial) {
            case UserInfo.InGameTutorialV2.InGameJerking:
                if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.FreeFighting) {
                    fDamageRatio = 0.03f;
                    fMinHPRatio = 0.8f;
                    isTutHealthPos = true;
                } else if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.Fighting) {
                    fDamageRatio = 0.03f;
                    fMinHPRatio = 0.01f;
                    isTutHealthPos = true;
                }
                break;
            case UserInfo.InGameTutorialV2.InGameStun:
                if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Reeling) {
                    // In the stun tutorial's Reeling step, both ratios are zero, so no HP is
                    // drained, yet normal damage is still skipped.
                    fDamageRatio = 0f;
                    fMinHPRatio = 0f;
                } else {
                    fDamageRatio = 0.03f;
                    fMinHPRatio = 0.5f;
                }
                isTutHealthPos = true;
                break;
            default:
                isTutHealthPos = false;
                break;
        }

        if (isTutHealthPos) {
            // Example: max HP 1000 with a ratio of 0.03 drains 30 per second. With a floor ratio
            // of 0.8, HP that drops below 800 is set to 790.
            float fCalHP = TargetFishInfo.m_fHP * fDamageRatio;
            float fCalDmg = Time.deltaTime * fCalHP;
            TargetFishInfo.m_fCurrHP -= fCalDmg;

            if(TargetFishInfo.m_fCurrHP < TargetFishInfo.m_fHP * fMinHPRatio) {
                TargetFishInfo.m_fCurrHP = TargetFishInfo.m_fHP * (fMinHPRatio - 0.01f);
            }
        }

        return isTutHealthPos;
    }

    /// <summary>
    /// Subtracts a fixed amount and clamps at zero. A zero or negative amount is logged as an
    /// error, and a negative amount raises HP.
    /// </summary>
    public static void DecreaseHealth(float fHP)
    {
        TargetFishInfo.m_fCurrHP -= fHP;

        if (fHP <= 0f && D.L) Debug.LogError("DecreaseHealth : " + TargetFishInfo.m_fCurrHP + " fHP = " + fHP);

        if (TargetFishInfo.m_fCurrHP < 0f) {
            TargetFishInfo.m_fCurrHP = 0f;
        }
    }

    /// <summary>
    /// Sets HP directly. Only the lower bound is enforced; the value is not checked against max HP.
    /// </summary>
    public static void SetTargetFishHealth(float fHP)
    {
        TargetFishInfo.m_fCurrHP = fHP;

        if (TargetFishInfo.m_fCurrHP < 0f) {
            TargetFishInfo.m_fCurrHP = 0f;
        }
    }

    /// <summary>
    /// Records the farthest virtual distance reached during the fight.
    /// </summary>
    private static void UpdateFishMaxDist()
    {
        if (TargetFishInfo.m_fVirtualDist > TargetFishInfo.m_fMaxVirtualDist) {
            TargetFishInfo.m_fMaxVirtualDist = TargetFishInfo.m_fVirtualDist;
        }
    }

    /// <summary>
    /// A rotation of zero or less counts as releasing line. The maximum distance is updated after
    /// either branch.
    /// </summary>
    public static void UpdateFishDistance(float fRotAng, float fRotAngWeight)
    {
        if (fRotAng > 0f) {
            UpdateReelingDistance(fRotAng, fRotAngWeight);
        } else {
            UpdateReleasingDistance();
        }

        UpdateFishMaxDist();
    }

    public static void UpdateFightingTime()
    {
    }

    /// <summary>
    /// Adds this frame's reeling tension for the fish's current fight state, unless a tutorial step
    /// takes over. Several states also add fish power × a per-state constant × deltaTime, which is
    /// a per-second pressure independent of reel speed. States not listed add nothing, but still
    /// record zero as the latest increment.
    /// </summary>
    private static void UpdateReelingTension(float fRotAng)
    {
        if (UpdateTutReelingTension()) {
            return;
        }

        float fTensionAdd = 0f;

        switch (TargetFishInfo.m_eCycleState) {
            case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
                // Fighting1 interpolates from the max constant at an empty gauge to the min
                // constant at a full one. For example, max 1.0, min 0.5 and ratio 0.4 give 0.8.
                float halfTensionConst = EquipData.F1MaxTensionConst + (EquipData.F1MinTensionConst - EquipData.F1MaxTensionConst) * EquipInfo.m_fCurrTensionRatio;
                fTensionAdd += EquipInfo.m_fPower * halfTensionConst * (fRotAng * MathUtil.m_fInv360);
                fTensionAdd += TargetFishInfo.m_fPower * FishDefData.fReelingTensionConst[(int)TargetFishInfo.m_eCycleState] * Time.deltaTime;
                break;
            case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
            case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
            case FIGHTING_CYCLE_STATE.RunAwayCycle:
            case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
                fTensionAdd += EquipInfo.m_fPower * (fRotAng * MathUtil.m_fInv360);
                fTensionAdd += TargetFishInfo.m_fPower * FishDefData.fReelingTensionConst[(int)TargetFishInfo.m_eCycleState] * Time.deltaTime;
                break;
            case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
                // The jerking-fail states add a fixed fraction of the gauge capacity per full reel
                // turn, ignoring the fish's power.
                fTensionAdd += EquipInfo.m_fTensionQuantity * TargetFishInfo.currentFish.m_fJerkingFail_1_Tension * (fRotAng * MathUtil.m_fInv360);
                break;
            case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
                fTensionAdd += EquipInfo.m_fTensionQuantity * TargetFishInfo.currentFish.m_fJerkingFail_2_Tension * (fRotAng * MathUtil.m_fInv360);
                break;
            case FIGHTING_CYCLE_STATE.GroggyCycle:
                // Groggy uses the same interpolation as Fighting1 with its own pair of constants,
                // then scales by the per-state reeling constant.
                float GroggyTensionConst = EquipData.fGroggyMaxTensionConst + (EquipData.fGroggyMinTensionConst - EquipData.fGroggyMaxTensionConst) * EquipInfo.m_fCurrTensionRatio;
                fTensionAdd += EquipInfo.m_fPower * GroggyTensionConst * FishDefData.fReelingTensionConst[(int)TargetFishInfo.m_eCycleState] * (fRotAng * MathUtil.m_fInv360);
                
                break;
            case FIGHTING_CYCLE_STATE.TempGroggyCycle:
            case FIGHTING_CYCLE_STATE.StunCycle:
                fTensionAdd += EquipInfo.m_fPower * EquipData.fGroggyMinTensionConst * FishDefData.fReelingTensionConst[(int)TargetFishInfo.m_eCycleState] * (fRotAng * MathUtil.m_fInv360);
                break;
        }

        // The gauge can pass capacity here; UpdateTension clamps it afterwards. The recorded
        // increment feeds the 13% power-zone test there.
        EquipInfo.m_fCurrTensionGage += fTensionAdd;
        EquipInfo.m_fCurrTensionRatio = EquipInfo.m_fCurrTensionGage / EquipInfo.m_fTensionQuantity;
        FightingInfo.m_fMomentIncTension = fTensionAdd;

        // During tutorials other than the power-zone step, any ratio above 0.97 is held at 0.98.
        // This keeps the gauge under capacity, so over-tension time never starts through this
        // path.
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd
            && UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGamePowerZone
            && EquipInfo.m_fCurrTensionRatio > 0.97f) {
            EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * 0.98f;
            EquipInfo.m_fCurrTensionRatio = 0.98f;
        }
    }

    /// <summary>
    /// Only the InGameReeling tutorial overrides reeling tension and returns true. The power-zone
    /// step returns false so the normal formulas apply to it.
    /// </summary>
    private static bool UpdateTutReelingTension()
    {
        bool isTutorialTension = false;
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd) {
            return isTutorialTension;
        }

        float fTensionAdd = 0f;
        switch (UserInfo.eCurrInGameTutorial) {
            case UserInfo.InGameTutorialV2.InGameReeling:
                if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.ReelPress
                    || UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.ReelRelease) {
                    // During ReelPress and ReelRelease, the gauge rises 2 units per second until
                    // it reaches capacity, then drops back to 97.1%. The latest increment is not
                    // updated on that reset frame.
                    fTensionAdd = Time.deltaTime * 2f;
                    if (EquipInfo.m_fCurrTensionGage < EquipInfo.m_fTensionQuantity) {
                        EquipInfo.m_fCurrTensionGage += fTensionAdd;
                        FightingInfo.m_fMomentIncTension = fTensionAdd;
                    } else {
                        EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * 0.971f;
                    }
                } else {
                    fTensionAdd = Time.deltaTime * 1.2f;
                    EquipInfo.m_fCurrTensionGage += fTensionAdd;
                    FightingInfo.m_fMomentIncTension = fTensionAdd;
                }
                isTutorialTension = true;
                break;
            case UserInfo.InGameTutorialV2.InGamePowerZone:
                break;
            default:
                isTutorialTension = false;
                break;
        }

        return isTutorialTension;
    }

    /// <summary>
    /// Passes the gauge, 0.001, 1 and deltaTime to MathUtil.SimpleFeedbackFloat. The argument order
    /// here differs from the call in UpdateTension, where deltaTime is the third argument.
    /// </summary>
    public static void UpdateReleasingTension()
    {
        EquipInfo.m_fCurrTensionGage = MathUtil.SimpleFeedbackFloat(EquipInfo.m_fCurrTensionGage, 0.001f, 1f, Time.deltaTime);
    }

    /// <summary>
    /// Pulls the fish closer by reeling. Nothing moves while the fish is jumping. At 10.5 or
    /// closer, the distance uses the fRealZoneReelingDistConst table. For example, a reeling
    /// distance of 2, a constant of 1 and 720 degrees subtract 4. States with no case, such as
    /// RunAwayCycle in the near zone, leave the distance unchanged.
    /// </summary>
    private static void UpdateReelingDistance(float fRotAng, float fRotAngWeight)
    {
        if (TargetFishInfo.m_bJump == true) {
            return;
        }

        if (TargetFishInfo.m_fVirtualDist < 10.5f) {
            switch (TargetFishInfo.m_eCycleState) {
                case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
                case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
                case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
                case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
                case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
                case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
                    TargetFishInfo.m_fVirtualDist -= EquipInfo.m_fReelingDist * FishDefData.fRealZoneReelingDistConst[(int)TargetFishInfo.m_eCycleState] * (fRotAng * MathUtil.m_fInv360);
                    break;
                case FIGHTING_CYCLE_STATE.GroggyCycle:
                case FIGHTING_CYCLE_STATE.TempGroggyCycle:
                case FIGHTING_CYCLE_STATE.StunCycle:
                    TargetFishInfo.m_fVirtualDist -= EquipInfo.m_fReelingDist * FishDefData.fRealZoneReelingDistConst[(int)TargetFishInfo.m_eCycleState] * (fRotAng * MathUtil.m_fInv360);
                    break;
                default:
                    break;
            }
        } else {
            // In the far zone, a tutorial step can supply the movement. When it doesn't, the
            // normal per-state formulas run.
            bool isSetTutorialDist = false;

            if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
                isSetTutorialDist = UpdateTutReelingDistance();
            }
            

            if (isSetTutorialDist == false) {
                switch (TargetFishInfo.m_eCycleState) {
                    case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
                    case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
                    case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
                        TargetFishInfo.m_fVirtualDist -= EquipInfo.m_fReelingDist * FishDefData.fReelingDistConst[(int)TargetFishInfo.m_eCycleState] * (fRotAng * MathUtil.m_fInv360);
                        break;
                    case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
                    case FIGHTING_CYCLE_STATE.TempGroggyCycle:
                    case FIGHTING_CYCLE_STATE.StunCycle:
                        // These states are additionally scaled by the caller's fRotAngWeight.
                        TargetFishInfo.m_fVirtualDist -= EquipInfo.m_fReelingDist * FishDefData.fReelingDistConst[(int)TargetFishInfo.m_eCycleState] * (fRotAng * MathUtil.m_fInv360) * fRotAngWeight;
                        break;
                    case FIGHTING_CYCLE_STATE.GroggyCycle:
                        // Groggy ignores the rotation amount and hands the distance to
                        // MathUtil.SimpleFeedbackFloat with a target of 0.
                        TargetFishInfo.m_fVirtualDist = MathUtil.SimpleFeedbackFloat(TargetFishInfo.m_fVirtualDist,
                                                                                            0f, 1f, Time.deltaTime);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Moves the fish by a fixed number of meters per second, where a negative rate pushes it away.
    /// Once the distance falls under 10.5, it is set to 10.4. For example, at 10.6 with 10 m/s and
    /// a deltaTime of 0.02, the result is 10.4.
    /// </summary>
    private static void SetTutReelingVirtualDist(float fMeterPerSec)
    {
        TargetFishInfo.m_fVirtualDist -= Time.deltaTime * fMeterPerSec;

        if (TargetFishInfo.m_fVirtualDist < 10.5f) {
            TargetFishInfo.m_fVirtualDist = 10.4f;
        }
    }

    /// <summary>
    /// Gives each tutorial step its own reeling speed and returns true when it does. When it
    /// returns false, UpdateReelingDistance falls back to the normal formulas.
    /// </summary>
    private static bool UpdateTutReelingDistance()
    {
        bool isTutDist = false;

        switch (UserInfo.eCurrInGameTutorial) {
            case UserInfo.InGameTutorialV2.InGameReeling:
                if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.Fighting) {
                    SetTutReelingVirtualDist(10f);
                    isTutDist = true;
                }

                break;
            case UserInfo.InGameTutorialV2.InGameJerking:
                if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.ReelingOK) {
                    if (TargetFishInfo.m_fVirtualDist < 10.5f) {
                        SetTutReelingVirtualDist(1.5f);
                    } else {
                        SetTutReelingVirtualDist(7f);
                    }
                } else {
                    if (TargetFishInfo.m_fVirtualDist < 10.5f) {
                        SetTutReelingVirtualDist(-1.5f);
                    } else {
                        SetTutReelingVirtualDist(7f);
                    }
                }

                isTutDist = true;
                break;
            case UserInfo.InGameTutorialV2.InGamePowerZone:
                if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PostAppear
                    || UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PreIntroduce
                    || UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Introduce) {
                    // During these power-zone steps, reeling still pushes the fish away at 8 m/s,
                    // and UpdateTutLimitDistance stops it at the line's end and drives the
                    // dialogs.
                    SetTutReelingVirtualDist(-8f);
                    UpdateTutLimitDistance();
                    isTutDist = true;
                }

                break;
            case UserInfo.InGameTutorialV2.InGameStun:
                if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Reeling) {
                    // A rate of zero holds the fish where it is during the stun Reeling step.
                    SetTutReelingVirtualDist(0f);
                    isTutDist = true;
                } else if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.RealFighting) {
                    if (TargetFishInfo.m_fVirtualDist < 10.5f) {
                        SetTutReelingVirtualDist(1.5f);
                    } else {
                        SetTutReelingVirtualDist(12f);
                    }
                    isTutDist = true;
                } else {
                    // The remaining stun steps approach at 1 m/s. Once the fish is under 10.5, it
                    // is moved straight to 5.5.
                    SetTutReelingVirtualDist(1f);

                    if (TargetFishInfo.m_fVirtualDist < 10.5f) {
                        TargetFishInfo.m_fVirtualDist = 5.5f;
                    }
                    isTutDist = true;
                }
                break;
            default:
                isTutDist = false;
                break;
        }

        return isTutDist;
    }

    /// <summary>
    /// Lets the fish drift away while the line is released. At 10.5 or closer, a groggy fish drifts
    /// out at 3 m/s and every other state uses the first entry of fReleasingDistConst. Farther out,
    /// listed states drift by the inverse reeling distance × a per-state constant per second. For
    /// example, 5 × 0.4 × 0.02 gives 0.04.
    /// </summary>
    private static void UpdateReleasingDistance()
    {
        if (TargetFishInfo.m_fVirtualDist < 10.5f) {
            switch (TargetFishInfo.m_eCycleState) {
                case FIGHTING_CYCLE_STATE.GroggyCycle:
                    TargetFishInfo.m_fVirtualDist += 3f * Time.deltaTime;
                    break;
                default:
                    TargetFishInfo.m_fVirtualDist += EquipInfo.m_fInvReelingDist * FishDefData.fReleasingDistConst[0] * Time.deltaTime;
                    break;
            }
        } else {
            // Any unfinished tutorial sends the far-zone release to UpdateTutReleasingDistance,
            // which also applies the line-length limit that the normal path here does not.
            if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
                UpdateTutReleasingDistance();
            } else {
                switch (TargetFishInfo.m_eCycleState) {
                    case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
                    case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
                    case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
                    case FIGHTING_CYCLE_STATE.GroggyCycle:
                    case FIGHTING_CYCLE_STATE.TempGroggyCycle:
                    case FIGHTING_CYCLE_STATE.StunCycle:
                    case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
                        TargetFishInfo.m_fVirtualDist += EquipInfo.m_fInvReelingDist * FishDefData.fReleasingDistConst[(int)TargetFishInfo.m_eCycleState] * Time.deltaTime;
                        break;
                    default:
                        break;
                }
            }
        }

    }

    /// <summary>
    /// During tutorials, certain steps replace the far-zone release: the Reeling tutorial pushes
    /// the fish out at 2 m/s, jerking PreSummary freezes it, and the listed power-zone steps push
    /// it at 8 m/s. Any step that does not return early uses the normal per-state drift, and then
    /// the line-length limit.
    /// </summary>
    private static void UpdateTutReleasingDistance()
    {
        switch (UserInfo.eCurrInGameTutorial) {
            case UserInfo.InGameTutorialV2.InGameReeling:
                SetTutReelingVirtualDist(-2f);
                UpdateTutLimitDistance();
                return;
            case UserInfo.InGameTutorialV2.InGameJerking:
                if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.PreSummary) {
                    return;
                }
                break;
            case UserInfo.InGameTutorialV2.InGamePowerZone:
                if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PostAppear
                    || UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PreIntroduce
                    || UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Introduce) {
                    SetTutReelingVirtualDist(-8f);
                    UpdateTutLimitDistance();
                    return;
                }
                break;
            default:
                break;
        }

        switch (TargetFishInfo.m_eCycleState) {
            case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
            case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
            case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
            case FIGHTING_CYCLE_STATE.GroggyCycle:
            case FIGHTING_CYCLE_STATE.TempGroggyCycle:
            case FIGHTING_CYCLE_STATE.StunCycle:
            case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
                TargetFishInfo.m_fVirtualDist += EquipInfo.m_fInvReelingDist * FishDefData.fReleasingDistConst[(int)TargetFishInfo.m_eCycleState] * Time.deltaTime;
                break;
            default:
                break;
        }

        UpdateTutLimitDistance();
    }

    /// <summary>
    /// Keeps tutorial fish inside the line length by setting the distance to between 0 and 5 below
    /// the total length once it is reached. If the power-zone tutorial is in PreIntroduce, it
    /// advances to Introduce, so this block runs only once, and it chains two dialogs through
    /// m_delHide.
    /// </summary>
    private static void UpdateTutLimitDistance()
    {
        if (TargetFishInfo.m_fVirtualDist >= EquipInfo.m_fTotalLineLength) {
            TargetFishInfo.m_fVirtualDist = EquipInfo.m_fTotalLineLength - UnityEngine.Random.Range(0f, 5f);
            if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PreIntroduce) {
                UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Introduce;
                m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
                m_InGameProc.m_npcDialog.m_delHide = delegate {
                    // Each handler clears m_delHide before doing anything else, so a later hide
                    // does not rerun it, and then shows the Summary dialog with the next handler
                    // attached.
                    m_InGameProc.m_npcDialog.m_delHide = null;
                    UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Summary;
                    m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
                    m_InGameProc.m_npcDialog.m_delHide = delegate {
                        m_InGameProc.m_npcDialog.m_delHide = null;

                        // When the second dialog closes, the reel button appears and the tension
                        // is reset to 40% with its UI updated. The step passes through ExPowerZone
                        // to PostSummary in the same handler, and then stun damage, the
                        // escape-line-break flag and the over-tension count are cleared.
                        m_InGameProc.m_TutorialObject.SetTutorialUIState(TUTORIAL_UI_STATE.ShowReelButton);
                        UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.ExPowerZone;
                        EquipInfo.m_fCurrTensionGage = EquipInfo.m_fTensionQuantity * 0.4f;
                        EquipInfo.m_fCurrTensionRatio = 0.4f;
                        m_InGameProc.m_InGameTension.SetTension(EquipInfo.m_fCurrTensionRatio);

                        UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.PostSummary;
                        m_InGameProc.SetTutStunDamage(0f);
                        FightingInfo.m_bEscapeLineBreak = false;
                        FightingInfo.m_iOverTensionCnt = 0;
                    };
                };
            }
        }
    }
}
