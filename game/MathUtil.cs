/*
 * Collects static math helpers for gameplay: smoothing toward a target, tolerance comparisons,
 * clamping, and line intersections with the water plane y = 0, a general plane and a sphere. It
 * also builds Bézier curves of any degree from binomial coefficients. The methods are independent,
 * and the only stored value is the public reciprocal of 360.
 */
using UnityEngine;

public class MathUtil
{
    // 360 의 역수.
    public static float m_fInv360 = 0.0027777778f;

    //SimpleFeedbackFloat
    public static float SimpleFeedbackFloat (float fCurrent, float fTarget, float fKd, float fDt)
    {
        // Moves a fraction min(fKd*fDt, 1) of the gap on each call, so non-negative gains never
        // overshoot. Current 0, target 10, fKd 5 and fDt 0.1 give 5.
        return fCurrent + ( (fTarget - fCurrent) * Mathf.Min( fKd * fDt, 1.0f) );
    }

    //SimpleFeedback
    public static Vector3 SimpleFeedback(Vector3 vCurrent, Vector3 vTarget, float fKd, float fDt)
    {
        return vCurrent + ((vTarget - vCurrent) * Mathf.Min(fKd * fDt, 1.0f));
    }

    // ISFLOATVALUEEQUAL
    public static bool IsFloatValueEqual (float f1, float f2)
    {
        return IsFloatValueEqual (f1, f2, 0.0001f);
    }
    
    public static bool IsFloatValueEqual (float f1, float f2, float fEpsilon)
    {
        // The band is inclusive, so values exactly fEpsilon apart count as equal.
        if (f1 < (f2 - fEpsilon))
            return false;
        if (f1 > (f2 + fEpsilon))
            return false;
        
        return true;
    }
    
    public static bool IsVector3ValueEqual (Vector3 vVec1, Vector3 vVec2)
    {
        return IsVector3ValueEqual (vVec1, vVec2, 0.0001f);
    }
    
    public static bool IsVector3ValueEqual (Vector3 vVec1, Vector3 vVec2, float fEpsilon)
    {
        // Each axis is compared separately, which makes this a box test rather than a distance
        // test.
        if(vVec1.x < (vVec2.x-fEpsilon))
            return false;
        if(vVec1.x > (vVec2.x+fEpsilon))
            return false;
        if(vVec1.y < (vVec2.y-fEpsilon))
            return false;
        if(vVec1.y > (vVec2.y+fEpsilon))
            return false;
        if(vVec1.z < (vVec2.z-fEpsilon))
            return false;
        if(vVec1.z > (vVec2.z+fEpsilon))
            return false;
        
        return true;
    }
    
    public static float Clamp (float fValue, float fMin, float fMax)
    {
        if(fValue < fMin)
            return fMin;
        if(fValue > fMax)
            return fMax;
        return fValue;
    }
    
    public static bool IntersectLineWaterPlane (Vector3 vOrg, Vector3 vDir, out Vector3 vOut)
    {
        // Solves org.y + t*dir.y = 0 for t. A direction parallel to the plane returns false with
        // vOut zero. A negative t is accepted, so the point may lie behind vOrg. Origin (0,10,0)
        // with direction (0,-2,1) gives t=5 and (0,0,5).
        float f1 = -vOrg.y;
        float f2 = vDir.y;
        vOut = Vector3.zero;

        if(0.0f == f2)
            return false;
        
        vOut = vOrg + (f1/f2) * vDir;

        return true;
    }

    public static bool IntersectLinePlane(Vector3 vOrg, Vector3 vDir, Plane plane, out Vector3 vOut)
    {
        // Uses Unity's plane form dot(normal, p) + distance = 0 and solves it the same way as the
        // water plane, with the same handling of parallel lines and negative t.
        float f1 = -(Vector3.Dot(plane.normal, vOrg) + plane.distance);
        float f2 = Vector3.Dot(plane.normal, vDir);
        vOut = Vector3.zero;

        if(0.0f == f2)
            return false;
        
        vOut = vOrg + (f1/f2) * vDir;

        return true;
    }

    public static bool IsCollideLineSphere(Vector3 vOrg, Vector3 vDir, Vector3 vCenter, float fRad)
    {
        float f1, f2;
        Vector3 vTemp = vCenter - vOrg;
        // f1 is the squared distance to the centre minus the squared radius; zero or less means
        // vOrg is inside or on the sphere.
        f1 = Vector3.Dot(vTemp, vTemp) - (fRad * fRad);
        if(f1 <= 0.0f ) return true;
        f2 = Vector3.Dot(vTemp, vDir);
        if(f2 < 0.0f) return false;

        // f2 is the projection of the centre offset onto vDir. Comparing f2^2 with f1 matches the
        // closest approach against the radius only when vDir has unit length.
        return ((f2*f2) >= f1);
    }

    // LeBezierCurve
    public static Vector3 LeBezierCurve (Vector3[] pControl, float t, int nControl)
    {
        float f;
        Vector3 vOut = Vector3.zero;
        
        vOut.Set (0.0f, 0.0f, 0.0f);
        // nControl is the curve degree, so pControl needs nControl + 1 points. Each term applies
        // the Bernstein weight C(n,i)(1-t)^(n-i)t^i.
        for (int i = 0; i <= nControl; i++) {
            f = LeCombination (nControl, i) * ( Mathf.Pow ((1.0f - t), (nControl - i))) * (Mathf.Pow (t, i));
            vOut += pControl [i] * f;
        }
        return vOut;
    }
    
    public static int LeCombination (int nN, int nR)
    {
        // Exact integer division: C(3,1) = 6 / (1 * 2) = 3.
        return LeFactorial (nN) / (LeFactorial (nR) * LeFactorial (nN - nR));
    }
    
    public static int LeFactorial (int nF)
    {
        // An int holds factorials only up to 12!, so the coefficients stay exact only for n up to
        // 12.
        int nRtn = 1;
        if (0 == nF)
            return nRtn;
        for (int t = 1; t <= nF; t++) {
            nRtn = nRtn * t;
        }
        return nRtn;
    }


}
