/*
 * Hands out items from an inspector-filled list in round-robin order.
 */
using UnityEngine;
using System.Collections.Generic;
using TalteBex;

public class PoolList : CacheBehaviour
{
    public List<GameObject> list;
	
	private int index;
	private int Index
	{
		get { return index; }
		set { index = value % (list.Count); }
	}
	
	public GameObject GetCurrent()
	{
		return list[Index];
	}
	
	public GameObject GetNext()
	{
		// Post-increment returns the current item, then the setter wraps the index: with three
		// items, indices go 0, 1, 2, 0.
		return list[Index++];
	}

    public GameObject Pick()
    {
        return GetNext();
    }

    public T Pick<T>() where T : class
    {
        return Pick().GetComponent<T>();
    }
}
