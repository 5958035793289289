using UnityEngine;


/// <summary>
/// Watchクラス
/// </summary>
public class WatchVar<T> : WatchVarBase
{
    /// <summary>
    /// ※ 変数の値
    /// </summary>
    public T Value
    {
        // The cast throws if the stored value is not a T.
        get { return (T)_value; }
        set { _value = value; }
    }

    /// <summary>
    /// ※ コンストラクタ.
    /// </summary>
    /// <param name="name">Name of the watch.</param>
    public WatchVar(string name) : base(name)
    {
    }

    /// <summary>
    /// ※ コンストラクタ.
    /// </summary>
    /// <param name="name">Name of the watch.</param>
    public WatchVar(string name, T val) : base(name, val)
    {
    }
}
