/*
 * Holds float π constants and a Lerp that does its arithmetic in double and casts the result to
 * float.
 */
using UnityEngine;
using System;

/// <summary>
/// Math helper.
/// </summary>
public static class MathHelper 
{
    #region Constants and Fields

    public const float Pi = ((float)Math.PI);
    public const float HalfPi = (float)(Math.PI / 2);

    #endregion

    #region Public methods

    /// <summary>
    /// Step is not clamped: Lerp(0, 10, 1.5) gives 15.
    /// </summary>
    public static float Lerp(float from, double to, double step)
    {
        return (float)((to - from) * step + from);
    }
    
    #endregion
}
