using UnityEngine;

public class StunDamage
{
	// bronze, silver, gold, platinum, diamond, stage, epic, legend, christmas, mermaid, white, green, angel, cloud, event
	public static readonly float[] fValue = { 10.0f, 10.0f, 15.0f, 20.0f, 25.0f, 30.0f, 30.0f, 50.0f, 80.0f, 100.0f, 0.0f, 0.0f, 100.0f, 100.0f, 0.0f };
}
