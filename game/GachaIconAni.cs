/*
 * Holds play time, start time, current step and an end flag.
 */
using UnityEngine;


public class GachaIconAni {
    

    public bool b_aniEnd;
    public float f_aniPlayTime;
    public float f_aniStartTime;
    public GachaIconAniStep i_aniStep ;
}
