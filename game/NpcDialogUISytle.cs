/*
 * Holds display settings for an NPC dialog. The one-argument constructor defaults to a long,
 * left-aligned dialog with black-screen input and 0.8 background alpha.
 */
using UnityEngine;

public class NpcDialogUISytle
{
	public float				m_fBgAlpha;
	public DialogType			eType;
	public DialogInputType		eInputType;
	public DescAlignment		eDescAlign;
	public NpcType				eNpcType;

	public NpcDialogUISytle(DialogType type, DialogInputType inputType, DescAlignment align, NpcType npcType, float fBgAlpha)
	{
		eType = type;
		eInputType = inputType;
		eDescAlign = align;
		eNpcType = npcType;
		m_fBgAlpha = fBgAlpha;
	}
	public NpcDialogUISytle(NpcType npcType)
	{
		eType = DialogType.Long;
		eInputType = DialogInputType.BlackScreen;
		eDescAlign = DescAlignment.Left;
		eNpcType = npcType;
		m_fBgAlpha = 0.8f;
	}

}
