using UnityEngine;

/// <summary>
/// 낚시 포스트 랜딩 연출 데이터 .
/// </summary>
public class PostLandingProcData
{
    /// <summary>
    /// Fixed pose of the fish in the post-landing presentation.
    /// </summary>
    public static readonly Vector3 vFishRot = new Vector3(0, 270, 0);
    public static readonly Vector3 vFishPos = new Vector3(0f, -0.269f, 502.738f);
}
