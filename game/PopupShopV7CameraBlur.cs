/*
 * Disables the attached camera on Awake and makes it render no layers.
 */
using UnityEngine;

public class PopupShopV7CameraBlur : MonoBehaviour {

	  public PopupShopV7CameraBlur () {}

	  private void Awake () {
			this.camera.enabled = false;
			this.camera.cullingMask = 0;
	  }
}
