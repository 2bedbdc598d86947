// Stand-in for NGUI's BetterList<T>: a small working replacement with only what the game's scripts call.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	readonly List<T> mItems = new List<T>();

	public int size { get { return mItems.Count; } }

	public T this[int i]
	{
		get { return mItems[i]; }
		set { mItems[i] = value; }
	}

	public void Add(T item) { mItems.Add(item); }

	public bool Remove(T item) { return mItems.Remove(item); }

	public void RemoveAt(int index) { mItems.RemoveAt(index); }

	public void Clear() { mItems.Clear(); }

	/// <summary>Removes and returns the last item.</summary>
	public T Pop()
	{
		T item = mItems[mItems.Count - 1];
		mItems.RemoveAt(mItems.Count - 1);
		return item;
	}

	public IEnumerator<T> GetEnumerator() { return mItems.GetEnumerator(); }

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
