/// <summary>
/// Four holders of season-two combat numbers: user stats, fish stats, booster stats and user stat
/// levels. Each stored value sits in a private BCryptFloat or BCryptInt built with true, and its
/// public property only reads or writes that wrapper's val, so callers see plain floats and ints.
/// TargetFishInfo keeps one user, one fish and one booster instance in static fields and swaps in
/// fresh ones in ClearSeason2Status. Each ToString joins the current values into one line for
/// logging.
/// </summary>
public class Season2StatusUser
{
	/// <summary>
	/// StatType numbers the four user stats in declaration order, CriticalDamage = 1 through
	/// Stamina = 4; All (0) and End (5) bracket them, so a loop from All + 1 up to but not
	/// including End visits each stat once.
	/// </summary>
	public enum StatType
	{
		All = 0,
		CriticalDamage,				// 크리티컬 데미지	DT_STAT_2_USER_CRITICAL_DAMAGE
		CriticalChance,				// 크리티컬 확률	DT_STAT_2_USER_CRITICAL_CHANCE
		HitRate,					// 히트 확률		DT_STAT_2_USER_HIT_RATE
		Stamina,					// 지구력(HP)		DT_STAT_2_USER_STAMINA		
		End
	}

	BCryptFloat			__fCriticalChance = new BCryptFloat(true);
	public float		m_fCriticalChance
	{
		get
		{
			return __fCriticalChance.val;
		}
		set
		{
			__fCriticalChance.val = value;
		}
	}

	BCryptFloat			__fCriticalDamage = new BCryptFloat(true);
	public float		m_fCriticalDamage
	{
		get
		{
			return __fCriticalDamage.val;
		}
		set
		{
			__fCriticalDamage.val = value;
		}
	}

	BCryptFloat			__fHitRate = new BCryptFloat(true);
	/// <summary>
	/// 0 ~ 1 
	/// </summary>
	public float		m_fHitRate
	{
		get
		{
			return __fHitRate.val;
		}
		set
		{
			__fHitRate.val = value;
		}
	}

	BCryptFloat __fStamina = new BCryptFloat(true);
	public float		m_fStamina
	{
		get
		{
			return __fStamina.val;
		}
		set
		{
			__fStamina.val = value;
		}
	}

	/// <summary>
	/// Joins the four stats with short labels, e.g. "cri chance=0.1, cri damage=1.5, hit rate=0.9,
	/// stamina=100"; float-to-string concatenation uses the current culture's number format.
	/// </summary>
	public override string ToString()
	{
		string s1 = "cri chance=" + m_fCriticalChance;
		string s2 = ", cri damage=" + m_fCriticalDamage;
		string s3 = ", hit rate=" + m_fHitRate;
		string s4 = ", stamina=" + m_fStamina;
		return s1 + s2 + s3 + s4;
	}
}

/// <summary>
/// Fish-side stats; TargetFishInfo reads attack, dodge, critical dodge and defense from its
/// m_statusFish instance through its m_fFishNormalAttackPower, m_fFishNormalAttackAvoid,
/// m_fFishCriticalAvoid and m_fFishNormalDefense properties.
/// </summary>
public class Season2StatusFish
{
	BCryptFloat			__fAttack = new BCryptFloat(true);
	public float		m_fAttack
	{
		get
		{
			return __fAttack.val;
		}
		set
		{
			__fAttack.val = value;
		}
	}

	BCryptFloat			__fCriticalDodge = new BCryptFloat(true);
	public float		m_fCriticalDodge
	{
		get
		{
			return __fCriticalDodge.val;
		}
		set
		{
			__fCriticalDodge.val = value;
		}
	}

	BCryptFloat			__fDefense = new BCryptFloat(true);
	public float		m_fDefense
	{
		get
		{
			return __fDefense.val;
		}
		set
		{
			__fDefense.val = value;
		}
	}

	BCryptFloat			__fDodge = new BCryptFloat(true);
	public float		m_fDodge
	{
		get
		{
			return __fDodge.val;
		}
		set
		{
			__fDodge.val = value;
		}
	}

	public override string ToString()
	{
		string s1 = "attack=" + m_fAttack;
		string s2 = ", cri dodge=" + m_fCriticalDodge;
		string s3 = ", ndefense=" + m_fDefense;
		string s4 = ", dodge=" + m_fDodge;
		return s1 + s2 + s3 + s4;
	}
}

/// <summary>
/// Booster values: damage, stun and related figures plus the same four stat names the user holder
/// has, kept as separate fields rather than shared with the user instance.
/// </summary>
public class Season2StatusBooster
{
	BCryptFloat	__fDamage = new BCryptFloat(true);
	public float	m_fDamage
	{
		get
		{
			return __fDamage.val;
		}
		set
		{
			__fDamage.val = value;
		}
	}

	BCryptFloat	__fStun = new BCryptFloat(true);
	public float m_fStun
	{
		get
		{
			return __fStun.val;
		}
		set
		{
			__fStun.val = value;
		}
	}

	BCryptFloat	__fStunDamage = new BCryptFloat(true);
	public float	m_fStunDamage
	{
		get
		{
			return __fStunDamage.val;
		}
		set
		{
			__fStunDamage.val = value;
		}
	}

	BCryptFloat	__fNamedDamage	= new BCryptFloat(true);
	public float	m_fNamedDamage
	{
		get
		{
			return __fNamedDamage.val;
		}
		set
		{
			__fNamedDamage.val = value;
		}
	}

	BCryptFloat	__fFixedDamage = new BCryptFloat(true);
	public float	m_fFixedDamage
	{
		get
		{
			return __fFixedDamage.val;
		}
		set
		{
			__fFixedDamage.val = value;
		}
	}

	BCryptFloat	__fCriticalChance = new BCryptFloat(true);
	public float	m_fCriticalChance
	{
		get
		{
			return __fCriticalChance.val;
		}
		set
		{
			__fCriticalChance.val = value;
		}
	}

	BCryptFloat	__fCriticalDamage = new BCryptFloat(true);
	public float	m_fCriticalDamage
	{
		get
		{
			return __fCriticalDamage.val;
		}
		set
		{
			__fCriticalDamage.val = value;
		}
	}

	BCryptFloat	__fHitRate = new BCryptFloat(true);
	public float	m_fHitRate
	{
		get
		{
			return __fHitRate.val;
		}
		set
		{
			__fHitRate.val = value;
		}
	}

	BCryptFloat	__fStamina = new BCryptFloat(true);
	public float m_fStamina
	{
		get
		{
			return __fStamina.val;
		}
		set
		{
			__fStamina.val = value;
		}
	}

	/// <summary>
	/// Here each label is the property name itself, so the line reads "m_fDamage=..., m_fStun=...,
	/// m_fNamedDamage=..." and continues in the order written.
	/// </summary>
	public override string ToString()
	{
		string s1 = "m_fDamage=" + m_fDamage;
		string s2 = ", m_fStun=" + m_fStun;
		string s3 = ", m_fNamedDamage=" + m_fNamedDamage;
		string s4 = ", m_fFixedDamage=" + m_fFixedDamage;
		string s5 = ", m_fCriticalChance=" + m_fCriticalChance;
		string s6 = ", m_fCriticalDamage=" + m_fCriticalDamage;
		string s7 = ", m_fHitRate=" + m_fHitRate;
		string s8 = ", m_fStamina=" + m_fStamina;
		return s1 + s2 + s3 + s4 + s5 + s6 + s7 + s8;
	}
}

/// <summary>
/// Integer levels: one overall level plus one level per user stat, each in a BCryptInt; m_strID and
/// m_strNextID depend on the overall level alone.
/// </summary>
public class Season2StatusUserLevel
{
	BCryptInt	__iLevel = new BCryptInt(true);
	public int	m_iLevel
	{
		get
		{
			return __iLevel.val;
		}
		set
		{
			__iLevel.val = value;
		}
	}

	BCryptInt	__iCriticalChanceLevel = new BCryptInt(true);
	public int	m_iCriticalChanceLevel
	{
		get
		{
			return __iCriticalChanceLevel.val;
		}
		set
		{
			__iCriticalChanceLevel.val = value;
		}
	}

	BCryptInt	__iCriticalDamageLevel = new BCryptInt(true);
	public int	m_iCriticalDamageLevel
	{
		get
		{
			return __iCriticalDamageLevel.val;
		}
		set
		{
			__iCriticalDamageLevel.val = value;
		}
	}

	BCryptInt	__iHitRateLevel = new BCryptInt(true);
	public int	m_iHitRateLevel
	{
		get
		{
			return __iHitRateLevel.val;
		}
		set
		{
			__iHitRateLevel.val = value;
		}
	}

	BCryptInt	__iStaminaLevel = new BCryptInt(true);
	public int	m_iStaminaLevel
	{
		get
		{
			return __iStaminaLevel.val;
		}
		set
		{
			__iStaminaLevel.val = value;
		}
	}

	/// <summary>
	/// Zero-pads the level to at least four digits: level 7 gives "As_0007_01", while level 12345
	/// gives "As_12345_01" because the format pads but never truncates.
	/// </summary>
	public string	m_strID
	{
		get
		{
			return string.Format("As_{0:0000}_01", m_iLevel);
		}
	}

	/// <summary>
	/// Same pattern for the following level, so level 7 gives "As_0008_01"; at int.MaxValue the
	/// addition wraps to int.MinValue in an unchecked context.
	/// </summary>
	public string	m_strNextID
	{
		get
		{
			return string.Format("As_{0:0000}_01", m_iLevel + 1);
		}
	}

	/// <summary>
	/// Prints the overall level, then critical chance, critical damage, hit rate and stamina
	/// levels; this is not StatType's order, which lists critical damage first.
	/// </summary>
	public override string ToString()
	{
		string s1 = "level=" + m_iLevel;
		string s2 = ", cri chance lv=" + m_iCriticalChanceLevel;
		string s3 = ", cri damage lv=" + m_iCriticalDamageLevel;
		string s4 = ", hit rate lv=" + m_iHitRateLevel;
		string s5 = ", stamina lv=" + m_iStaminaLevel;
		return s1 + s2 + s3 + s4 + s5;
	}
}
