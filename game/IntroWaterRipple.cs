/// <summary>
/// Water ripple on the intro movie's main camera. It is the scene ripple: outside the fishing
/// scenes it simply switches itself off when faded.
/// </summary>
public class IntroWaterRipple : WaterRipple
{
}
