/*
 * Draws one numbered slot of a win, loss or draw sequence. Init sets the 1-based number and, by
 * result, the arrow's direction and position and the glow color; GetSize returns the background's
 * size for the caller's layout.
 */
using UnityEngine;

public class PopupDivisionRankWinLose : MonoBehaviour {
	public enum WLD {
		W,
		L,
		D
	}

	public SpriteBase m_bg;
	public SpriteText m_textIndex; 
	public SpriteBase m_imgArrow;
	public SpriteBase m_imgGlowBack;
	public SpriteText m_textDrawDash;

	int m_index;
	WLD m_wld;

	//m_imgGlowBack
	Color COLOR_WIN = new Color( 0f, 0.54509807f, 1f,  0.5019608f);
	Color COLOR_LOSE = new Color( 255f, 0.0f, 0.0f,  0.5019608f);
	public void Init( int index, WLD wld ) {
		m_index = index;
		m_wld = wld;

		// Index is 0-based, so index 0 shows "1".
		m_textIndex.Text = string.Format ("{0}", m_index + 1);

		switch (m_wld) {
		case WLD.W:
			m_textDrawDash.gameObject.SetActive (false);
			m_imgGlowBack.SetColor (COLOR_WIN);
			m_imgArrow.transform.localPosition = new Vector3(0.5f,0,-0.1f);
			break;
		case WLD.L:
			m_textDrawDash.gameObject.SetActive (false);
			// A loss turns the arrow 180 degrees and moves it to x -0.5; a win leaves the rotation
			// and uses x 0.5.
			m_imgArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
			m_imgGlowBack.SetColor (COLOR_LOSE);
			m_imgArrow.transform.localPosition = new Vector3(-0.5f,0,-0.1f);
			break;
		case WLD.D:
			// A draw hides the glow and shows the dash text instead.
			m_imgGlowBack.gameObject.SetActive (false);
			m_textDrawDash.gameObject.SetActive (true);
			m_imgGlowBack.transform.localPosition = Vector3.zero;
			break;
		default:
			break;
		}
	}

	public Vector2 GetSize() {
		return new Vector2 (m_bg.width, m_bg.height);
	}
}
