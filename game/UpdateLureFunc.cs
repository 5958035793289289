/*
 * Declares UpdateLureFunc, an internal delegate with no parameters and no result.
 */
using UnityEngine;

internal delegate void UpdateLureFunc();
