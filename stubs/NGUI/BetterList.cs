// Stand-in for NGUI's BetterList (NGUI, the UI kit, can't be had): NGUI's growable list, as the
// scripts use it (filled by the atlas, asked whether it holds a name).
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    List<T> m_items = new List<T>();

    public int size
    {
        get { return m_items.Count; }
    }

    public T this[int i]
    {
        get { return m_items[i]; }
        set { m_items[i] = value; }
    }

    public void Add(T item)
    {
        m_items.Add(item);
    }

    public bool Contains(T item)
    {
        return m_items.Contains(item);
    }

    public IEnumerator<T> GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_items.GetEnumerator();
    }
}
