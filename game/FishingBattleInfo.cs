/*
 * Plain record of one fishing battle: the owner and target hub UIDs, fish, state, count and date,
 * plus the rod, reel and line used with their upgrade and evolution levels. Socket details are
 * kept as separate id, attribute and grade lists for the rod and for the reel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FishingBattleInfo {
    public long     hub_uid = 0;
    public int      state = 0;
    public string   fish_id = string.Empty;
    public DateTime date = UnityUtil.DefaultDate;
    public long     target_hubuid = 0;
    public int      count = 0;
    public int      rod_up = 0;
    public int      rod_evo = 0;
    public int      reel_up = 0;
    public int      reel_evo = 0;
    public string   rod_id = string.Empty;
    public string rod_attr = string.Empty;
    public string reel_id = string.Empty;
    public string reel_attr = string.Empty;
    public string line_id = string.Empty;

    public List<string> listRodSocketId = new List<string>();
    public List<string> listRodSocketAttr = new List<string>();
    public List<int> listRodSocketGrade = new List<int>();
    public List<string> listReelSocketId = new List<string>();
    public List<string> listReelSocketAttr = new List<string>();
    public List<int> listReelSocketGrade = new List<int>();

    /// <summary>
    /// Empties all six socket lists together, so no list keeps entries that its sibling lists have
    /// lost; the scalar fields are left unchanged.
    /// </summary>
    public void ClearSocketList() {
        listRodSocketId.Clear();
        listRodSocketAttr.Clear();
        listRodSocketGrade.Clear();
        listReelSocketId.Clear();
        listReelSocketAttr.Clear();
        listReelSocketGrade.Clear();
    }
}
