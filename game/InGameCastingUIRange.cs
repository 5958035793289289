using UnityEngine;

public partial class InGameCastingUI
{
    /// <summary>
    /// The two edges of a gauge sprite as seen from the gauge's pivot (m_vOrigin): the vectors
    /// to its left (vMin) and right (vMax) corners, on the sprite's top edge, middle or bottom
    /// edge as eAlign says. A direction lies between the edges when its cross products with them
    /// have opposite signs.
    /// </summary>
    private void computeRangeVector(SpriteRoot sprite, out Vector2 vMin, out Vector2 vMax, RANGE_ALIGN eAlign)
    {
        float fHalfWidth = sprite.width * 0.5f;
        float fY;
        switch (eAlign)
        {
            case RANGE_ALIGN.Top: fY = sprite.height * 0.5f; break;
            case RANGE_ALIGN.Bottom: fY = -sprite.height * 0.5f; break;
            default: fY = 0.0f; break;
        }

        Transform tm = sprite.transform;
        Vector3 vLeft = tm.TransformPoint(new Vector3(-fHalfWidth, fY, 0.0f));
        Vector3 vRight = tm.TransformPoint(new Vector3(fHalfWidth, fY, 0.0f));
        vMin = new Vector2(vLeft.x - m_vOrigin.x, vLeft.y - m_vOrigin.y);
        vMax = new Vector2(vRight.x - m_vOrigin.x, vRight.y - m_vOrigin.y);
    }
}
