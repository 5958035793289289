/// <summary>
/// One fight sample; SetLastFightingPlayScript packs its distance and hp_per.
/// </summary>
public class FightingPlayLog
{
    public int time;
    public int distance;
    public int hp_per;
}
