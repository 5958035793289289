/*
 * Rocks the attached object around its z axis in an endless one-second loop, using BackInOut
 * easing on the angle.
 */
using UnityEngine;

public class PopupNewMark : MonoBehaviour
{
	[HideInInspector] public Transform m_tm;

	LoopAnimation m_ani;

	//----------------------------------------------------------------
	void Awake()
	{
		// The transform is cached in Awake because the animation delegate writes to it on every
		// Update.
		m_tm = transform;

		m_ani = new LoopAnimation(1f, delegate(float v) {
			// The angle is eased from the arguments -5 and 10 and written as a z rotation in
			// degrees.
			float degree = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackInOut, v, 1f, -5f, 10f);
			m_tm.localRotation = Quaternion.Euler(0f, 0f, degree);
		});
	}

	void Update()
	{
		m_ani.Update();
	}

	//----------------------------------------------------------------
	public static PopupNewMark Instantiate()
	{
		// Each failed step logs an error when D.L is set and returns null. A missing component
		// returns null but leaves the created instance in the scene.
		Object firstObject = Resources.Load("UI/PopupPanel/PopupNewMark");
		if (null == firstObject)
		{
			if (D.L) { Debug.LogError("PopupNewMark.Instantiate fail: Resources.Load()"); }
			return null;
		}

		//----------------------------------------------------------------
		GameObject go = Instantiate(firstObject) as GameObject;
		if (null == go)
		{
			if (D.L) { Debug.LogError("PopupNewMark.Instantiate fail: GameObject.Instantiate()"); }
			return null;
		}

		//----------------------------------------------------------------
		PopupNewMark c = go.GetComponent<PopupNewMark>();
		if (null == c)
		{
			if (D.L) { Debug.LogError("PopupNewMark.Instantiate fail: go.GetComponent<PopupNewMark>()"); }
			return null;
		}

		return c;
	}
}
