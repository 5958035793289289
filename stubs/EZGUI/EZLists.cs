// Stand-in for EZ GUI (the lists): IUIListObject, IUIContainer, UIListItemContainer, UIScrollList,
// UIComboBox, UIComboBoxItemContainer, IUIComboBoxObject.
// Nothing is drawn. A list keeps its items in order under its own transform, lays them out top to bottom
// (item height plus itemSpacing), scrolls over that length in the viewable area (ScrollPosition 0..1),
// marks the texts of items outside the area as clipped, and reports moves and snapped items.
// An item container is a control: Press() on it (EZControls.cs) is a tap on that row.
using System.Collections.Generic;
using UnityEngine;

public interface IUIContainer
{
	void AddChild(GameObject go);
	void RemoveChild(GameObject go);
}

public interface IUIListObject : IUIObject
{
	UIScrollList GetScrollList();
	void UpdateCameraImmediately();
}

public interface IUIComboBoxObject
{
	GameObject gameObject { get; }
}

public class UIListItemContainer : AutoSpriteControlBase, IUIListObject, IUIContainer
{
	readonly List<GameObject> m_children = new List<GameObject>();

	public UIScrollList GetScrollList() { return UIScrollList.Owning(this); }

	public int Index
	{
		get
		{
			UIScrollList list = GetScrollList();
			return list == null ? -1 : list.IndexOf(this);
		}
	}

	public void AddChild(GameObject go) { if (!m_children.Contains(go)) m_children.Add(go); }
	public void RemoveChild(GameObject go) { m_children.Remove(go); }

	// Collects the controls and texts below the container again (after children were added or removed).
	public void ScanChildren()
	{
		m_children.Clear();
		foreach (Transform t in transform.GetComponentsInChildren<Transform>(true))
		{
			if (t != transform) m_children.Add(t.gameObject);
		}
		if (spriteText == null) spriteText = GetComponentInChildren<SpriteText>();
	}
}

public class UIComboBoxItemContainer : UIListItemContainer, IUIComboBoxObject
{
	public GameObject m_dynamicText;
}

public class UIScrollList : MonoBehaviour, IUIObject
{
	public delegate void DelegateMove();
	public delegate void ItemSnappedDelegate(IUIListObject item);

	public Vector2 viewableArea;
	public float itemSpacing;
	public float extraEndSpacing;
	public bool clipContents = true;
	public bool clipWhenMoving;
	public bool positionItemsImmediately = true;
	public bool touchScroll = true;
	public bool moverFix;
	public bool controlIsEnabled = true;
	public Camera renderCamera;
	public UISlider slider;
	public GameObject[] sceneItems = new GameObject[0];
	public DelegateMove m_delegateMove;

	protected readonly List<IUIListObject> m_items = new List<IUIListObject>();
	readonly Dictionary<string, List<IUIListObject>> m_caching = new Dictionary<string, List<IUIListObject>>();
	ItemSnappedDelegate m_snapped;
	float m_position;
	float m_flowSpacing = -1f;
	EZTween m_scroll;
	IUIListObject m_scrollTarget;

	void Start()
	{
		foreach (GameObject go in sceneItems)
		{
			if (go != null) AddItem(go);
		}
	}

	// The list holding an item: the nearest UIScrollList above it whose items include it.
	internal static UIScrollList Owning(IUIListObject item)
	{
		for (Transform t = item.transform.parent; t != null; t = t.parent)
		{
			UIScrollList list = t.GetComponent<UIScrollList>();
			if (list != null && list.m_items.Contains(item)) return list;
		}
		return null;
	}

	public int Count { get { return m_items.Count; } }
	public IUIListObject GetItem(int index) { return index >= 0 && index < m_items.Count ? m_items[index] : null; }
	internal int IndexOf(IUIListObject item) { return m_items.IndexOf(item); }

	static IUIListObject ListObjectOf(GameObject go)
	{
		IUIListObject item = go.GetComponent<IUIListObject>();
		if (item == null) item = go.AddComponent<UIListItemContainer>();
		return item;
	}

	// ---- adding and removing ----

	public IUIListObject CreateItem(GameObject prefab) { return CreateItem(prefab, m_items.Count, null); }
	public IUIListObject CreateItem(GameObject prefab, string text) { return CreateItem(prefab, m_items.Count, text); }

	IUIListObject CreateItem(GameObject prefab, int index, string text)
	{
		GameObject go = Object.Instantiate(prefab);
		go.SetActive(true);
		IUIListObject item = ListObjectOf(go);
		if (text != null && item is AutoSpriteControlBase) ((AutoSpriteControlBase)item).Text = text;
		InsertItem(item, index);
		return item;
	}

	public void AddItem(GameObject go) { InsertItem(ListObjectOf(go), m_items.Count); }
	public void AddItem(IUIListObject item) { InsertItem(item, m_items.Count); }

	protected void InsertItem(IUIListObject item, int index)
	{
		m_items.Remove(item);
		item.transform.parent = transform;
		m_items.Insert(Mathf.Clamp(index, 0, m_items.Count), item);
		if (positionItemsImmediately) PositionItems();
	}

	// Adds a text object to a horizontally flowing (ticker) list.
	public void InsertTextFlow(GameObject textObject)
	{
		AddItem(textObject);
		if (m_flowSpacing >= 0f) TextItemFlowHorizontaly(m_flowSpacing);
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= m_items.Count) return;
		IUIListObject item = m_items[index];
		m_items.RemoveAt(index);
		if (destroy) Object.Destroy(item.gameObject);
		else item.gameObject.SetActive(false);
		PositionItems();
	}

	// The toolkit eases the rows below into place; here they are placed at once.
	public void RemoveItem(int index, bool destroy, bool doEasing) { RemoveItem(index, destroy); }

	public void RemoveItem(IUIListObject item, bool destroy) { RemoveItem(m_items.IndexOf(item), destroy); }

	public void ClearList(bool destroy)
	{
		while (m_items.Count > 0) RemoveItem(m_items.Count - 1, destroy);
		m_position = 0f;
	}

	// ---- item caching: rows kept under a name to be handed out again after the list is cleared ----

	public void AddCachingList(string group, IUIListObject item)
	{
		List<IUIListObject> cache;
		if (!m_caching.TryGetValue(group, out cache)) m_caching[group] = cache = new List<IUIListObject>();
		if (!cache.Contains(item)) cache.Add(item);
	}

	public int GetCachingCount(string group)
	{
		List<IUIListObject> cache;
		return m_caching.TryGetValue(group, out cache) ? cache.Count : 0;
	}

	// Puts the i-th cached row of the group back at the end of the list and returns it.
	public IUIListObject GetCachingItem(string group, int i)
	{
		List<IUIListObject> cache;
		if (!m_caching.TryGetValue(group, out cache) || i < 0 || i >= cache.Count) return null;
		IUIListObject item = cache[i];
		item.gameObject.SetActive(true);
		AddItem(item);
		return item;
	}

	// Empties the list; the group's cached rows are only hidden, every other row is destroyed.
	public void ClearListAndCaching(string group)
	{
		List<IUIListObject> cache;
		m_caching.TryGetValue(group, out cache);
		while (m_items.Count > 0)
		{
			IUIListObject item = m_items[m_items.Count - 1];
			RemoveItem(m_items.Count - 1, cache == null || !cache.Contains(item));
		}
		m_position = 0f;
	}

	// Shows the first 'count' rows and hides the rest.
	public void TempHideItems(int count)
	{
		for (int i = 0; i < m_items.Count; i++) m_items[i].gameObject.SetActive(i < count);
		PositionItems();
	}

	// ---- layout ----

	static float ItemHeight(IUIListObject item)
	{
		float h = 0f;
		foreach (SpriteRoot s in item.gameObject.GetComponentsInChildren<SpriteRoot>()) h = Mathf.Max(h, s.height);
		return h;
	}

	float ContentLength()
	{
		float len = 0f;
		int shown = 0;
		foreach (IUIListObject item in m_items)
		{
			if (!item.gameObject.activeSelf) continue;
			len += ItemHeight(item);
			shown++;
		}
		return len + Mathf.Max(0, shown - 1) * itemSpacing + extraEndSpacing;
	}

	float ScrollRange { get { return Mathf.Max(0f, ContentLength() - viewableArea.y); } }

	// Lays the shown items out from the top of the viewable area downward at the current scroll offset.
	public void PositionItems()
	{
		if (m_flowSpacing >= 0f) { TextItemFlowHorizontaly(m_flowSpacing); return; }
		float offset = m_position * ScrollRange;
		float y = 0f;
		foreach (IUIListObject item in m_items)
		{
			if (!item.gameObject.activeSelf) continue;
			float h = ItemHeight(item);
			Vector3 p = item.transform.localPosition;
			item.transform.localPosition = new Vector3(p.x, viewableArea.y / 2f - y - h / 2f + offset, p.z);
			// an item of no height (no sized sprite) at the view's top edge is in the view
			bool outside = clipContents && viewableArea.y > 0f && ((h > 0f ? y + h <= offset : y < offset) || y >= offset + viewableArea.y);
			foreach (SpriteText t in item.gameObject.GetComponentsInChildren<SpriteText>(true)) t.SetClippedY(outside);
			y += h + itemSpacing;
		}
	}

	public void RepositionItems() { PositionItems(); }

	// Lays the items out left to right, each after the previous one's text width plus the spacing.
	public void TextItemFlowHorizontaly(float spacing)
	{
		m_flowSpacing = spacing;
		float x = 0f;
		foreach (IUIListObject item in m_items)
		{
			Vector3 p = item.transform.localPosition;
			item.transform.localPosition = new Vector3(x, p.y, p.z);
			SpriteText t = item.gameObject.GetComponentInChildren<SpriteText>();
			x += (t != null ? t.TotalWidth : 0f) + spacing;
		}
	}

	public void UpdateCamera() { PositionItems(); }

	// ---- scrolling ----

	public float ScrollPosition
	{
		get { return m_position; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_position) return;
			m_position = v;
			PositionItems();
			if (m_delegateMove != null) m_delegateMove();
		}
	}

	public void ScrollListTo(float pos)
	{
		StopScroll();
		ScrollPosition = pos;
	}

	public bool IsScrolling { get { return m_scroll != null && !m_scroll.Done; } }
	public bool IsScrollToItemScrolling(IUIListObject item) { return IsScrolling && m_scrollTarget == item; }

	public void AddItemSnappedDelegate(ItemSnappedDelegate del) { m_snapped += del; }

	public void ScrollToItem(int index, float time) { ScrollToItem(GetItem(index), time, EZAnimation.EASING_TYPE.ExponentialOut); }
	public void ScrollToItem(IUIListObject item, float time) { ScrollToItem(item, time, EZAnimation.EASING_TYPE.ExponentialOut); }

	// Scrolls so the item comes to the top of the viewable area, over 'time' seconds of the frame loop,
	// then reports it to the snapped delegates.
	public void ScrollToItem(IUIListObject item, float time, EZAnimation.EASING_TYPE easing)
	{
		int index = m_items.IndexOf(item);
		if (index < 0) return;
		StopScroll();
		float top = 0f;
		for (int i = 0; i < index; i++)
		{
			if (m_items[i].gameObject.activeSelf) top += ItemHeight(m_items[i]) + itemSpacing;
		}
		float range = ScrollRange;
		float target = range > 0f ? Mathf.Clamp01(top / range) : 0f;
		m_scrollTarget = item;
		float from = m_position;
		EZAnimation.Interpolator f = EZAnimation.GetInterpolator(easing);
		m_scroll = EZAnimator.instance.Run(gameObject, time,
			r => ScrollPosition = f(r, from, target - from, 1f),
			() => { m_scrollTarget = null; if (m_snapped != null) m_snapped(item); });
	}

	void StopScroll()
	{
		if (m_scroll != null) m_scroll.Cancel();
		m_scroll = null;
		m_scrollTarget = null;
	}
}

public class UIComboBox : UIScrollList
{
	public int maxRow;

	public bool IsTouch { get { return m_touching; } }
	bool m_touching;

	public new IUIComboBoxObject CreateItem(GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.SetActive(true);
		UIComboBoxItemContainer item = go.GetComponent<UIComboBoxItemContainer>();
		if (item == null) item = go.AddComponent<UIComboBoxItemContainer>();
		item.AddInputDelegate(Touched);
		InsertItem(item, m_items.Count);
		return item;
	}

	void Touched(ref POINTER_INFO ptr)
	{
		m_touching = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG;
	}
}
