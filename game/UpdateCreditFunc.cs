/*
 * Declares UpdateCreditFunc, a public delegate with no parameters and no result.
 */
using UnityEngine;

public delegate void UpdateCreditFunc();
