/*
 * Steers 2D fish inside a box using a blend of wander, wall-avoid and flee forces. The first
 * FishAI to start builds four static walls from its FishWorld's box, plus two 30-degree feeler
 * rotations, and every FishAI then shares them. Each Update rebuilds the steering vectors and adds
 * them, with fixed weights, to the heading scaled by max speed. It then integrates and clamps the
 * velocity, moves the transform, and faces it along a smoothed average of recent velocities.
 * Finally it wraps the position to the opposite side when the fish leaves the box. Wall supplies
 * segment endpoints and normals; SmoothVector2 keeps the running average.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// aからbへの線分の壁
/// 法線はaからbに向かうベクトルを左まわりに90度回したもの
/// </summary>
public class Wall
{
    private Vector2 m_a;
    private Vector2 m_b;
    private Vector2 m_n;
    public Wall(Vector2 a,Vector2 b)
    {
        m_a = a;
        m_b = b;
        // (x, y) becomes (-y, x), a counterclockwise quarter turn. With the winding FishAI uses,
        // each normal points into the box; for example, the top wall runs right to left and its
        // normal points down.
        m_n = UtilAI.Normalize(b - a);
        
        // 左まわりに90度
        float tmpx = m_n.x;
        m_n.x = -m_n.y;
        m_n.y = tmpx;
    }

    public Vector2 A{
        get{return m_a;}
    }
    public Vector2 B{
        get{return m_b;}
    }
    public Vector2 N{
        get{return m_n;}
    }
    public void DebugDraw()
    {
        Debug.DrawLine(m_a, m_b);
        // Draws the segment, then the normal starting from its midpoint.
        Vector2 s = m_a + (m_b - m_a) / 2.0f;
        Debug.DrawLine(s, s + m_n);
    }
}

/// <summary>
/// 直近のベクトルの情報を使ってスムージングする
/// </summary>
public class SmoothVector2
{
    /// <summary>
    /// Window size: how many recent vectors the average covers.
    /// </summary>
    private int m_count = 10;
    private Vector2 m_total = Vector2.zero;
    private List<Vector2> m_history = new List<Vector2>();

    public SmoothVector2()
    {
        m_count = 10;
    }
    public SmoothVector2(int i)
    {
        m_count = i;
    }
    public void Add(Vector2 v)
    {
        // m_total is kept as a running sum so that Get needs no loop. Each addition beyond the
        // window removes the oldest entry from both the sum and the history.
        m_total += v;
        // 一時履歴に付ける
        m_history.Add(v);

        // 規定値を超えたら履歴から古い方を取って
        // totalから引いちゃう
        if (m_history.Count > m_count)
        {
            m_total -= m_history[0];
            // 古いのは捨てちゃう
            m_history.RemoveAt(0);
        }
    }
    /// <summary>
    /// Averages only the stored entries; with window 10, adding (1,0), (3,0) and (2,0) gives (2,0).
    /// FishAI.Update always adds before reading, so the history is never empty there.
    /// </summary>
    public Vector2 Get()
    {
        // totalを個数で割って平均でてくる
        return m_total / m_history.Count;
    }
    public void Clear()
    {
        m_history.Clear();
        m_total = Vector2.zero;
    }
}


/// <summary>
/// 魚AI FISH AI
/// </summary>
public class FishAI : MonoBehaviour
{
    /// <summary>
    /// Weights for the steering terms in Update: wall avoidance dominates at 1000, against 200 for
    /// wander and 1 for flee.
    /// </summary>
    private const float s_weight_wander = 200f;
    private const float s_weight_wall_avoid = 1000f;
    /// <summary>
    /// Length of the straight-ahead feeler; the two angled feelers use half of it.
    /// </summary>
    private const float s_length_feeler = 5f;
    private const float s_weight_flee = 1f;
    /// <summary>
    /// Shared by every FishAI and built once by whichever instance starts first, guarded by
    /// s_first.
    /// </summary>
    private static List<Wall> s_walls;
    private static bool s_first = true;
    private static Vector2 s_left = new Vector2(-1.0f, 0.0f);
    private static Vector2 s_right = new Vector2(1.0f, 0.0f);
    private static Quaternion s_rotate_left;
    private static Quaternion s_rotate_right;
    public FishWorld m_fishworld;
    /// <summary>
    /// TF
    /// </summary>
    private Transform m_tm;
    /// <summary>
    ///  position
    /// </summary>
    private Vector2 m_pos;

    private Vector2 m_head;
    private Vector2 m_velocity;
    
    private SmoothVector2 m_smooth_heading;
    
    /// <summary>
    /// Wander offsets are placed this far out along the left or right axis; Start sets it to 4.
    /// </summary>
    private float m_wander_distance;
    /// <summary>
    /// Countdown to the next wander pick: it stays negative while waiting and is re-randomized once
    /// it reaches zero.
    /// </summary>
    private float m_wnader_time;

    /// <summary>
    /// 最大速度
    /// </summary>
    public float m_speed_max = 5.0f;
    /// <summary>
    /// ふらふら移動
    /// wander
    /// </summary>
    public bool m_wander_enable = true;
    /// <summary>
    /// ふらふら移動の中心からの振れ幅
    /// </summary>
    public float m_wander_width = 1.0f;

    /// <summary>
    /// 壁を避ける
    /// </summary>
    public bool m_wall_avoid_enable = true;
    /// <summary>
    /// 3本の触覚を使って壁を判別
    /// </summary>
    private Vector2[] m_sensor_feeler = new Vector2[3];
    /// <summary>
    /// 各ステアリングベクトルは個々の魚の中で作る。
    /// </summary>
    private Vector2 m_steer_wander;
    private Vector2 m_steer_wall_avoid;
    private Vector2 m_steer_flee;
    /// <summary>
    ///  Fleeの対象から逃げる
    /// </summary>
    public bool m_flee_enable = true;

    /// <summary>
    /// 基本位置
    /// </summary>
    public Vector2 Pos{
        get{return m_pos;}
    }

    // Use this for initialization
    void Start()
    {
        // 主体
        m_tm = transform;
        // 最初は左向き
        m_head = Vector3.left;
        m_smooth_heading = new SmoothVector2();
        
        m_wnader_time = 0;
        m_wander_distance = 4;
        
        // wallデータを作る
        if (s_first)
        {
            // The flag is cleared first so only this instance builds the walls, from its own
            // m_fishworld box. All four corners are offset by the box center.
            s_first = false;
            s_walls = new List<Wall>();

            // WallにデータをPushする
            Vector3 a, b;
            BoxCollider border = m_fishworld.m_box;
            // Up
            a = new Vector3(border.extents.x, border.extents.y);
            b = new Vector3(-border.extents.x, border.extents.y);
            s_walls.Add(new Wall(a + border.center, b + border.center));
            // Down
            a = new Vector3(-border.extents.x, -border.extents.y);
            b = new Vector3(border.extents.x, -border.extents.y);
            s_walls.Add(new Wall(a + border.center, b + border.center));
            // Left
            a = new Vector3(-border.extents.x, border.extents.y);
            b = new Vector3(-border.extents.x, -border.extents.y);
            s_walls.Add(new Wall(a + border.center, b + border.center));
            // Right
            a = new Vector3(border.extents.x, -border.extents.y);
            b = new Vector3(border.extents.x, border.extents.y);
            s_walls.Add(new Wall(a + border.center, b + border.center));

            // wall avoid用のベクトルを回転するやつを事前に作る
            s_rotate_left = Quaternion.Euler(0, 0, 30);
            s_rotate_right = Quaternion.Euler(0,0,-30);
		}
    }
    
    void Update()
    {
        // positionを毎フレーム取得
        m_pos = m_tm.position;
        // 必ずVelocityは規格化して単位ベクトルにして新しい進行方向を決める。
        m_head = UtilAI.Normalize(m_velocity);
        // 毎フレーム初期化する
        m_steer_wander = m_steer_wall_avoid = m_steer_flee = Vector3.zero;

        // 動きをつける
        if (m_wander_enable)
        {
            Wander();
        }
        if (m_wall_avoid_enable)
        {
            WallAvoid();
        }
        if (m_flee_enable)
        {
            Flee();
        }

        // 新しい進行方向ベクトルを求める
        Vector2 new_heading = m_head * m_speed_max;
        new_heading += m_steer_wander * s_weight_wander;
        new_heading += m_steer_wall_avoid * s_weight_wall_avoid;
        new_heading += m_steer_flee * s_weight_flee;

        // 次フレームの速度を計算
        // 前フレームの速度に加算する
        m_velocity += new_heading * Time.deltaTime;

        // 速さの限界を超えてないかの判定
        float velocity_len = Vector3.Distance(Vector3.zero, m_velocity);

        // 速度が最大速度を超えてたら超えないようにする
        if(velocity_len>m_speed_max)
        {
            // Example: with max speed 5, a velocity of (6, 8) has length 10 and is scaled back to
            // (3, 4).
            m_velocity = Vector3.Normalize(m_velocity) * m_speed_max;
        }
        // 新しい位置を求める
        // 前のフレームの位置に　移動量 * 時間をたせば
        // 新しい位置が出てくる
        // s2 = s1 + v*t;
        m_tm.position += UtilAI.V3(m_velocity * Time.deltaTime);

        // 滑らかに移動する
        m_smooth_heading.Add(m_velocity);
        // 方向を向く
        m_tm.rotation = Quaternion.FromToRotation(Vector3.left, m_smooth_heading.Get());

        // When the fish has wrapped around, the frame ends here without refreshing m_pos or
        // drawing debug lines.
        if (UpdateCollider())
        {
            return;
        }

        // 新しい位置を基本位置に記録する
        m_pos = m_tm.position;
 
        // Debugging Code
        // 今の位置と確定したwanderベクトルで
        // 向かう先を表示してる
        Debug.DrawLine(m_pos, m_pos + m_steer_wander);
        // Debug.DrawLine output appears only in the editor's scene view.
        foreach(Wall w in s_walls)
        {
            w.DebugDraw();
        }
        // fleeベクトルを表示してる
        Debug.DrawLine(m_pos, m_pos + m_steer_flee);
    }
    
    /// <summary>
    /// 外枠の当たり判定を更新している
    /// </summary>
    private bool UpdateCollider(){

        // The limits are plus and minus the extents, measured about the world origin.
        BoxCollider border = m_fishworld.m_box;
        bool b = false;
        float minx = -border.extents.x;
        float maxx = border.extents.x;
        float miny = -border.extents.y;
        float maxy = border.extents.y;

        Vector3 v = m_tm.position;
        // バリアの外に出たら反対側から登場させる
        if(v.x>maxx){
            // Subtracting twice the bound moves a point just outside one side to just inside the
            // far side. With extent 10, x = 10.5 becomes -9.5, and x = -10.5 becomes 9.5.
            v.x -= maxx*2;
            b = true;
        }
        if(v.x<minx){
            v.x -= minx*2;
            b = true;
        }
        
        //Y
        if(v.y>maxy){
            v.y -= maxy*2;
            b = true;
        }
        if(v.y<miny){
            v.y -= miny*2;
            b = true;
        }
        m_tm.position = v;
            return b;
    }

    private void Wander()
    {
        // 次またふらふらするまでの時間が経ってるか
        m_wnader_time += Time.deltaTime;
        // Update zeroes m_steer_wander every frame, so wander only pushes on the frames where a
        // new pick happens, every 0.1 to 0.5 seconds.
        if (m_wnader_time < 0)
        {
            return;
        }
        // 次またふらふらするまでの時間
        m_wnader_time = Random.Range(-0.5f, -0.1f);

        // 目ぼしいふらふらした進行方向ベクトルを求める
        Vector2 steer = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
        steer = Vector3.Normalize(steer);
        steer *= m_wander_width;
        // 常に左右に振れるように。
        Vector2 c = m_head.x > 0.0f ? s_right : s_left;
                // The base point sits m_wander_distance to the right or left, whichever way the
                // heading's x points (left when x is 0), plus the random offset.
                Vector2 circlePos = c * m_wander_distance + steer;

        // 新しいベクトルを求める
        // Head + circlePos * Time.deltaTime
        m_steer_wander = m_head + circlePos * Time.deltaTime;
    }

    /// <summary>
    /// 壁避けるベクトルを求める
    /// </summary>
    private void WallAvoid()
    {
        // 3本の触覚と壁との交点のうち一番近いものを求め、
        // 触覚が壁にめり込んだ長さ分だけ
        // 壁の法線方向に押し返すベクトルを作る

        // 3つの触覚分のベクトルを作成する
        Vector2 r = s_rotate_left * m_head;
        // r is the heading turned 30 degrees counterclockwise by s_rotate_left; l is the heading
        // turned 30 degrees clockwise.
        Vector2 l = s_rotate_right * m_head;
        // 今の位置を始点にして 
        // ・Headベクトルを長さ分伸ばしたやつ
        // ・Headベクトル左30度+半分伸ばしたやつ
        // ・Headベクトル右30度+半分伸ばしたやつ
        m_sensor_feeler[0] = m_pos + m_head * s_length_feeler;
        m_sensor_feeler[1] = m_pos + r * (s_length_feeler / 2.0f);
        m_sensor_feeler[2] = m_pos + l * (s_length_feeler / 2.0f);

        // 触覚ベクトルと壁が交差する点を求める
        Vector2 hit = Vector2.zero;
        Wall colWall = null;
        Vector2 closethit = Vector2.zero;
        Vector2 colvec2 = Vector2.zero;
        // A large start value so the first hit found always becomes the closest.
        float len = 99999f;

        foreach (Vector2 v in m_sensor_feeler)
        {

            foreach (Wall w in s_walls)
            {
                // ベクトル同士が交差しているかの判定
                // 引数には
                // ・触覚の始点位置
                // ・触覚の終点位置
                // ・壁の始点位置
                // ・壁の終点位置

                // 交差していたら、一番近い交点と
                // その壁と触覚を記録していく。
                if (UtilAI.LineIntersection2D(m_pos, v, w.A, w.B, ref hit))
                {
                    // 交点までの長さを求める
                    float d = Vector3.Distance(m_pos, hit);

                    // Across all three feelers and four walls, only the hit nearest the fish is
                    // kept, together with the feeler that made it.
                    if(d<len)
                    {
                        len = d;
                        colWall = w;
                        closethit = hit;
                        colvec2 = v;
                    }
                }
            }
        }
        if (colWall != null)
        {
            // めり込み具合の分だけ押し返す
            Vector2 up = colvec2 - closethit;
            float overlap = Vector3.Distance(Vector3.zero, up);

            // The push along the wall normal equals how far the feeler tip passes the hit point.
            // For example, a tip 5 units ahead and a wall 3 units ahead give an overlap of 2,
            // which Update then weights by 1000. With no hit, the push stays zero.
            m_steer_wall_avoid = colWall.N * overlap;
        }

        return;
    }

    /// <summary>
    /// Fleeの対象の魚から逃げる
    /// </summary>
    private void Flee()
    {
        if (null == m_fishworld.FleeTarget)
        {
            return;
        }
        FishAI fish = m_fishworld.FleeTarget;
        // Flee target itself also runs this; its own offset is zero, so it does not flee from
        // itself.
        if (fish == this)
        {
            return;
        }
        // The push points away from the target at max speed, minus the current velocity, divided
        // by a quarter of that away-vector's length.
        Vector2 to = m_pos - fish.m_pos;
        to = UtilAI.Normalize(to) * m_speed_max;
        float len = UtilAI.Length(to);
        m_steer_flee = (to - m_velocity) / (len / 4.0f);
    }

}
