/*
 * Declares a parameterless void delegate type that is visible only inside this assembly.
 */
using UnityEngine;

internal delegate void BuffFlashFunc();
