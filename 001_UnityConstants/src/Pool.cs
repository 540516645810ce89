/*
 * Creates count copies of a prefab under this object, either on Start when initOnStart is set or
 * through a call to Initialize, and hands them out through LoopList.GetNext.
 */
using UnityEngine;
using TalteBex;

public class Pool : CacheBehaviour
{
    public GameObject prefab;
    public int count;
    public LoopList<GameObject> list;
    [SerializeField]
    private bool initOnStart;

	void Start()
	{
		if (initOnStart)
            Initialize();
	}

    public void Initialize()
    {
        list = new LoopList<GameObject>();
        for (int i = 0; i < count; i++) {
            GameObject go = Instantiate(prefab);
            go.transform.parent = transform;
            go.name = prefab.name;
            list.Add(go);
        }
    }

    public GameObject Pick()
    {
        return list.GetNext();
    }

    public T Pick<T>() where T : class
    {
        return Pick().GetComponent<T>();
    }
}
