/*
 * Holds the four text fields of one ranking row, and Clear blanks all of them at once.
 */
using UnityEngine;

public class RankingBarUI2 : MonoBehaviour
{
  public SpriteText m_textNo;
  public SpriteText m_textID;
  public SpriteText m_textFishLength;
  public SpriteText m_textFishName;

  public void Clear()
  {
    this.m_textNo.Text = this.m_textID.Text = this.m_textFishLength.Text = this.m_textFishName.Text = string.Empty;
  }
}
