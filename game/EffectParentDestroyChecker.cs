/*
 * Raises DestroyHandler with its own transform when its GameObject is destroyed, matching
 * EffectManager.DestroyEventHandler, which then drops the controllers registered for that
 * transform.
 */
using System;
using UnityEngine;

// 本クラスを付けたGameObjectがDestroyされた時に、依存しているEffectも削除するために、親と共にDestroyされる本クラスの参照を対象のGameObjectに持たせるために用意。
// Effectを持っている親が、Destroyされた時のみ呼ばれる。DontDestroyは非対象。

[DisallowMultipleComponent]
public	class EffectParentDestroyChecker : MonoBehaviour {
	public event EventHandler<DestroyEventArgs>	DestroyHandler	= (a,b)=>{};	// callback of parent destroy.

	void OnDestroy() {
		if (D.L) Debug.Log("OnDestroy() - " + gameObject.name);
		DestroyHandler(this, new DestroyEventArgs(GetComponent<Transform>()));
	}
}

public class DestroyEventArgs : EventArgs
{
	public Transform tm;
	public DestroyEventArgs(Transform t) {
		tm	= t;
	}
}
