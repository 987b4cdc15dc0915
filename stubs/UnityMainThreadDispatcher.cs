// Stand-in for UnityMainThreadDispatcher, a community script: other threads queue coroutines that the scene's dispatcher starts in its Update.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher instance;
    private readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
        }
    }

    private void Update()
    {
        lock (queue)
        {
            while (queue.Count > 0) StartCoroutine(queue.Dequeue());
        }
    }
}
