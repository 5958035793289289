/// <summary>
/// Stamina alpha phases Zero, FadeIn, Delay, FadeOut and Full at 0-4; End is 5.
/// </summary>
public enum UI_STAMINA_ALPHA_STATE
{
	ALPHA_STATE_ZERO,
	ALPHA_STATE_FADEIN,
	ALPHA_STATE_DELAY,
	ALPHA_STATE_FADEOUT,
	ALPHA_STATE_FULL,
	End
}
