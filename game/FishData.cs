/*
 * Holds one record of per-fish tuning values read from a JSON object whose members are keyed by
 * short strings such as "m2" and "m5". Each of the 64 values lives in a private BCryptString,
 * BCryptFloat or BCryptInt wrapper, and a public property of the plain type reads and writes it
 * through the wrapper's val member. Every constructor works in two steps: it first creates all the
 * wrappers with the argument true, then assigns each property. The values come from a Json.Value
 * through asString/asFloat/asInt, from a JSONReadOnly through safeStr/safeFloat/safeInt, or from
 * another FishData. The three constructors list the same fields in the same order, so a field
 * added to one must be added to all three.
 */
using UnityEngine;
using Json;

/// <summary>
/// A class, not a struct, so passing an instance around shares it by reference; the copy
/// constructor is how to get an independent instance with its own wrappers. No member validates or
/// clamps a value, so whatever the source supplies, including zero or negative numbers, is what
/// gets stored.
/// </summary>
public class FishData
{
    /// <summary>
    /// Backing wrapper for m_strID. Every backing field follows the same pattern: __name holds a
    /// wrapper and m_name exposes its val. None of them has an initialiser at declaration, so each
    /// gets its wrapper only in a constructor's allocation block.
    /// </summary>
    BCryptString __strID;
    /// <summary>
    /// The getter returns __strID.val and the setter writes it, so reads and writes always go
    /// through the wrapper; there is no separate plain copy of the value anywhere in the class.
    /// </summary>
    public string m_strID {
        get {return __strID.val;}
        set {__strID.val = value;}
    }
    /// <summary>
    /// Three floats taken from keys m5, m6 and m7. The two ratio values are stored exactly as read
    /// and are never combined with m_fMaxLength anywhere in this class.
    /// </summary>
    BCryptFloat __fMaxLength;
    public float m_fMaxLength {
        get {return __fMaxLength.val;}
        set {__fMaxLength.val = value;}
    }
    BCryptFloat __fHalfWidthRatio;
    public float m_fHalfWidthRatio {
        get {return __fHalfWidthRatio.val;}
        set {__fHalfWidthRatio.val = value;}
    }
    BCryptFloat __fHalfHeightRatio;
    public float m_fHalfHeightRatio {
        get {return __fHalfHeightRatio.val;}
        set {__fHalfHeightRatio.val = value;}
    }
    /// <summary>
    /// m_iRareRate, m_iNameCategory and m_iPattern are ints from keys m8, m10 and m11. Key m9 is
    /// skipped between them, so the JSON keys do not line up one-for-one with the order of the
    /// fields.
    /// </summary>
    BCryptInt __iRareRate;
    public int m_iRareRate {
        get {return __iRareRate.val;}
        set {__iRareRate.val = value;}
    }
    BCryptInt __iNameCategory;
    public int m_iNameCategory {
        get {return __iNameCategory.val;}
        set {__iNameCategory.val = value;}
    }
    BCryptInt __iPattern;
    public int m_iPattern {
        get {return __iPattern.val;}
        set {__iPattern.val = value;}
    }
    BCryptInt __fStamina;
    public int m_fStamina {
        get {return __fStamina.val;}
        set {__fStamina.val = value;}
    }
    /// <summary>
    /// Jump timing is a min float and a max float plus m_fJumpPercent, from keys m13 to m15.
    /// Nothing here requires m_fMinJumpTime to be no greater than m_fMaxJumpTime; a record with
    /// them swapped is stored as given.
    /// </summary>
    BCryptFloat __fMinJumpTime;
    public float m_fMinJumpTime {
        get {return __fMinJumpTime.val;}
        set {__fMinJumpTime.val = value;}
    }
    BCryptFloat __fMaxJumpTime;
    public float m_fMaxJumpTime {
        get {return __fMaxJumpTime.val;}
        set {__fMaxJumpTime.val = value;}
    }
    BCryptFloat __fJumpPercent;
    public float m_fJumpPercent {
        get {return __fJumpPercent.val;}
        set {__fJumpPercent.val = value;}
    }
    /// <summary>
    /// m_fGold and m_fShell are floats, while the per-growth gold amounts further down are ints, so
    /// arithmetic that mixes them involves a conversion between the two types.
    /// </summary>
    BCryptFloat __fGold;
    public float m_fGold {
        get {return __fGold.val;}
        set {__fGold.val = value;}
    }
    BCryptFloat __fShell;
    public float m_fShell {
        get {return __fShell.val;}
        set {__fShell.val = value;}
    }
    /// <summary>
    /// The model string from key m18 is read independently of m_fModelScale (m19) and
    /// m_strModelPatch (m59). No check is made for an empty string.
    /// </summary>
    BCryptString __strModel;
    public string m_strModel {
        get {return __strModel.val;}
        set {__strModel.val = value;}
    }
    BCryptFloat __fModelScale;
    public float m_fModelScale {
        get {return __fModelScale.val;}
        set {__fModelScale.val = value;}
    }
    /// <summary>
    /// Center offset and center speed come as min/max pairs from keys m21 to m24; key m20 is not
    /// read. Each bound is a separate property, and this class never orders a pair, so code that
    /// picks a value between the bounds has to read both.
    /// </summary>
    BCryptFloat __fCenterOffsetMin;
    public float m_fCenterOffsetMin {
        get {return __fCenterOffsetMin.val;}
        set {__fCenterOffsetMin.val = value;}
    }
    BCryptFloat __fCenterOffsetMax;
    public float m_fCenterOffsetMax {
        get {return __fCenterOffsetMax.val;}
        set {__fCenterOffsetMax.val = value;}
    }
    BCryptFloat __fCenterSpeedMin;
    public float m_fCenterSpeedMin {
        get {return __fCenterSpeedMin.val;}
        set {__fCenterSpeedMin.val = value;}
    }
    BCryptFloat __fCenterSpeedMax;
    public float m_fCenterSpeedMax {
        get {return __fCenterSpeedMax.val;}
        set {__fCenterSpeedMax.val = value;}
    }
    /// <summary>
    /// Move offset, move speed and move stay time follow the same min-then-max pattern, read in
    /// that order from the consecutive keys m25 to m30.
    /// </summary>
    BCryptFloat __fMoveOffsetMin;
    public float m_fMoveOffsetMin {
        get {return __fMoveOffsetMin.val;}
        set {__fMoveOffsetMin.val = value;}
    }
    BCryptFloat __fMoveOffsetMax;
    public float m_fMoveOffsetMax {
        get {return __fMoveOffsetMax.val;}
        set {__fMoveOffsetMax.val = value;}
    }
    BCryptFloat __fMoveSpeedMin;
    public float m_fMoveSpeedMin {
        get {return __fMoveSpeedMin.val;}
        set {__fMoveSpeedMin.val = value;}
    }
    BCryptFloat __fMoveSpeedMax;
    public float m_fMoveSpeedMax {
        get {return __fMoveSpeedMax.val;}
        set {__fMoveSpeedMax.val = value;}
    }
    BCryptFloat __fMoveStayTimeMin;
    public float m_fMoveStayTimeMin {
        get {return __fMoveStayTimeMin.val;}
        set {__fMoveStayTimeMin.val = value;}
    }
    BCryptFloat __fMoveStayTimeMax;
    public float m_fMoveStayTimeMax {
        get {return __fMoveStayTimeMax.val;}
        set {__fMoveStayTimeMax.val = value;}
    }
    /// <summary>
    /// Two ints from m31 and m32, stored as whole numbers with no range enforced here.
    /// </summary>
    BCryptInt __iZoomInJumpChance;
    public int m_iZoomInJumpChance {
        get {return __iZoomInJumpChance.val;}
        set {__iZoomInJumpChance.val = value;}
    }
    BCryptInt __iZoomInJumpChanceUp;
    public int m_iZoomInJumpChanceUp {
        get {return __iZoomInJumpChanceUp.val;}
        set {__iZoomInJumpChanceUp.val = value;}
    }
    /// <summary>
    /// Four fighting-pattern slots from m33 to m36, held as separate ints rather than an array, so
    /// code that walks through them has to name each of the four properties.
    /// </summary>
    BCryptInt __iFightingPattern1;
    public int m_iFightingPattern1 {
        get {return __iFightingPattern1.val;}
        set {__iFightingPattern1.val = value;}
    }
    BCryptInt __iFightingPattern2;
    public int m_iFightingPattern2 {
        get {return __iFightingPattern2.val;}
        set {__iFightingPattern2.val = value;}
    }
    BCryptInt __iFightingPattern3;
    public int m_iFightingPattern3 {
        get {return __iFightingPattern3.val;}
        set {__iFightingPattern3.val = value;}
    }
    BCryptInt __iFightingPattern4;
    public int m_iFightingPattern4 {
        get {return __iFightingPattern4.val;}
        set {__iFightingPattern4.val = value;}
    }
    BCryptInt __iLandingType;
    public int m_iLandingType {
        get {return __iLandingType.val;}
        set {__iLandingType.val = value;}
    }
    /// <summary>
    /// Quest distance bonuses from m38 and m39, both floats. Key m40 is not read before the
    /// jerking-fail block.
    /// </summary>
    BCryptFloat __fQuestDistDefaultBonus;
    public float m_fQuestDistDefaultBonus {
        get {return __fQuestDistDefaultBonus.val;}
        set {__fQuestDistDefaultBonus.val = value;}
    }
    BCryptFloat __fQuestDistAddBonus;
    public float m_fQuestDistAddBonus {
        get {return __fQuestDistAddBonus.val;}
        set {__fQuestDistAddBonus.val = value;}
    }
    /// <summary>
    /// Two parallel sets of jerking-fail values, suffixed _1 and _2, each holding a ratio, a
    /// tension and a run-away distance. They are read from m41 to m43 and from m44 to m46 and share
    /// no storage, so changing one set leaves the other as it was.
    /// </summary>
    BCryptFloat __fJerkingFail_1_Ratio;
    public float m_fJerkingFail_1_Ratio {
        get {return __fJerkingFail_1_Ratio.val;}
        set {__fJerkingFail_1_Ratio.val = value;}
    }
    BCryptFloat __fJerkingFail_1_Tension;
    public float m_fJerkingFail_1_Tension {
        get {return __fJerkingFail_1_Tension.val;}
        set {__fJerkingFail_1_Tension.val = value;}
    }
    BCryptFloat __fJerkingFail_1_RunAwayDist;
    public float m_fJerkingFail_1_RunAwayDist {
        get {return __fJerkingFail_1_RunAwayDist.val;}
        set {__fJerkingFail_1_RunAwayDist.val = value;}
    }
    BCryptFloat __fJerkingFail_2_Ratio;
    public float m_fJerkingFail_2_Ratio {
        get {return __fJerkingFail_2_Ratio.val;}
        set {__fJerkingFail_2_Ratio.val = value;}
    }
    BCryptFloat __fJerkingFail_2_Tension;
    public float m_fJerkingFail_2_Tension {
        get {return __fJerkingFail_2_Tension.val;}
        set {__fJerkingFail_2_Tension.val = value;}
    }
    BCryptFloat __fJerkingFail_2_RunAwayDist;
    public float m_fJerkingFail_2_RunAwayDist {
        get {return __fJerkingFail_2_RunAwayDist.val;}
        set {__fJerkingFail_2_RunAwayDist.val = value;}
    }
    /// <summary>
    /// m_iGrowthMinute and m_iGrowthMax come from m48 and m49; m47 is not read. Both are ints, so
    /// any conversion of a fractional value in the data is left to asInt or safeInt.
    /// </summary>
    BCryptInt __iGrowthMinute;
    public int m_iGrowthMinute {
        get {return __iGrowthMinute.val;}
        set {__iGrowthMinute.val = value;}
    }
    BCryptInt __iGrowthMax;
    public int m_iGrowthMax {
        get {return __iGrowthMax.val;}
        set {__iGrowthMax.val = value;}
    }
    /// <summary>
    /// Seven gold-per-growth ints, one for each suffix D, C, B, A, S, SS and SSS, read in that
    /// order from m51 to m57; m50 is not read. Because they are separate properties, a lookup by
    /// tier has to map the tier to one of these seven members itself.
    /// </summary>
    BCryptInt __iGoldPerGrowthD;
    public int m_iGoldPerGrowthD {
        get {return __iGoldPerGrowthD.val;}
        set {__iGoldPerGrowthD.val = value;}
    }
    BCryptInt __iGoldPerGrowthC;
    public int m_iGoldPerGrowthC {
        get {return __iGoldPerGrowthC.val;}
        set {__iGoldPerGrowthC.val = value;}
    }
    BCryptInt __iGoldPerGrowthB;
    public int m_iGoldPerGrowthB {
        get {return __iGoldPerGrowthB.val;}
        set {__iGoldPerGrowthB.val = value;}
    }
    BCryptInt __iGoldPerGrowthA;
    public int m_iGoldPerGrowthA {
        get {return __iGoldPerGrowthA.val;}
        set {__iGoldPerGrowthA.val = value;}
    }
    BCryptInt __iGoldPerGrowthS;
    public int m_iGoldPerGrowthS {
        get {return __iGoldPerGrowthS.val;}
        set {__iGoldPerGrowthS.val = value;}
    }
    BCryptInt __iGoldPerGrowthSS;
    public int m_iGoldPerGrowthSS {
        get {return __iGoldPerGrowthSS.val;}
        set {__iGoldPerGrowthSS.val = value;}
    }
    BCryptInt __iGoldPerGrowthSSS;
    public int m_iGoldPerGrowthSSS {
        get {return __iGoldPerGrowthSSS.val;}
        set {__iGoldPerGrowthSSS.val = value;}
    }
    /// <summary>
    /// An int from m58, the last integer key read.
    /// </summary>
    BCryptInt __iGrowthCompleteCash;
    public int m_iGrowthCompleteCash {
        get {return __iGrowthCompleteCash.val;}
        set {__iGrowthCompleteCash.val = value;}
    }
    /// <summary>
    /// Three more strings, from m59, m60 and m61. Together with m_strID and m_strModel they make
    /// five BCryptString fields in total.
    /// </summary>
    BCryptString __strModelPatch;
    public string m_strModelPatch {
        get {return __strModelPatch.val;}
        set {__strModelPatch.val = value;}
    }
    BCryptString __strSilhouette;
    public string m_strSilhouette {
        get {return __strSilhouette.val;}
        set {__strSilhouette.val = value;}
    }
    BCryptString __strHabitat;
    public string m_strHabitat {
        get {return __strHabitat.val;}
        set {__strHabitat.val = value;}
    }
    /// <summary>
    /// Seven grade floats from m62 to m68, kept as separate properties numbered 1 to 7. Nothing
    /// here sorts them or checks that they rise.
    /// </summary>
    BCryptFloat __fGrade1;
    public float m_fGrade1 {
        get {return __fGrade1.val;}
        set {__fGrade1.val = value;}
    }
    BCryptFloat __fGrade2;
    public float m_fGrade2 {
        get {return __fGrade2.val;}
        set {__fGrade2.val = value;}
    }
    BCryptFloat __fGrade3;
    public float m_fGrade3 {
        get {return __fGrade3.val;}
        set {__fGrade3.val = value;}
    }
    BCryptFloat __fGrade4;
    public float m_fGrade4 {
        get {return __fGrade4.val;}
        set {__fGrade4.val = value;}
    }
    BCryptFloat __fGrade5;
    public float m_fGrade5 {
        get {return __fGrade5.val;}
        set {__fGrade5.val = value;}
    }
    BCryptFloat __fGrade6;
    public float m_fGrade6 {
        get {return __fGrade6.val;}
        set {__fGrade6.val = value;}
    }
    BCryptFloat __fGrade7;
    public float m_fGrade7 {
        get {return __fGrade7.val;}
        set {__fGrade7.val = value;}
    }
    /// <summary>
    /// Fish book scale, X position, Y position and Z rotation come from m69 to m72, the last keys
    /// read. They are stored as four separate floats and are not combined into any vector in this
    /// class.
    /// </summary>
    BCryptFloat __fFishBookScale;
    public float m_fFishBookScale {
        get {return __fFishBookScale.val;}
        set {__fFishBookScale.val = value;}
    }
    BCryptFloat __fFishBookPosX;
    public float m_fFishBookPosX {
        get {return __fFishBookPosX.val;}
        set {__fFishBookPosX.val = value;}
    }
    BCryptFloat __fFishBookPosY;
    public float m_fFishBookPosY {
        get {return __fFishBookPosY.val;}
        set {__fFishBookPosY.val = value;}
    }
    BCryptFloat __fFishBookRotZ;
    public float m_fFishBookRotZ {
        get {return __fFishBookRotZ.val;}
        set {__fFishBookRotZ.val = value;}
    }
    /// <summary>
    /// Builds the record from a Json.Value by indexing it with string keys and converting each
    /// member with asString, asFloat or asInt. Its key-to-property table matches the JSONReadOnly
    /// constructor's, so both produce the same set of fields from the same record. For example, a
    /// record whose "m5" member is 30 yields an m_fMaxLength of 30.
    /// </summary>
    public FishData(Json.Value value)
    {
        // All 64 wrappers are created before any property is set, because each setter writes into
        // __name.val and so needs its wrapper already in place. An assignment moved above this
        // block would write through a field that has not yet received its wrapper. Every wrapper
        // gets the same argument, true.
        __strID = new BCryptString(true);
        __fMaxLength = new BCryptFloat(true);
        __fHalfWidthRatio = new BCryptFloat(true);
        __fHalfHeightRatio = new BCryptFloat(true);
        __iRareRate = new BCryptInt(true);
        __iNameCategory = new BCryptInt(true);
        __iPattern = new BCryptInt(true);
        __fStamina = new BCryptInt(true);
        __fMinJumpTime = new BCryptFloat(true);
        __fMaxJumpTime = new BCryptFloat(true);
        __fJumpPercent = new BCryptFloat(true);
        __fGold = new BCryptFloat(true);
        __fShell = new BCryptFloat(true);
        __strModel = new BCryptString(true);
        __fModelScale = new BCryptFloat(true);
        __fCenterOffsetMin = new BCryptFloat(true);
        __fCenterOffsetMax = new BCryptFloat(true);
        __fCenterSpeedMin = new BCryptFloat(true);
        __fCenterSpeedMax = new BCryptFloat(true);
        __fMoveOffsetMin = new BCryptFloat(true);
        __fMoveOffsetMax = new BCryptFloat(true);
        __fMoveSpeedMin = new BCryptFloat(true);
        __fMoveSpeedMax = new BCryptFloat(true);
        __fMoveStayTimeMin = new BCryptFloat(true);
        __fMoveStayTimeMax = new BCryptFloat(true);
        __iZoomInJumpChance = new BCryptInt(true);
        __iZoomInJumpChanceUp = new BCryptInt(true);
        __iFightingPattern1 = new BCryptInt(true);
        __iFightingPattern2 = new BCryptInt(true);
        __iFightingPattern3 = new BCryptInt(true);
        __iFightingPattern4 = new BCryptInt(true);
        __iLandingType = new BCryptInt(true);
        __fQuestDistDefaultBonus = new BCryptFloat(true);
        __fQuestDistAddBonus = new BCryptFloat(true);
        __fJerkingFail_1_Ratio = new BCryptFloat(true);
        __fJerkingFail_1_Tension = new BCryptFloat(true);
        __fJerkingFail_1_RunAwayDist = new BCryptFloat(true);
        __fJerkingFail_2_Ratio = new BCryptFloat(true);
        __fJerkingFail_2_Tension = new BCryptFloat(true);
        __fJerkingFail_2_RunAwayDist = new BCryptFloat(true);
        __iGrowthMinute = new BCryptInt(true);
        __iGrowthMax = new BCryptInt(true);
        __iGoldPerGrowthD = new BCryptInt(true);
        __iGoldPerGrowthC = new BCryptInt(true);
        __iGoldPerGrowthB = new BCryptInt(true);
        __iGoldPerGrowthA = new BCryptInt(true);
        __iGoldPerGrowthS = new BCryptInt(true);
        __iGoldPerGrowthSS = new BCryptInt(true);
        __iGoldPerGrowthSSS = new BCryptInt(true);
        __iGrowthCompleteCash = new BCryptInt(true);
        __strModelPatch = new BCryptString(true);
        __strSilhouette = new BCryptString(true);
        __strHabitat = new BCryptString(true);
        __fGrade1 = new BCryptFloat(true);
        __fGrade2 = new BCryptFloat(true);
        __fGrade3 = new BCryptFloat(true);
        __fGrade4 = new BCryptFloat(true);
        __fGrade5 = new BCryptFloat(true);
        __fGrade6 = new BCryptFloat(true);
        __fGrade7 = new BCryptFloat(true);
        __fFishBookScale = new BCryptFloat(true);
        __fFishBookPosX = new BCryptFloat(true);
        __fFishBookPosY = new BCryptFloat(true);
        __fFishBookRotZ = new BCryptFloat(true);

        // Keys run from m2 to m72 with gaps: m3, m4, m9, m20, m40, m47 and m50 are never read. A
        // new field therefore takes its key from the data format, not from its position in this
        // list. Each line uses the accessor that matches the property type: asString for the 5
        // strings, asInt for the 21 ints and asFloat for the 38 floats.
        m_strID = value["m2"].asString();
        m_fMaxLength = value["m5"].asFloat();
        m_fHalfWidthRatio = value["m6"].asFloat();
        m_fHalfHeightRatio = value["m7"].asFloat();
        m_iRareRate = value["m8"].asInt();
        m_iNameCategory = value["m10"].asInt();
        m_iPattern = value["m11"].asInt();
        m_fStamina = value["m12"].asInt();
        m_fMinJumpTime = value["m13"].asFloat();
        m_fMaxJumpTime = value["m14"].asFloat();
        m_fJumpPercent = value["m15"].asFloat();
        m_fGold = value["m16"].asFloat();
        m_fShell = value["m17"].asFloat();
        m_strModel = value["m18"].asString();
        m_fModelScale = value["m19"].asFloat();
        m_fCenterOffsetMin = value["m21"].asFloat();
        m_fCenterOffsetMax = value["m22"].asFloat();
        m_fCenterSpeedMin = value["m23"].asFloat();
        m_fCenterSpeedMax = value["m24"].asFloat();
        m_fMoveOffsetMin = value["m25"].asFloat();
        m_fMoveOffsetMax = value["m26"].asFloat();
        m_fMoveSpeedMin = value["m27"].asFloat();
        m_fMoveSpeedMax = value["m28"].asFloat();
        m_fMoveStayTimeMin = value["m29"].asFloat();
        m_fMoveStayTimeMax = value["m30"].asFloat();
        m_iZoomInJumpChance = value["m31"].asInt();
        m_iZoomInJumpChanceUp = value["m32"].asInt();
        m_iFightingPattern1 = value["m33"].asInt();
        m_iFightingPattern2 = value["m34"].asInt();
        m_iFightingPattern3 = value["m35"].asInt();
        m_iFightingPattern4 = value["m36"].asInt();
        m_iLandingType = value["m37"].asInt();
        m_fQuestDistDefaultBonus = value["m38"].asFloat();
        m_fQuestDistAddBonus = value["m39"].asFloat();
        m_fJerkingFail_1_Ratio = value["m41"].asFloat();
        m_fJerkingFail_1_Tension = value["m42"].asFloat();
        m_fJerkingFail_1_RunAwayDist = value["m43"].asFloat();
        m_fJerkingFail_2_Ratio = value["m44"].asFloat();
        m_fJerkingFail_2_Tension = value["m45"].asFloat();
        m_fJerkingFail_2_RunAwayDist = value["m46"].asFloat();
        m_iGrowthMinute = value["m48"].asInt();
        m_iGrowthMax = value["m49"].asInt();
        m_iGoldPerGrowthD = value["m51"].asInt();
        m_iGoldPerGrowthC = value["m52"].asInt();
        m_iGoldPerGrowthB = value["m53"].asInt();
        m_iGoldPerGrowthA = value["m54"].asInt();
        m_iGoldPerGrowthS = value["m55"].asInt();
        m_iGoldPerGrowthSS = value["m56"].asInt();
        m_iGoldPerGrowthSSS = value["m57"].asInt();
        m_iGrowthCompleteCash = value["m58"].asInt();
        m_strModelPatch = value["m59"].asString();
        m_strSilhouette = value["m60"].asString();
        m_strHabitat = value["m61"].asString();
        m_fGrade1 = value["m62"].asFloat();
        m_fGrade2 = value["m63"].asFloat();
        m_fGrade3 = value["m64"].asFloat();
        m_fGrade4 = value["m65"].asFloat();
        m_fGrade5 = value["m66"].asFloat();
        m_fGrade6 = value["m67"].asFloat();
        m_fGrade7 = value["m68"].asFloat();
        m_fFishBookScale = value["m69"].asFloat();
        m_fFishBookPosX = value["m70"].asFloat();
        m_fFishBookPosY = value["m71"].asFloat();
        m_fFishBookRotZ = value["m72"].asFloat();
    }
    /// <summary>
    /// Uses the same mapping as the Json.Value constructor, but reads through a JSONReadOnly with
    /// the safeStr, safeFloat and safeInt properties instead of method calls. Whatever those
    /// properties return for an absent or mistyped member is stored unchanged, since no check
    /// follows.
    /// </summary>
    public FishData(JSONReadOnly value)
    {
        // A second copy of the allocation block. It must list the same 64 wrappers, with the same
        // types, as the other constructors; otherwise the matching property would be set through a
        // wrapper this constructor never created.
        __strID = new BCryptString(true);
        __fMaxLength = new BCryptFloat(true);
        __fHalfWidthRatio = new BCryptFloat(true);
        __fHalfHeightRatio = new BCryptFloat(true);
        __iRareRate = new BCryptInt(true);
        __iNameCategory = new BCryptInt(true);
        __iPattern = new BCryptInt(true);
        __fStamina = new BCryptInt(true);
        __fMinJumpTime = new BCryptFloat(true);
        __fMaxJumpTime = new BCryptFloat(true);
        __fJumpPercent = new BCryptFloat(true);
        __fGold = new BCryptFloat(true);
        __fShell = new BCryptFloat(true);
        __strModel = new BCryptString(true);
        __fModelScale = new BCryptFloat(true);
        __fCenterOffsetMin = new BCryptFloat(true);
        __fCenterOffsetMax = new BCryptFloat(true);
        __fCenterSpeedMin = new BCryptFloat(true);
        __fCenterSpeedMax = new BCryptFloat(true);
        __fMoveOffsetMin = new BCryptFloat(true);
        __fMoveOffsetMax = new BCryptFloat(true);
        __fMoveSpeedMin = new BCryptFloat(true);
        __fMoveSpeedMax = new BCryptFloat(true);
        __fMoveStayTimeMin = new BCryptFloat(true);
        __fMoveStayTimeMax = new BCryptFloat(true);
        __iZoomInJumpChance = new BCryptInt(true);
        __iZoomInJumpChanceUp = new BCryptInt(true);
        __iFightingPattern1 = new BCryptInt(true);
        __iFightingPattern2 = new BCryptInt(true);
        __iFightingPattern3 = new BCryptInt(true);
        __iFightingPattern4 = new BCryptInt(true);
        __iLandingType = new BCryptInt(true);
        __fQuestDistDefaultBonus = new BCryptFloat(true);
        __fQuestDistAddBonus = new BCryptFloat(true);
        __fJerkingFail_1_Ratio = new BCryptFloat(true);
        __fJerkingFail_1_Tension = new BCryptFloat(true);
        __fJerkingFail_1_RunAwayDist = new BCryptFloat(true);
        __fJerkingFail_2_Ratio = new BCryptFloat(true);
        __fJerkingFail_2_Tension = new BCryptFloat(true);
        __fJerkingFail_2_RunAwayDist = new BCryptFloat(true);
        __iGrowthMinute = new BCryptInt(true);
        __iGrowthMax = new BCryptInt(true);
        __iGoldPerGrowthD = new BCryptInt(true);
        __iGoldPerGrowthC = new BCryptInt(true);
        __iGoldPerGrowthB = new BCryptInt(true);
        __iGoldPerGrowthA = new BCryptInt(true);
        __iGoldPerGrowthS = new BCryptInt(true);
        __iGoldPerGrowthSS = new BCryptInt(true);
        __iGoldPerGrowthSSS = new BCryptInt(true);
        __iGrowthCompleteCash = new BCryptInt(true);
        __strModelPatch = new BCryptString(true);
        __strSilhouette = new BCryptString(true);
        __strHabitat = new BCryptString(true);
        __fGrade1 = new BCryptFloat(true);
        __fGrade2 = new BCryptFloat(true);
        __fGrade3 = new BCryptFloat(true);
        __fGrade4 = new BCryptFloat(true);
        __fGrade5 = new BCryptFloat(true);
        __fGrade6 = new BCryptFloat(true);
        __fGrade7 = new BCryptFloat(true);
        __fFishBookScale = new BCryptFloat(true);
        __fFishBookPosX = new BCryptFloat(true);
        __fFishBookPosY = new BCryptFloat(true);
        __fFishBookRotZ = new BCryptFloat(true);

        // Keys and order match the first constructor line for line, from m2 first to m72 last.
        // When a key changes in the data format, it has to be changed in both lists.
        m_strID = value["m2"].safeStr;
        m_fMaxLength = value["m5"].safeFloat;
        m_fHalfWidthRatio = value["m6"].safeFloat;
        m_fHalfHeightRatio = value["m7"].safeFloat;
        m_iRareRate = value["m8"].safeInt;
        m_iNameCategory = value["m10"].safeInt;
        m_iPattern = value["m11"].safeInt;
        m_fStamina = value["m12"].safeInt;
        m_fMinJumpTime = value["m13"].safeFloat;
        m_fMaxJumpTime = value["m14"].safeFloat;
        m_fJumpPercent = value["m15"].safeFloat;
        m_fGold = value["m16"].safeFloat;
        m_fShell = value["m17"].safeFloat;
        m_strModel = value["m18"].safeStr;
        m_fModelScale = value["m19"].safeFloat;
        m_fCenterOffsetMin = value["m21"].safeFloat;
        m_fCenterOffsetMax = value["m22"].safeFloat;
        m_fCenterSpeedMin = value["m23"].safeFloat;
        m_fCenterSpeedMax = value["m24"].safeFloat;
        m_fMoveOffsetMin = value["m25"].safeFloat;
        m_fMoveOffsetMax = value["m26"].safeFloat;
        m_fMoveSpeedMin = value["m27"].safeFloat;
        m_fMoveSpeedMax = value["m28"].safeFloat;
        m_fMoveStayTimeMin = value["m29"].safeFloat;
        m_fMoveStayTimeMax = value["m30"].safeFloat;
        m_iZoomInJumpChance = value["m31"].safeInt;
        m_iZoomInJumpChanceUp = value["m32"].safeInt;
        m_iFightingPattern1 = value["m33"].safeInt;
        m_iFightingPattern2 = value["m34"].safeInt;
        m_iFightingPattern3 = value["m35"].safeInt;
        m_iFightingPattern4 = value["m36"].safeInt;
        m_iLandingType = value["m37"].safeInt;
        m_fQuestDistDefaultBonus = value["m38"].safeFloat;
        m_fQuestDistAddBonus = value["m39"].safeFloat;
        m_fJerkingFail_1_Ratio = value["m41"].safeFloat;
        m_fJerkingFail_1_Tension = value["m42"].safeFloat;
        m_fJerkingFail_1_RunAwayDist = value["m43"].safeFloat;
        m_fJerkingFail_2_Ratio = value["m44"].safeFloat;
        m_fJerkingFail_2_Tension = value["m45"].safeFloat;
        m_fJerkingFail_2_RunAwayDist = value["m46"].safeFloat;
        m_iGrowthMinute = value["m48"].safeInt;
        m_iGrowthMax = value["m49"].safeInt;
        m_iGoldPerGrowthD = value["m51"].safeInt;
        m_iGoldPerGrowthC = value["m52"].safeInt;
        m_iGoldPerGrowthB = value["m53"].safeInt;
        m_iGoldPerGrowthA = value["m54"].safeInt;
        m_iGoldPerGrowthS = value["m55"].safeInt;
        m_iGoldPerGrowthSS = value["m56"].safeInt;
        m_iGoldPerGrowthSSS = value["m57"].safeInt;
        m_iGrowthCompleteCash = value["m58"].safeInt;
        m_strModelPatch = value["m59"].safeStr;
        m_strSilhouette = value["m60"].safeStr;
        m_strHabitat = value["m61"].safeStr;
        m_fGrade1 = value["m62"].safeFloat;
        m_fGrade2 = value["m63"].safeFloat;
        m_fGrade3 = value["m64"].safeFloat;
        m_fGrade4 = value["m65"].safeFloat;
        m_fGrade5 = value["m66"].safeFloat;
        m_fGrade6 = value["m67"].safeFloat;
        m_fGrade7 = value["m68"].safeFloat;
        m_fFishBookScale = value["m69"].safeFloat;
        m_fFishBookPosX = value["m70"].safeFloat;
        m_fFishBookPosY = value["m71"].safeFloat;
        m_fFishBookRotZ = value["m72"].safeFloat;
    }
    /// <summary>
    /// Copy constructor: it gives the new instance its own freshly created wrappers and copies each
    /// value across through the properties. The source's wrapper objects are never assigned to this
    /// instance.
    /// </summary>
    public FishData(FishData data)
    {
        // Allocation comes first here too, because the assignments below go through the new
        // instance's setters.
        __strID = new BCryptString(true);
        __fMaxLength = new BCryptFloat(true);
        __fHalfWidthRatio = new BCryptFloat(true);
        __fHalfHeightRatio = new BCryptFloat(true);
        __iRareRate = new BCryptInt(true);
        __iNameCategory = new BCryptInt(true);
        __iPattern = new BCryptInt(true);
        __fStamina = new BCryptInt(true);
        __fMinJumpTime = new BCryptFloat(true);
        __fMaxJumpTime = new BCryptFloat(true);
        __fJumpPercent = new BCryptFloat(true);
        __fGold = new BCryptFloat(true);
        __fShell = new BCryptFloat(true);
        __strModel = new BCryptString(true);
        __fModelScale = new BCryptFloat(true);
        __fCenterOffsetMin = new BCryptFloat(true);
        __fCenterOffsetMax = new BCryptFloat(true);
        __fCenterSpeedMin = new BCryptFloat(true);
        __fCenterSpeedMax = new BCryptFloat(true);
        __fMoveOffsetMin = new BCryptFloat(true);
        __fMoveOffsetMax = new BCryptFloat(true);
        __fMoveSpeedMin = new BCryptFloat(true);
        __fMoveSpeedMax = new BCryptFloat(true);
        __fMoveStayTimeMin = new BCryptFloat(true);
        __fMoveStayTimeMax = new BCryptFloat(true);
        __iZoomInJumpChance = new BCryptInt(true);
        __iZoomInJumpChanceUp = new BCryptInt(true);
        __iFightingPattern1 = new BCryptInt(true);
        __iFightingPattern2 = new BCryptInt(true);
        __iFightingPattern3 = new BCryptInt(true);
        __iFightingPattern4 = new BCryptInt(true);
        __iLandingType = new BCryptInt(true);
        __fQuestDistDefaultBonus = new BCryptFloat(true);
        __fQuestDistAddBonus = new BCryptFloat(true);
        __fJerkingFail_1_Ratio = new BCryptFloat(true);
        __fJerkingFail_1_Tension = new BCryptFloat(true);
        __fJerkingFail_1_RunAwayDist = new BCryptFloat(true);
        __fJerkingFail_2_Ratio = new BCryptFloat(true);
        __fJerkingFail_2_Tension = new BCryptFloat(true);
        __fJerkingFail_2_RunAwayDist = new BCryptFloat(true);
        __iGrowthMinute = new BCryptInt(true);
        __iGrowthMax = new BCryptInt(true);
        __iGoldPerGrowthD = new BCryptInt(true);
        __iGoldPerGrowthC = new BCryptInt(true);
        __iGoldPerGrowthB = new BCryptInt(true);
        __iGoldPerGrowthA = new BCryptInt(true);
        __iGoldPerGrowthS = new BCryptInt(true);
        __iGoldPerGrowthSS = new BCryptInt(true);
        __iGoldPerGrowthSSS = new BCryptInt(true);
        __iGrowthCompleteCash = new BCryptInt(true);
        __strModelPatch = new BCryptString(true);
        __strSilhouette = new BCryptString(true);
        __strHabitat = new BCryptString(true);
        __fGrade1 = new BCryptFloat(true);
        __fGrade2 = new BCryptFloat(true);
        __fGrade3 = new BCryptFloat(true);
        __fGrade4 = new BCryptFloat(true);
        __fGrade5 = new BCryptFloat(true);
        __fGrade6 = new BCryptFloat(true);
        __fGrade7 = new BCryptFloat(true);
        __fFishBookScale = new BCryptFloat(true);
        __fFishBookPosX = new BCryptFloat(true);
        __fFishBookPosY = new BCryptFloat(true);
        __fFishBookRotZ = new BCryptFloat(true);

        // Each value passes from getter to setter: data.m_fMaxLength reads the source wrapper's
        // val, and m_fMaxLength writes it into this instance's wrapper. For example, if the source
        // holds 45.5 and the copy is later set to 50, that write goes into the copy's wrapper, not
        // the source's. Strings are copied as references, which needs no deep copy because C#
        // strings cannot be changed in place.
        m_strID = data.m_strID;
        m_fMaxLength = data.m_fMaxLength;
        m_fHalfWidthRatio = data.m_fHalfWidthRatio;
        m_fHalfHeightRatio = data.m_fHalfHeightRatio;
        m_iRareRate = data.m_iRareRate;
        m_iNameCategory = data.m_iNameCategory;
        m_iPattern = data.m_iPattern;
        m_fStamina = data.m_fStamina;
        m_fMinJumpTime = data.m_fMinJumpTime;
        m_fMaxJumpTime = data.m_fMaxJumpTime;
        m_fJumpPercent = data.m_fJumpPercent;
        m_fGold = data.m_fGold;
        m_fShell = data.m_fShell;
        m_strModel = data.m_strModel;
        m_fModelScale = data.m_fModelScale;
        m_fCenterOffsetMin = data.m_fCenterOffsetMin;
        m_fCenterOffsetMax = data.m_fCenterOffsetMax;
        m_fCenterSpeedMin = data.m_fCenterSpeedMin;
        m_fCenterSpeedMax = data.m_fCenterSpeedMax;
        m_fMoveOffsetMin = data.m_fMoveOffsetMin;
        m_fMoveOffsetMax = data.m_fMoveOffsetMax;
        m_fMoveSpeedMin = data.m_fMoveSpeedMin;
        m_fMoveSpeedMax = data.m_fMoveSpeedMax;
        m_fMoveStayTimeMin = data.m_fMoveStayTimeMin;
        m_fMoveStayTimeMax = data.m_fMoveStayTimeMax;
        m_iZoomInJumpChance = data.m_iZoomInJumpChance;
        m_iZoomInJumpChanceUp = data.m_iZoomInJumpChanceUp;
        m_iFightingPattern1 = data.m_iFightingPattern1;
        m_iFightingPattern2 = data.m_iFightingPattern2;
        m_iFightingPattern3 = data.m_iFightingPattern3;
        m_iFightingPattern4 = data.m_iFightingPattern4;
        m_iLandingType = data.m_iLandingType;
        m_fQuestDistDefaultBonus = data.m_fQuestDistDefaultBonus;
        m_fQuestDistAddBonus = data.m_fQuestDistAddBonus;
        m_fJerkingFail_1_Ratio = data.m_fJerkingFail_1_Ratio;
        m_fJerkingFail_1_Tension = data.m_fJerkingFail_1_Tension;
        m_fJerkingFail_1_RunAwayDist = data.m_fJerkingFail_1_RunAwayDist;
        m_fJerkingFail_2_Ratio = data.m_fJerkingFail_2_Ratio;
        m_fJerkingFail_2_Tension = data.m_fJerkingFail_2_Tension;
        m_fJerkingFail_2_RunAwayDist = data.m_fJerkingFail_2_RunAwayDist;
        m_iGrowthMinute = data.m_iGrowthMinute;
        m_iGrowthMax = data.m_iGrowthMax;
        m_iGoldPerGrowthD = data.m_iGoldPerGrowthD;
        m_iGoldPerGrowthC = data.m_iGoldPerGrowthC;
        m_iGoldPerGrowthB = data.m_iGoldPerGrowthB;
        m_iGoldPerGrowthA = data.m_iGoldPerGrowthA;
        m_iGoldPerGrowthS = data.m_iGoldPerGrowthS;
        m_iGoldPerGrowthSS = data.m_iGoldPerGrowthSS;
        m_iGoldPerGrowthSSS = data.m_iGoldPerGrowthSSS;
        m_iGrowthCompleteCash = data.m_iGrowthCompleteCash;
        m_strModelPatch = data.m_strModelPatch;
        m_strSilhouette = data.m_strSilhouette;
        m_strHabitat = data.m_strHabitat;
        m_fGrade1 = data.m_fGrade1;
        m_fGrade2 = data.m_fGrade2;
        m_fGrade3 = data.m_fGrade3;
        m_fGrade4 = data.m_fGrade4;
        m_fGrade5 = data.m_fGrade5;
        m_fGrade6 = data.m_fGrade6;
        m_fGrade7 = data.m_fGrade7;
        m_fFishBookScale = data.m_fFishBookScale;
        m_fFishBookPosX = data.m_fFishBookPosX;
        m_fFishBookPosY = data.m_fFishBookPosY;
        m_fFishBookRotZ = data.m_fFishBookRotZ;
        LoadSecond();
    }

    public void LoadSecond()
    {
    }
}
