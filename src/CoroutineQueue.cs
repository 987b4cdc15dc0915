/*
 * Runs queued coroutines one at a time on the owner behaviour: StartQueue launches a loop that
 * starts the next dequeued coroutine and waits for it to finish, or waits one frame while the
 * queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroutineQueue : MonoBehaviour {

    Queue<IEnumerator> queue = new Queue<IEnumerator>();

    Coroutine mainCoroutine;
    MonoBehaviour owner;

    public CoroutineQueue(MonoBehaviour owner)
    {
        this.owner = owner;
    }

    public void StartQueue()
    {
        mainCoroutine = owner.StartCoroutine(ProcessQueue());
    }

    public void StopQueue()
    {
        // Only the loop stops; a queued coroutine already started on the owner keeps running.
        owner.StopCoroutine(mainCoroutine);
        mainCoroutine = null;
    }

    public void EnqueueAction(IEnumerator action)
    {
        queue.Enqueue(action);
    }

    IEnumerator ProcessQueue()
    {
        while(true)
        {
            if (queue.Count > 0)
            {
                // Yielding the started coroutine holds the loop until it completes, so queued
                // actions never overlap.
                yield return owner.StartCoroutine(queue.Dequeue());
            }

            else
            {
                yield return null;
            }
        }
    }
}
