/*
 * Declares UpdateLightningFunc, an internal delegate taking nothing and returning nothing.
 */
using UnityEngine;

internal delegate void UpdateLightningFunc();
