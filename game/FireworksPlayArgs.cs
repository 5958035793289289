/*
 * Carries local positions, matched by index to FireworksEffect particles and copied on
 * construction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireworksPlayArgs : EffectPlayArgs
{
	public List<Vector3> ListPosition;

	public FireworksPlayArgs(IEnumerable<Vector3> listPos)
	{
		ListPosition = new List<Vector3>(listPos);
	}
}
