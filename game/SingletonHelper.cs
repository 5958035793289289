/// <summary>
/// 継承するだけでSingleton実装になるクラス。
/// 使い方：public class HogeClass : Singleton<HogeClass> { ... }
/// </summary>
public class Singleton<T> where T : new()
{
    // インスタンスの取得
    public static T Instance
    {
        get
        {
            return SingletonCreator.instance;
        }
    }

    // 実際のインスタンスの作成は専用のコンストラクタで行う
    private class SingletonCreator
    {
        static SingletonCreator() { }
        /// <summary>
        /// T needs a public parameterless constructor, so other code can still create more
        /// instances.
        /// </summary>
        internal static readonly T instance = new T();
    }

    // コンストラクタは外部参照禁止
    protected Singleton() { }
}
