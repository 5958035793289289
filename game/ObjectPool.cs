using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// <para>Object Pool  Guide
/// 1. ObjectPool.Instantiate( "ObjectID", "Module/Prefabs/name" ) 으로 생성
/// : 같은 ObjectID 로 다시 호출하면 이미 생성된 오브젝트를 반환한다
/// 2. Object Pool 을 Unload 해야 할 경우
/// : ObjectPool.UnloadUnusedAssets() 호출
/// </para>
/// </summary>
public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// The pool host is created lazily from the "Module/ObjectPool" resource and survives scene
    /// loads.
    /// </summary>
    static ObjectPool	s_instance;
	static Dictionary<string, GameObject>	m_dicObj = new Dictionary<string, GameObject>();

	/// <summary>
	/// 초기화
	/// </summary>
	private static void Init()
	{
		Object pObj = Resources.Load( "Module/ObjectPool" );
		GameObject ObjectPool = Object.Instantiate( pObj ) as GameObject;
		ObjectPool.name = "@ObjectPool";
		s_instance = ObjectPool.GetComponent<ObjectPool>();

		DontDestroyOnLoad( ObjectPool );
	}

	/// <summary>
	/// 프리팹에서 가져와서 인스턴스화한다
	/// </summary>
	/// <param name="strPrefabPath">프리팹 경로는 Resources폴더부터 시작한다.
	/// 확장자는 생략한다(.prefab). 예) Module/Prefabs/name </param>
	/// 
	public static GameObject Instantiate(string strPrefabPath)
	{
		// The path doubles as the id, so each path yields one shared instance.
		return Instantiate(strPrefabPath, strPrefabPath);
	}
    public static GameObject Instantiate( string id, string strPrefabPath )
    {
        if ( s_instance == null ) Init();

		// An id whose object was destroyed (Unity null) is loaded again and its entry replaced.
		if( m_dicObj.ContainsKey( id ) && m_dicObj[id] != null ) return m_dicObj[id];
		
		Object pObj = Resources.Load( strPrefabPath );
		if( pObj == null ) 
        {
            if (D.L) { Debug.LogError("Resources.Load(" + strPrefabPath + ") fail"); }
            return null;
        }
	
		GameObject pGameObject = Object.Instantiate( pObj ) as GameObject;
        if( pGameObject == null )
        {
            if (D.L) { Debug.LogError("Instantiate(" + strPrefabPath + ") fail"); }
            return null;
        }
        
		if( false == m_dicObj.ContainsKey( id ) )
        {
            if (D.L) { Debug.LogWarning("New prefab. id=" + id); }
			m_dicObj.Add( id, pGameObject );
        }
		else
        {
            if (D.L) { Debug.LogWarning("Update prefab. id=" + id); }
			m_dicObj[id] = pGameObject;
        }

		return m_dicObj[id];
    }
	
    /// <summary>
    /// 사용하지 않는 리소스들을 해제한다
    /// </summary>
	public static void UnloadUnusedAssets()
    {
		// Destroys the pooled instances themselves, so any caller still holding one gets a
		// destroyed object.
		foreach( GameObject obj in m_dicObj.Values )
		{
			if( obj != null ) Destroy( obj );
		}
		
		m_dicObj.Clear();
    }
}
