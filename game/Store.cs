/*
 * Two store values: Apple at 0 and Google at 1.
 */
using UnityEngine;

public enum Store
{
	Apple,
	Google
}
