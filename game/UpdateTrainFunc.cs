/*
 * Declares UpdateTrainFunc, an internal delegate taking nothing and returning nothing.
 */
using UnityEngine;

internal delegate void UpdateTrainFunc();
