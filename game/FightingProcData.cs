using UnityEngine;

public class FightingProcData
{
    // fighting ability
    public static float fDamage = 0;        // 난사에 의한 전체 데미지 값
}
