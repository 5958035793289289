/*
 * Spawns m_fishCount fish, then one flee fish, at random points inside m_box, parents them to this
 * object, and gives each FishAI a back reference so it can read the box and the flee target.
 */
using UnityEngine;

/// <summary>
/// 魚Worldの情報
/// </summary>
public class FishWorld : MonoBehaviour
{
    /// <summary>
    /// 魚が移動する範囲
    /// </summary>
    public BoxCollider m_box;
    /// <summary>
    /// 魚のプレハブ
    /// </summary>
    public GameObject m_prefabFish;
    public GameObject m_prefabFleeFish;

    /// <summary>
    /// 魚の数
    /// </summary>
    public int m_fishCount = 1;
    /// <summary>
    /// Fleeの対象とする魚
    /// </summary>
    FishAI m_fishFlee;

    public FishAI FleeTarget
    {
        get { return m_fishFlee; }
    }

	// Use this for initialization
	void Start () {

        for (int i = 0; i < m_fishCount; ++i)
        {
            AddFish(m_prefabFish);
        }

        // The flee fish is spawned last and exposed through FleeTarget; fish with flee enabled
        // steer away from it.
        m_fishFlee = AddFish(m_prefabFleeFish);
	}

    /// <summary>
    /// 魚データ追加
    /// </summary>
    /// <returns></returns>
    private FishAI AddFish(GameObject prefab){
        // 魚発生位置を決める
        Vector2 pos = new Vector2(
            Random.Range(-m_box.extents.x,m_box.extents.x),
            Random.Range(-m_box.extents.y,m_box.extents.y));
        // Scene上でのBoxColliderの位置分ずらす
        pos.x += m_box.center.x;
        pos.y += m_box.center.y;
        // 移動方向も決める
        Vector2 dir = new Vector2(Random.Range(-1f,1f),Random.Range(-1f,1f));
        // インスタンス生成して
        GameObject go = GameObject.Instantiate(prefab);
        // 親にFishWorldいれて
        go.transform.parent = transform;
        // 決めたランダムな位置と方向をそれぞれ設定する
        go.transform.position = pos;
        // The rotation turns the left axis toward dir, matching FishAI's convention that left is
        // forward.
        go.transform.localRotation = Quaternion.FromToRotation(Vector3.left, dir);
        // どこに居ても同じFishWorldを介して参照出来るようにFishAIを取得
        FishAI fish = go.GetComponent<FishAI>();
        // 親子関係を反映
        fish.m_fishworld = this;
        return fish;
    }
}
