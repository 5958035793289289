/*
 * Declares UpdateIntroFunc, a public delegate with no parameters and no result.
 */
using UnityEngine;

public delegate void UpdateIntroFunc();
