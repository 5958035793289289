/*
 * Timer ID strings passed to MyTimerManager, whose lookups compare IDs ignoring case.
 */
using UnityEngine;

public class MyTimerID
{
    public const string ID_CHANGE_CYCLE3 = "ChangeCycle3Timer1";
    public const string ID_MORETHAN_40PERCENT = "MoreThan40PerTimer1";
    public const string ID_GACHA_ARROW = "GACHA_GUIDE_ARROW";
    public const string ID_GACHA_EFFECT = "GACHA_ITEM_EFFECT";
}
