/*
 * Wraps float, date and string values so that reads and writes pass through a checking layer. The
 * float and date wrappers hand every value to a BCryptValue, with the date first turned into a
 * string by UnityUtil.SafeDateFull and read back by UnityUtil.SafeDateParse. BCryptString instead
 * keeps the text beside an additive checksum, which it recomputes on each read and reports to
 * PhpManager.CheckMemory when the two differ. BCryptList holds protocol objects and calls SetCrypt
 * on each one added through Add, so its IsCrypt flag is set before it enters the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/*
  문자열 포멧의 변수는 Hash 를 사용함.
*/
public class BCryptFloat
{
    /// <summary>
    /// Every constructor assigns this through _SetCrypt, and all access through val assumes it is
    /// non-null.
    /// </summary>
    BCryptValue m_Crypt = null;

    // 생성자
    public BCryptFloat()
    {
        _SetCrypt();
    }
    public BCryptFloat(bool crypt)
    {
        _SetCrypt();
    }
    public BCryptFloat(bool crypt,float init)
    {
        _SetCrypt();
        // Runs after _SetCrypt, so the BCryptValue exists before the initial value is written.
        val = init;
    }
    public void SetCrypt()
    {
    }
    /// <summary>
    /// Builds a fresh BCryptValue but keeps the current number by reading val from the old one
    /// first. On first use m_Crypt is null, so the value starts at 0; later calls carry the stored
    /// number across.
    /// </summary>
    private void _SetCrypt()
    {
        float init = 0.0f;
        if (m_Crypt != null)
        {
            init = val;
        }   
        m_Crypt = new BCryptValue();
        val = init;
    }

    public void Test() {
        m_Crypt.Test();
    }

    // 변수 접근자
    public float val
    {
        set { m_Crypt.Set(value); }
        get { return m_Crypt.GetFloat(); }
    }
    public float Get() { return val; }
    public void Set(float v) { val = v; }
}

public class BCryptDate
{
    BCryptValue m_Crypt = null;

    // 생성자
    public BCryptDate()
    {
        _SetCrypt();
    }
    public BCryptDate(bool crypt)
    {
        _SetCrypt();
    }
    public void SetCrypt()
    {
    }
    private void _SetCrypt()
    {
        // With no BCryptValue yet, the value starts at UnityUtil.DefaultDate; otherwise the
        // current date is carried over to the new BCryptValue.
        DateTime init = UnityUtil.DefaultDate;
        if (m_Crypt != null)
        {
            init = val;
        }
        m_Crypt = new BCryptValue();
        val = init;    
    }

    public void Test()
    {
        m_Crypt.Test();
    }

    // 변수 접근자 // 파싱법 변경(지역 OS 에 따른 문제해결법)
    public DateTime val
    {
        set {
            // The date is held only as a string, so it round-trips through SafeDateFull and
            // SafeDateParse on every write and every read.
            string str = UnityUtil.SafeDateFull(value);
            m_Crypt.Set(str);
        }
        get {
            string str = m_Crypt.GetString();
            return UnityUtil.SafeDateParse(str);
        }
    }
}

public class BCryptString
{
    public BCryptString()
    {
        
    }
    public BCryptString(bool crypt)
    {
        
    }
    public void SetCrypt()
    {
    }
    // 변수 접근자

    int     m_hash;
    /// <summary>
    /// Stored as given. m_hash is the sum over all characters of char code plus 1-based position,
    /// so "AB" gives (65+1)+(66+2)=134. A null value and an empty string both leave a hash of 0.
    /// </summary>
    string  m_value = string.Empty;
    public void Test() {}

    public string val
    {
        set
        {
            if (null == value)
            {
                m_hash = 0;
            }
            else
            {
                int hash = 0;
                for (int i = 0; i < value.Length; ++i)
                {
                    hash += (int)value[i];
                    hash += i + 1;
                }
                m_hash = hash;
            }
            m_value = value;
        }
        get
        {
            // A null value reads back as an empty string. A nonzero hash here means the two fields
            // no longer match what the setter wrote.
            if (null == m_value)
            {
                if (m_hash != 0)
                    PhpManager.CheckMemory();
                return string.Empty;
            }
            // Recomputes the setter's checksum. On a difference it calls CheckMemory but still
            // returns the stored string.
            int hash = 0;
            for (int i = 0; i < m_value.Length; ++i)
            {
                hash += (int)m_value[i];
                hash += i + 1;
            }
            if (hash != m_hash)
                PhpManager.CheckMemory();

            return m_value;
        }
    }
    public string Get() { return val; }
    public void Set(string v) { val = v; }
}


// Validation Crypt List
// 리스트에 추가되는 항목에 대해 SetCrypt함수를 호출시켜준다.
public class BCryptList<T> where T : BProtocolBase
{
    List<T>     m_list = new List<T>();

    public BCryptList() {
    }
    /// <summary>
    /// Only Add marks the item with SetCrypt; Insert stores the item unchanged.
    /// </summary>
    public void Add(T t)
    {
        t.SetCrypt();
        m_list.Add(t);
    }
    public int Count
    {
        get { return m_list.Count; }
    }
    public List<T>.Enumerator GetEnumerator()
    {
        return m_list.GetEnumerator();
    }

    public void SetCrypt()
    {
        foreach (var it in m_list)
        {
            it.SetCrypt();
        }
    }
    /// <summary>
    /// Replaces the contents with the items of t, so both lists share the same object references.
    /// </summary>
    public void Set(BCryptList<T> t)
    {
        Clear();
        foreach (var it in t)
        {
            t.SetCrypt();
            m_list.Add(it);
        }
    }

    // wrapping
    public void Insert(int i, T t)        { m_list.Insert(i, t); }
    public void Remove(T t)               { m_list.Remove(t); }
    public void RemoveAt(int i)           { m_list.RemoveAt(i); }
    public void Clear()                   { m_list.Clear(); }
    public T At(int i)                    { return m_list[i]; }
    public T this[int i]
    {
        get { return m_list[i]; }
    }
    /// <summary>
    /// Copies references into a new array, so later list changes do not affect it.
    /// </summary>
    public T[] ToArray()
    {
        T[] ts = new T[m_list.Count];
        for (int i = 0; i < m_list.Count; ++i)
        {
            ts[i] = m_list[i];
        }
        return ts;
    }
    // List 의 해당 함수를 바로 사용하는 경우
    public bool Contain(T t)              { return m_list.Contains(t); }
    public void Sort(Comparison<T> comparison) { m_list.Sort(comparison); }
    public T Find(Predicate<T> match) { return m_list.Find(match); }

    /// <summary>
    /// Swaps each index with a random index anywhere in the list. Random.Range with int arguments
    /// excludes the upper bound, so rand stays within 0..Count-1.
    /// </summary>
    public void Shuffle()
    { //순서 랜덤
        for (int i = 0; i < m_list.Count; ++i)
        {
            T temp = m_list[i];
            int rand = UnityEngine.Random.Range(0, m_list.Count);
            m_list[i] = m_list[rand];
            m_list[rand] = temp;
        }
    }
}
