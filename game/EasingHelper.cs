/*
 * Maps a linear progress value, usually 0..1, through step, linear, sine and power curves. Ease
 * picks ease-in for positive acceleration and ease-out for negative, then blends that result with
 * the input by |acceleration| through MathHelper.Lerp. EaseInOut uses curves that slow at both
 * ends. An EasingType not handled by a switch yields 0.
 */
using UnityEngine;

/// <summary>
/// Easing helper.
/// ease : 이징작용, 이징효과
/// </summary>
public static class EasingHelper 
{
    public static float Ease(float linearStep, float acceleration, EasingType type)
    {
        // Example: linearStep 0.5 with acceleration 0.5 and Quadratic gives EaseIn 0.25, then
        // Lerp(0.5, 0.25, 0.5) = 0.375. With acceleration 0 the result equals the input.
        float easedStep = acceleration > 0 ? EaseIn(linearStep, type) :
            acceleration < 0 ? EaseOut(linearStep, type) : linearStep;
        return MathHelper.Lerp(linearStep, easedStep, Mathf.Abs(acceleration));
    }

    /// <summary>
    /// Eases the in.
    /// starts slow, end fast.
    /// </summary>
    public static float EaseIn(float linearStep, EasingType type)
    {
        switch (type)
        {
        	case EasingType.Step:
                // Jumps from 0 to 1 at the midpoint; the out and in-out variants behave the same
                // way.
                return (linearStep < 0.5) ? 0 : 1;
            case EasingType.Linear:
                return (linearStep);
			case EasingType.Sine:
				return Sine.EaseIn(linearStep);
			case EasingType.Quadratic:
				return Power.EaseIn(linearStep, 2);
			case EasingType.Cubic:
				return Power.EaseIn(linearStep, 3);
			case EasingType.Quartic:
				return Power.EaseIn(linearStep, 4);
			case EasingType.Quintic:
				return Power.EaseIn(linearStep, 5);
        }
        return 0;
    }

    /// <summary>
    /// Eases the out.
    /// starts fast, end slow
    /// </summary>
    public static float EaseOut(float linearStep, EasingType type)
    {
        switch (type)
        {
            case EasingType.Step:
                return (linearStep < 0.5) ? 0 : 1;
            case EasingType.Linear:
                return (linearStep);
			case EasingType.Sine:
				return Sine.EaseOut(linearStep);
			case EasingType.Quadratic:
				return Power.EaseOut(linearStep, 2);
			case EasingType.Cubic:
				return Power.EaseOut(linearStep, 3);
			case EasingType.Quartic:
				return Power.EaseOut(linearStep, 4);
			case EasingType.Quintic:
				return Power.EaseOut(linearStep, 5);
        }
        return 0;
    }    

    /// <summary>
    /// Eases the in out.
    /// start slow and end slow
    /// </summary>
    public static float EaseInOut(float linearStep, EasingType easeInType, EasingType easeOutType)
    {
        // Below 0.5, the result follows easeInType's in-out curve; from 0.5 on, it follows
        // easeOutType's.
        return linearStep < 0.5 ? EaseInOut(linearStep, easeInType) :
            EaseInOut(linearStep, easeOutType);
    }

    /// <summary>
    /// Eases the in out.
    /// </summary>
    public static float EaseInOut(float linearStep, EasingType type)
    {
        switch (type)
        {
            case EasingType.Step:
                return (linearStep < 0.5) ? 0 : 1;
            case EasingType.Linear:
                return (linearStep);
			case EasingType.Sine:
				return Sine.EaseInOut(linearStep);
			case EasingType.Quadratic:
				return Power.EaseInOut(linearStep, 2);
			case EasingType.Cubic:
				return Power.EaseInOut(linearStep, 3);
			case EasingType.Quartic:
				return Power.EaseInOut(linearStep, 4);
			case EasingType.Quintic:
				return Power.EaseInOut(linearStep, 5);
        }
        return 0;
    }

    #region EasingType Classes
    /// <summary>
    /// Sine.
    /// Sinusoidal(정현곡선) natural acceleration.
    /// </summary>
    /// <remarks>This is the default type.</remarks>
    private static class Sine
    {
        public static float EaseIn(float s)
        {
			// A shifted sine that gives 0 at s=0 and 1 at s=1 and is flat at the start.
			return Mathf.Sin((s * (MathHelper.HalfPi)) - (MathHelper.HalfPi)) + 1;
        }

        public static float EaseOut(float s)
        {
			return Mathf.Sin(s * (MathHelper.HalfPi));
        }

        public static float EaseInOut(float s)
        {
			// Half a sine period scaled to 0..1: 0 at 0, 0.5 at 0.5, and 1 at 1.
			return (Mathf.Sin((s * MathHelper.Pi) - MathHelper.HalfPi) + 1) / 2f;
        }
    }

    /// <summary>
    /// Power.
    /// Raised to the nth(enth) power.
    /// </summary>
    private static class Power
    {
        public static float EaseIn(float s, int power)
        {
            return Mathf.Pow(s, power);
        }

        public static float EaseOut(float s, int power)
        {
            // Mirrors s^power about the point (1,1). Odd powers give (s-1)^p+1 and even powers
            // 1-(s-1)^p; for power 2 and s=0.5, -1*(0.25-1) = 0.75.
            int sign = power % 2 == 0 ? -1 : 1;
			return (float)(sign * (Mathf.Pow(s - 1, power) + sign));
        }

        public static float EaseInOut(float s, int power)
        {
            // Works on a doubled step. Below 1 it is half the ease-in; above that it is the
            // mirrored curve rising from 0.5 to 1. For power 2 and s=0.75, s becomes 1.5 and the
            // result is -0.5*(0.25-2) = 0.875.
            s *= 2;
            if (s < 1) return EaseIn(s, power) / 2;
            int sign = power % 2 == 0 ? -1 : 1;
            return (float)(sign / 2.0 * (Mathf.Pow(s - 2, power) + sign * 2));
        }
    }

    #endregion
}
