using UnityEngine;

/// <summary>
/// Pushes overlapping fish out of the camera's sphere; it needs a SphereCollider, and each other
/// collider needs a CapsuleCollider.
/// </summary>
public class iQuariumCameraObject : MonoBehaviour
{
	float fColliderRadius;

	// Use this for initialization
	void Start ()
	{
		SphereCollider sphereCol = GetComponent<SphereCollider> ();
		fColliderRadius = sphereCol.radius;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider other)
	{
	}

	void OnTriggerStay (Collider other)
	{
		Vector3 otherCenter = other.transform.position;
		Vector3 thisCenter = transform.position;
		Vector3 diff = otherCenter - thisCenter;
		float fDist = diff.magnitude;
		diff.Normalize ();

		// Example: radii 1 and 0.5 at distance 1.2 give a push of 0.3 along the line between
		// centres.
		float fRadius = fColliderRadius + other.GetComponent<CapsuleCollider> ().radius;
		float fp = fRadius - fDist;
		if (fp > 0) {
			// The push is added to localPosition, so it matches world space only when the parent
			// is unscaled and unrotated.
			other.transform.localPosition += diff * fp;
		}
	}

	void OnPostRender ()
	{
		/// hidden fog - will be update after camera render.
		RenderSettings.fogDensity = 0.0f;
	}
}
