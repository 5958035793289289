/*
 * Keeps at most one mark object per MarkType under a parent transform. Marks are created lazily
 * through a per-type loader the first time they are shown. UpdateMark takes a UIMarkProxyData,
 * either passed in directly or produced by a per-type update delegate. It then loads, places and
 * shows the mark, or hides it. Release tears everything down, after which the checked calls log
 * and do nothing.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIMarkProxy
{
    // delegate declaration
    public delegate GameObject LoadFunc(Transform parent, Vector3 vPos);

    public delegate UIMarkProxyData DelegateUpdateMark();


    // member variables

    Transform m_tmParent = null;
    /// <summary>
    /// Holds the cached mark objects, one per type. An entry appears only after its first show.
    /// </summary>
    Dictionary<MarkType, Transform> m_dicMark = new Dictionary<MarkType, Transform>();

    public Dictionary<MarkType, LoadFunc> DicLoadFunc = new Dictionary<MarkType, LoadFunc>();

    /// <summary>
    /// Per-type callbacks that return the current show state. UpdateMarkAll polls every one of
    /// them.
    /// </summary>
    Dictionary<MarkType, DelegateUpdateMark> m_dicUpdate = new Dictionary<MarkType, DelegateUpdateMark>();

    /// <summary>
    /// Set by Init and cleared by Release. Only GetMarkObject and SetLoadFunc check it.
    /// </summary>
    bool m_bRunnable = false;

	public UIMarkProxy(Transform parent)
	{
		m_tmParent = parent;
        
		Init();
	}

	public Transform Parent { get { return m_tmParent; } }
	
    void Init()
    {
        DicLoadFunc.Clear();

        // Arrow defaults to the left-pointing loader, which is rotated 270° about z. The other
        // arrow directions are available only by passing them to SetLoadFunc.
        DicLoadFunc.Add(MarkType.Arrow, DefaultLoadArrowLeft);
        DicLoadFunc.Add(MarkType.Evolution, DefaultLoadEvolution);
        DicLoadFunc.Add(MarkType.PearlEvolution, DefaultLoadPearlEvolution);
        DicLoadFunc.Add(MarkType.New, DefaultLoadNew);
        DicLoadFunc.Add(MarkType.MainPearl, DefaultLoadMainPearl);

        m_bRunnable = true;
    }

    public Transform GetMarkObject(MarkType t)
    {
        // After Release this returns null, so UpdateMark would try to load a mark again through
        // the cleared loader table.
        if (CheckRelease())
            return null;

        if (m_dicMark.ContainsKey(t))
            return m_dicMark[t];

        return null;
    }

    // 마크 로드 함수 오버라이드
    public void SetLoadFunc(MarkType t, LoadFunc func)
    {
        if (CheckRelease())
            return;

        if (func == null)
            return;

        DicLoadFunc[t] = func;
    }

    public void SetDelegateUpdateMark(MarkType t, DelegateUpdateMark del)
    {
        if (del == null)
        {
            if (m_dicUpdate.ContainsKey(t))
                m_dicUpdate.Remove(t);
        }
        else
        {
            if (m_dicUpdate.ContainsKey(t))
            {
                m_dicUpdate[t] = del;
            }
            else
            {
                m_dicUpdate.Add(t, del);
            }
        }
    }

    DelegateUpdateMark GetDelegateUpdateMark(MarkType t)
    {
        if (m_dicUpdate.ContainsKey(t))
            return m_dicUpdate[t];

        // When no callback is set, a fallback is returned that only logs and returns null.
        // UpdateMark then ignores that null, so the call is harmless.
        return () =>
        {
            if (D.L)
            {
                Debug.Log("UIMarkProxy.GetDelegateUpdateMark() - delegate was not set for type '" + t.ToString() + "'");
            }

            return null;
        };
    }

    public void UpdateMark(MarkType t)
    {
        var del = GetDelegateUpdateMark(t);

        // The callback runs at once, and its data decides whether the mark is shown or hidden.
        UpdateMark(del());
    }

    // 마크 업데이트
    public void UpdateMark(UIMarkProxyData data)
    {
        if (data == null)
            return;

        Transform t = GetMarkObject(data.Type);

        if (data.bShow)
        {
            if (t == null)
            {
                
                // The mark is loaded the first time it is shown, or again once the cached object was
                // destroyed, and is then cached. The type must have a loader, or the lookup throws.
                GameObject go = DicLoadFunc[data.Type](m_tmParent, data.vPos);
                t = go.GetComponent<Transform>();

                m_dicMark[data.Type] = t;
            }

            // Position and scale are applied on every show, including for a cached mark, so the
            // latest data always wins.
            t.localPosition = data.vPos;
            t.localScale = data.vScale;

            ShowInternal(t);
        }
        else if (t != null)
        {
            HideInternal(t);
        }
    }

    /// <summary>
    /// Runs each callback and applies its result. A callback that returns null leaves its mark
    /// unchanged.
    /// </summary>
    public void UpdateMarkAll()
    {
        foreach (var pair in m_dicUpdate)
        {
            var data = pair.Value();

            UpdateMark(data);
        }
    }

    void ShowInternal(Transform t)
    {
        t.gameObject.SetActive(true);

        UnityUtil.SetLayerRecursively(t, UnityLayer.Show_NoInput);
    }

    void HideInternal(Transform t)
    {
        t.gameObject.SetActive(false);

        UnityUtil.SetLayerRecursively(t, UnityLayer.Hide);
    }

    public void HideMark(MarkType t)
    {
        if (m_dicMark.ContainsKey(t))
            HideInternal(m_dicMark[t]);
    }

    public void HideMarkAll()
    {
        foreach (var pair in m_dicMark)
        {
            HideInternal(pair.Value);
        }
    }

    public void DestroyMark(MarkType t)
    {
        if (m_dicMark.ContainsKey(t))
        {
            // The object is destroyed and removed from the cache, so the next show of this type
            // loads a fresh one.
            Object.Destroy(m_dicMark[t].gameObject);
            m_dicMark.Remove(t);
        }
    }

    public void DestroyMarkAll()
    {
        foreach (var pair in m_dicMark)
        {
            Object.Destroy(pair.Value.gameObject);
        }

        m_dicMark.Clear();
    }

    public void Release()
    {
        // Marks are destroyed and both tables cleared. The proxy cannot be reused afterwards,
        // because Init is only called by the constructor.
        m_tmParent = null;

        DestroyMarkAll();

        DicLoadFunc.Clear();

        m_dicUpdate.Clear();

        m_bRunnable = false;
    }

    bool CheckRelease()
    {
        // Returns true when the instance has been released. The error is logged only when D.L is
        // set.
        if (!m_bRunnable && D.L)
        {
            Debug.LogError("UIMarkProxy - this instance released.");
        }

        return !m_bRunnable;
    }
	

	
	// default load
	
	public GameObject DefaultLoadArrowDown(Transform parent, Vector3 vPos)
    {
        // The other arrow loaders differ only in the z rotation: 0° here, then 270°, 180° and 90°
        // for left, up and right.
        return UnityUtil.LoadArrow(parent, vPos, Quaternion.identity);
    }

    public GameObject DefaultLoadArrowLeft(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadArrow(parent, vPos, Quaternion.Euler(new Vector3(0, 0, 270)));
    }

    public GameObject DefaultLoadArrowUp(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadArrow(parent, vPos, Quaternion.Euler(new Vector3(0, 0, 180)));
    }

    public GameObject DefaultLoadArrowRight(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadArrow(parent, vPos, Quaternion.Euler(new Vector3(0, 0, 90)));
    }

    public GameObject DefaultLoadEvolution(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadEvolutionMark(parent, vPos);
    }

    public GameObject DefaultLoadPearlEvolution(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadPearlEvolutionMark(parent, vPos);
    }

    public GameObject DefaultLoadNew(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadNewMark(parent, vPos);
    }

    public GameObject DefaultLoadMainPearl(Transform parent, Vector3 vPos)
    {
        return UnityUtil.LoadMainPearlMark(parent, vPos);
    }



    public enum MarkType
    {
        Arrow,
        Evolution,
        PearlEvolution,
        New,
        MainPearl
    }
}
