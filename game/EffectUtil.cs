/*
 * Extension methods that call Play or Stop only on a non-null controller, such as the null
 * GetController returns after quit, plus a layer helper: GameParticle when shown, Hide otherwise.
 */
using UnityEngine;


public static class EffectUtil  {

	public static	void Play(this IEffectController control) {
		if (control != null) {
			control.Play();
		}
	}

	public static	void Stop(this IEffectController control) {
		if (control != null) {
			control.Stop();
		}
	}

	public static void SetLayerOnShowEffect(bool bShow, GameObject obj)
	{
		if (obj == null) return;

		if (bShow == true) {
			obj.layer = UnityLayer.GameParticle;
		}
		else {
			obj.layer = UnityLayer.Hide;
		}
	}
}
