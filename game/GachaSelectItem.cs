using UnityEngine;

/// <summary>
/// Holds the two draw buttons that share one list row.
/// </summary>
public class GachaSelectItem : MonoBehaviour {
	public GachaSelectBtn m_itemLeft;
	public GachaSelectBtn m_itemRight;
	
	// Use this for initialization
	void Start () {	
	}
	
	void OnEnable() {
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public GachaSelectBtn GetBtnLeft() {
		return m_itemLeft;
	}

	public GachaSelectBtn GetBtnRight() {
		return m_itemRight;
	}
}
