/*
 * Holds one fish's table row: a number, a fish ID and a swim-type number, paired Min and Max
 * values for rotation timing, right, left, rotate duration, velocity and speed duration, and
 * scale, range, velocity, animation and info-view position and rotation values. Each value lives
 * in a private BCrypt wrapper object and is reached only through a public property whose getter
 * and setter forward to that wrapper's val. Two constructors fill the properties from a parsed
 * JSON object by short keys, one from Json.Value and one from JSONReadOnly, and a third copies
 * another instance property by property. Every constructor must build all wrappers before any
 * property is assigned, because each setter writes through its wrapper.
 */
using Json;

public class AquaFishData {
    /// <summary>
    /// Backing store for every public property below, with one wrapper per value: BCryptInt for the
    /// number and swim type, BCryptString for the two text values, and BCryptFloat for the rest.
    /// The fields start null and are assigned only in the constructors, so code added to this class
    /// must not touch a property before its wrapper exists.
    /// </summary>
    private BCryptInt __iNO;
    private BCryptString __strFishID;
    private BCryptInt __eSwimType;
    private BCryptFloat __fNextRotateTimeMin;
    private BCryptFloat __fNextRotateTimeMax;
    private BCryptFloat __fRightMin;
    private BCryptFloat __fRightMax;
    private BCryptFloat __fLeftMin;
    private BCryptFloat __fLeftMax;
    private BCryptFloat __fRotateDurationTimeMin;
    private BCryptFloat __fRotateDurationTimeMax;
    private BCryptFloat __fVelocityMin;
    private BCryptFloat __fVelocityMax;
    private BCryptFloat __fFishScale;
    private BCryptString __strFishCenterPos;
    private BCryptFloat __fRange;
    private BCryptFloat __fSpeedDurationTimeMin;
    private BCryptFloat __fSpeedDurationTimeMax;
    private BCryptFloat __fDefaultVelocity;
    private BCryptFloat __fEscapeVelocityRatio;
    private BCryptFloat __fAnimationSpeed;
    private BCryptFloat __fFishInfoScale;
    private BCryptFloat __fFishInfoPosX;
    private BCryptFloat __fFishInfoPosY;
    private BCryptFloat __fFishInfoPosZ;
    private BCryptFloat __fFishInfoRotX;
    private BCryptFloat __fFishInfoRotY;
    private BCryptFloat __fFishInfoRotZ;
    private BCryptFloat __fFishBaseLength;

    /// <summary>
    /// A plain public field kept outside the wrapped storage. It starts as Vector3.zero and none of
    /// the three constructors assign it, so it is not filled from m_strFishCenterPos here and it is
    /// not carried over by the copy constructor.
    /// </summary>
    public UnityEngine.Vector3 m_v3FishCenterPos = UnityEngine.Vector3.zero;

    /// <summary>
    /// Reads a Json.Value row. The keys are positional names rather than field names, so the
    /// mapping below is the only record of which key feeds which property. Key m3 is not read, and
    /// the swim type comes from m4. Behaviour for a missing or mistyped key is decided by asInt,
    /// asString and asFloat, not by this class.
    /// </summary>
    public AquaFishData(Json.Value value) {
        // The wrappers are created first. Each property setter below writes into its wrapper's
        // val, so assigning a property before this block would dereference a null field.
        __iNO = new BCryptInt(true);
        __strFishID = new BCryptString(true);
        __eSwimType = new BCryptInt(true);
        __fNextRotateTimeMin = new BCryptFloat(true);
        __fNextRotateTimeMax = new BCryptFloat(true);
        __fRightMin = new BCryptFloat(true);
        __fRightMax = new BCryptFloat(true);
        __fLeftMin = new BCryptFloat(true);
        __fLeftMax = new BCryptFloat(true);
        __fRotateDurationTimeMin = new BCryptFloat(true);
        __fRotateDurationTimeMax = new BCryptFloat(true);
        __fVelocityMin = new BCryptFloat(true);
        __fVelocityMax = new BCryptFloat(true);
        __fFishScale = new BCryptFloat(true);
        __strFishCenterPos = new BCryptString(true);
        __fRange = new BCryptFloat(true);
        __fSpeedDurationTimeMin = new BCryptFloat(true);
        __fSpeedDurationTimeMax = new BCryptFloat(true);
        __fDefaultVelocity = new BCryptFloat(true);
        __fEscapeVelocityRatio = new BCryptFloat(true);
        __fAnimationSpeed = new BCryptFloat(true);
        __fFishInfoScale = new BCryptFloat(true);
        __fFishInfoPosX = new BCryptFloat(true);
        __fFishInfoPosY = new BCryptFloat(true);
        __fFishInfoPosZ = new BCryptFloat(true);
        __fFishInfoRotX = new BCryptFloat(true);
        __fFishInfoRotY = new BCryptFloat(true);
        __fFishInfoRotZ = new BCryptFloat(true);
        __fFishBaseLength = new BCryptFloat(true);
        // Keys run m1, m2, then m4 through m30 in declaration order. Adding a column means adding
        // a wrapper field, a property, and an assignment in each of the three constructors.
        this.m_iNO = value["m1"].asInt();
        this.m_strFishID = value["m2"].asString();
        this.m_eSwimType = value["m4"].asInt();
        // Each Min/Max pair is read as two independent values. Nothing in this class checks that
        // the minimum does not exceed the maximum.
        this.m_fNextRotateTimeMin = value["m5"].asFloat();
        this.m_fNextRotateTimeMax = value["m6"].asFloat();
        this.m_fRightMin = value["m7"].asFloat();
        this.m_fRightMax = value["m8"].asFloat();
        this.m_fLeftMin = value["m9"].asFloat();
        this.m_fLeftMax = value["m10"].asFloat();
        this.m_fRotateDurationTimeMin = value["m11"].asFloat();
        this.m_fRotateDurationTimeMax = value["m12"].asFloat();
        this.m_fVelocityMin = value["m13"].asFloat();
        this.m_fVelocityMax = value["m14"].asFloat();
        this.m_fFishScale = value["m15"].asFloat();
        // The centre position arrives as a string and is stored as is. It is not parsed into a
        // vector anywhere in this class.
        this.m_strFishCenterPos = value["m16"].asString();
        this.m_fRange = value["m17"].asFloat();
        this.m_fSpeedDurationTimeMin = value["m18"].asFloat();
        this.m_fSpeedDurationTimeMax = value["m19"].asFloat();
        this.m_fDefaultVelocity = value["m20"].asFloat();
        this.m_fEscapeVelocityRatio = value["m21"].asFloat();
        this.m_fAnimationSpeed = value["m22"].asFloat();
        this.m_fFishInfoScale = value["m23"].asFloat();
        // Position and rotation come from separate keys, one float per axis: m24 to m26 for
        // position and m27 to m29 for rotation.
        this.m_fFishInfoPosX = value["m24"].asFloat();
        this.m_fFishInfoPosY = value["m25"].asFloat();
        this.m_fFishInfoPosZ = value["m26"].asFloat();
        this.m_fFishInfoRotX = value["m27"].asFloat();
        this.m_fFishInfoRotY = value["m28"].asFloat();
        this.m_fFishInfoRotZ = value["m29"].asFloat();
        this.m_fFishBaseLength = value["m30"].asFloat();
    }
    /// <summary>
    /// Uses the same key mapping as the Json.Value constructor, but reads through JSONReadOnly's
    /// safeInt, safeStr and safeFloat members. Both constructors must be kept in step when a key
    /// changes.
    /// </summary>
    public AquaFishData(JSONReadOnly value) {
        __iNO = new BCryptInt(true);
        __strFishID = new BCryptString(true);
        __eSwimType = new BCryptInt(true);
        __fNextRotateTimeMin = new BCryptFloat(true);
        __fNextRotateTimeMax = new BCryptFloat(true);
        __fRightMin = new BCryptFloat(true);
        __fRightMax = new BCryptFloat(true);
        __fLeftMin = new BCryptFloat(true);
        __fLeftMax = new BCryptFloat(true);
        __fRotateDurationTimeMin = new BCryptFloat(true);
        __fRotateDurationTimeMax = new BCryptFloat(true);
        __fVelocityMin = new BCryptFloat(true);
        __fVelocityMax = new BCryptFloat(true);
        __fFishScale = new BCryptFloat(true);
        __strFishCenterPos = new BCryptString(true);
        __fRange = new BCryptFloat(true);
        __fSpeedDurationTimeMin = new BCryptFloat(true);
        __fSpeedDurationTimeMax = new BCryptFloat(true);
        __fDefaultVelocity = new BCryptFloat(true);
        __fEscapeVelocityRatio = new BCryptFloat(true);
        __fAnimationSpeed = new BCryptFloat(true);
        __fFishInfoScale = new BCryptFloat(true);
        __fFishInfoPosX = new BCryptFloat(true);
        __fFishInfoPosY = new BCryptFloat(true);
        __fFishInfoPosZ = new BCryptFloat(true);
        __fFishInfoRotX = new BCryptFloat(true);
        __fFishInfoRotY = new BCryptFloat(true);
        __fFishInfoRotZ = new BCryptFloat(true);
        __fFishBaseLength = new BCryptFloat(true);
        this.m_iNO = value["m1"].safeInt;
        this.m_strFishID = value["m2"].safeStr;
        this.m_eSwimType = value["m4"].safeInt;
        this.m_fNextRotateTimeMin = value["m5"].safeFloat;
        this.m_fNextRotateTimeMax = value["m6"].safeFloat;
        this.m_fRightMin = value["m7"].safeFloat;
        this.m_fRightMax = value["m8"].safeFloat;
        this.m_fLeftMin = value["m9"].safeFloat;
        this.m_fLeftMax = value["m10"].safeFloat;
        this.m_fRotateDurationTimeMin = value["m11"].safeFloat;
        this.m_fRotateDurationTimeMax = value["m12"].safeFloat;
        this.m_fVelocityMin = value["m13"].safeFloat;
        this.m_fVelocityMax = value["m14"].safeFloat;
        this.m_fFishScale = value["m15"].safeFloat;
        this.m_strFishCenterPos = value["m16"].safeStr;
        this.m_fRange = value["m17"].safeFloat;
        this.m_fSpeedDurationTimeMin = value["m18"].safeFloat;
        this.m_fSpeedDurationTimeMax = value["m19"].safeFloat;
        this.m_fDefaultVelocity = value["m20"].safeFloat;
        this.m_fEscapeVelocityRatio = value["m21"].safeFloat;
        this.m_fAnimationSpeed = value["m22"].safeFloat;
        this.m_fFishInfoScale = value["m23"].safeFloat;
        this.m_fFishInfoPosX = value["m24"].safeFloat;
        this.m_fFishInfoPosY = value["m25"].safeFloat;
        this.m_fFishInfoPosZ = value["m26"].safeFloat;
        this.m_fFishInfoRotX = value["m27"].safeFloat;
        this.m_fFishInfoRotY = value["m28"].safeFloat;
        this.m_fFishInfoRotZ = value["m29"].safeFloat;
        this.m_fFishBaseLength = value["m30"].safeFloat;
    }
    /// <summary>
    /// Copy constructor. It gives the new instance its own set of wrappers, then copies each value
    /// from the source's getters into this instance's setters. The values are ints, floats and
    /// immutable strings held in fresh wrappers, so later changes to either instance do not show in
    /// the other.
    /// </summary>
    public AquaFishData(AquaFishData data) {
        __iNO = new BCryptInt(true);
        __strFishID = new BCryptString(true);
        __eSwimType = new BCryptInt(true);
        __fNextRotateTimeMin = new BCryptFloat(true);
        __fNextRotateTimeMax = new BCryptFloat(true);
        __fRightMin = new BCryptFloat(true);
        __fRightMax = new BCryptFloat(true);
        __fLeftMin = new BCryptFloat(true);
        __fLeftMax = new BCryptFloat(true);
        __fRotateDurationTimeMin = new BCryptFloat(true);
        __fRotateDurationTimeMax = new BCryptFloat(true);
        __fVelocityMin = new BCryptFloat(true);
        __fVelocityMax = new BCryptFloat(true);
        __fFishScale = new BCryptFloat(true);
        __strFishCenterPos = new BCryptString(true);
        __fRange = new BCryptFloat(true);
        __fSpeedDurationTimeMin = new BCryptFloat(true);
        __fSpeedDurationTimeMax = new BCryptFloat(true);
        __fDefaultVelocity = new BCryptFloat(true);
        __fEscapeVelocityRatio = new BCryptFloat(true);
        __fAnimationSpeed = new BCryptFloat(true);
        __fFishInfoScale = new BCryptFloat(true);
        __fFishInfoPosX = new BCryptFloat(true);
        __fFishInfoPosY = new BCryptFloat(true);
        __fFishInfoPosZ = new BCryptFloat(true);
        __fFishInfoRotX = new BCryptFloat(true);
        __fFishInfoRotY = new BCryptFloat(true);
        __fFishInfoRotZ = new BCryptFloat(true);
        __fFishBaseLength = new BCryptFloat(true);
        // The source must be non-null, because the first getter call on it would otherwise throw.
        this.m_iNO = data.m_iNO;
        this.m_strFishID = data.m_strFishID;
        this.m_eSwimType = data.m_eSwimType;
        this.m_fNextRotateTimeMin = data.m_fNextRotateTimeMin;
        this.m_fNextRotateTimeMax = data.m_fNextRotateTimeMax;
        this.m_fRightMin = data.m_fRightMin;
        this.m_fRightMax = data.m_fRightMax;
        this.m_fLeftMin = data.m_fLeftMin;
        this.m_fLeftMax = data.m_fLeftMax;
        this.m_fRotateDurationTimeMin = data.m_fRotateDurationTimeMin;
        this.m_fRotateDurationTimeMax = data.m_fRotateDurationTimeMax;
        this.m_fVelocityMin = data.m_fVelocityMin;
        this.m_fVelocityMax = data.m_fVelocityMax;
        this.m_fFishScale = data.m_fFishScale;
        this.m_strFishCenterPos = data.m_strFishCenterPos;
        this.m_fRange = data.m_fRange;
        this.m_fSpeedDurationTimeMin = data.m_fSpeedDurationTimeMin;
        this.m_fSpeedDurationTimeMax = data.m_fSpeedDurationTimeMax;
        this.m_fDefaultVelocity = data.m_fDefaultVelocity;
        this.m_fEscapeVelocityRatio = data.m_fEscapeVelocityRatio;
        this.m_fAnimationSpeed = data.m_fAnimationSpeed;
        this.m_fFishInfoScale = data.m_fFishInfoScale;
        this.m_fFishInfoPosX = data.m_fFishInfoPosX;
        this.m_fFishInfoPosY = data.m_fFishInfoPosY;
        this.m_fFishInfoPosZ = data.m_fFishInfoPosZ;
        this.m_fFishInfoRotX = data.m_fFishInfoRotX;
        this.m_fFishInfoRotY = data.m_fFishInfoRotY;
        this.m_fFishInfoRotZ = data.m_fFishInfoRotZ;
        this.m_fFishBaseLength = data.m_fFishBaseLength;
        // LoadSecond runs only on this path, after every property is set; the JSON constructors
        // never call it. Its body is empty here, so any logic added to it would run for copies but
        // not for freshly parsed rows.
        LoadSecond();
    }

    /// <summary>
    /// Every property has the same shape, with no validation or caching: it only reads or writes
    /// the matching wrapper's val. Apart from m_v3FishCenterPos, these properties are the class's
    /// only public access to its values.
    /// </summary>
    public int m_iNO { get {return __iNO.val;} set {__iNO.val = value;} }
    public string m_strFishID { get {return __strFishID.val;} set {__strFishID.val = value;} }
    /// <summary>
    /// The swim type is kept as a plain int. This class does not restrict it to any set of values.
    /// </summary>
    public int m_eSwimType { get {return __eSwimType.val;} set {__eSwimType.val = value;} }
    public float m_fNextRotateTimeMin { get {return __fNextRotateTimeMin.val;} set {__fNextRotateTimeMin.val = value;} }
    public float m_fNextRotateTimeMax { get {return __fNextRotateTimeMax.val;} set {__fNextRotateTimeMax.val = value;} }
    public float m_fRightMin { get {return __fRightMin.val;} set {__fRightMin.val = value;} }
    public float m_fRightMax { get {return __fRightMax.val;} set {__fRightMax.val = value;} }
    public float m_fLeftMin { get {return __fLeftMin.val;} set {__fLeftMin.val = value;} }
    public float m_fLeftMax { get {return __fLeftMax.val;} set {__fLeftMax.val = value;} }
    public float m_fRotateDurationTimeMin { get {return __fRotateDurationTimeMin.val;} set {__fRotateDurationTimeMin.val = value;} }
    public float m_fRotateDurationTimeMax { get {return __fRotateDurationTimeMax.val;} set {__fRotateDurationTimeMax.val = value;} }
    public float m_fVelocityMin { get {return __fVelocityMin.val;} set {__fVelocityMin.val = value;} }
    public float m_fVelocityMax { get {return __fVelocityMax.val;} set {__fVelocityMax.val = value;} }
    public float m_fFishScale { get {return __fFishScale.val;} set {__fFishScale.val = value;} }
    public string m_strFishCenterPos { get {return __strFishCenterPos.val;} set {__strFishCenterPos.val = value;} }
    public float m_fRange { get {return __fRange.val;} set {__fRange.val = value;} }
    public float m_fSpeedDurationTimeMin { get {return __fSpeedDurationTimeMin.val;} set {__fSpeedDurationTimeMin.val = value;} }
    public float m_fSpeedDurationTimeMax { get {return __fSpeedDurationTimeMax.val;} set {__fSpeedDurationTimeMax.val = value;} }
    public float m_fDefaultVelocity { get {return __fDefaultVelocity.val;} set {__fDefaultVelocity.val = value;} }
    public float m_fEscapeVelocityRatio { get {return __fEscapeVelocityRatio.val;} set {__fEscapeVelocityRatio.val = value;} }
    public float m_fAnimationSpeed { get {return __fAnimationSpeed.val;} set {__fAnimationSpeed.val = value;} }
    public float m_fFishInfoScale { get {return __fFishInfoScale.val;} set {__fFishInfoScale.val = value;} }
    public float m_fFishInfoPosX { get {return __fFishInfoPosX.val;} set {__fFishInfoPosX.val = value;} }
    public float m_fFishInfoPosY { get {return __fFishInfoPosY.val;} set {__fFishInfoPosY.val = value;} }
    public float m_fFishInfoPosZ { get {return __fFishInfoPosZ.val;} set {__fFishInfoPosZ.val = value;} }
    public float m_fFishInfoRotX { get {return __fFishInfoRotX.val;} set {__fFishInfoRotX.val = value;} }
    public float m_fFishInfoRotY { get {return __fFishInfoRotY.val;} set {__fFishInfoRotY.val = value;} }
    public float m_fFishInfoRotZ { get {return __fFishInfoRotZ.val;} set {__fFishInfoRotZ.val = value;} }
    public float m_fFishBaseLength { get {return __fFishBaseLength.val;} set {__fFishBaseLength.val = value;} }
    public void LoadSecond() {}
}
