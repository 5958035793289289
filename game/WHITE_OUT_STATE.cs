/// <summary>
/// White-out states 0-6, with separate BigFish start and hold phases.
/// </summary>
public enum WHITE_OUT_STATE
{
	Idle,
	StartWhiteOut,
	WhiteOut,
	DecreaseWhiteOut,
	BigFishStartWhiteOut,
	BigFishWhiteOut,
	Dismiss
}
