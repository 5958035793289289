/*
 * Holds one arrow object behind a static instance that is set on wake and cleared on destroy, and
 * lets callers reparent, place and show or hide it; Init must run first.
 */
using UnityEngine;


public class GuideObject : MonoBehaviour
{
	public static GuideObject Instance;
	public GameObject m_objArrow;
	public Transform m_tmTempParent;
	/// <summary>
	/// Set by Init and null until then, so the other arrow methods fail before Init runs.
	/// </summary>
	Transform m_tmArrow;


	public GuideObject()
	{
	}


	private void OnDestroy()
	{
		Instance = null;
	}


	void Awake()
	{
		Instance = this;
	}


	void Start()
	{
	}
	
	void Update()
	{
	}


	public void Init()
	{
		if (D.L) Debug.Log ("GuideObejct Init()");

		m_tmArrow = m_objArrow.transform;
	}


	public void SetTempParent()
	{
		m_tmArrow.parent = m_tmTempParent;
	}


	public void SetArrowParent(Transform tmParent)
	{
		// A null parent is ignored, so the arrow keeps its current parent.
		if (tmParent != null) m_tmArrow.parent = tmParent;
	}


	public void SetArrowTm(Vector3 vPos, Vector3 vRot)
	{
		if (D.L) Debug.Log ("GuideObejct SetArrowTm()");

		// Rotation and position are local, so they are relative to the parent set last.
		m_tmArrow.localRotation = Quaternion.Euler(vRot);
		m_tmArrow.localPosition = vPos;
	}


	public void ActiveArrow(bool bActive)
	{
		// The layer is applied even when hiding.
		UnityUtil.SetLayerRecursively(m_objArrow, UnityLayer.Show_NoInput);
		m_objArrow.SetActive(bActive);
	}
}
