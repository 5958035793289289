/*
 * Small 2D geometry helpers: a segment intersection test, plus vector length, normalisation and
 * conversion to a Vector3 with z 0.
 */
using UnityEngine;

public class UtilAI
{
    /// <summary>
    /// Solves A + t(B−A) = C + s(D−C). Both denominators are the same cross product, which is zero
    /// for parallel or collinear segments, and endpoints are excluded. For example, A(0,0)-B(2,2)
    /// and C(0,2)-D(2,0) give t = s = 0.5 and the point (1,1).
    /// </summary>
    public static bool LineIntersection2D(Vector2 A, Vector2 B, Vector2 C, Vector2 D, ref Vector2 point)
    {
        float dAB = (A.y - C.y) * (D.x - C.x) - (A.x - C.x) * (D.y - C.y);
        float nAB = (B.x - A.x) * (D.y - C.y) - (B.y - A.y) * (D.x - C.x);

        float dCD = (A.y - C.y) * (B.x - A.x) - (A.x - C.x) * (B.y - A.y);
        float nCD = (B.x - A.x) * (D.y - C.y) - (B.y - A.y) * (D.x - C.x);

        if(nAB == 0 || nCD == 0)
        { // parallel lines
            return false;
        }

        float AB = dAB / nAB;
        float CD = dCD / nCD;

        if(AB > 0 && AB < 1 && CD > 0 && CD < 1)
        {
            point = A + AB * (B - A);
            return true;
        }
        else
        {
            return false;
        }
    }

    public static float Length(Vector2 v)
    {
        return Mathf.Sqrt(v.x * v.x + v.y * v.y);
    }

    public static Vector2 Normalize(Vector2 v)
    {
        Vector2 answer = new Vector2(v.x, v.y);
        float length = Length(answer);
        // Vectors no longer than Mathf.Epsilon are returned unchanged.
        if(length > Mathf.Epsilon)
        {
            answer.x /= length;
            answer.y /= length;
        }

        return answer;
    }

    public static Vector3 V3(Vector2 v)
    {
        Vector3 answer = new Vector3(v.x, v.y, 0);

        return answer;
    }

}
