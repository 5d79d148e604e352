using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work on Unity's main thread. Java and the player call back on their own threads; they queue
/// the work here, and this component runs it in its Update, in the order it was queued. A delayed
/// action runs in the first frame whose game time has reached the time it was queued plus the
/// delay. The component is made on first use and kept across scene loads.
/// </summary>
public class Loom : MonoBehaviour
{
    private struct DelayedItem
    {
        public float time;
        public Action action;
    }

    private static readonly object locker = new object();
    private static Loom current;

    private static readonly List<Action> actions = new List<Action>();
    private static readonly List<DelayedItem> delayed = new List<DelayedItem>();

    private readonly Queue<Action> currentActions = new Queue<Action>();

    public static void QueueOnMainThread(Action action)
    {
        QueueOnMainThread(action, 0f);
    }

    /// <summary>
    /// time is a delay in seconds of game time; 0 runs the action in the next Update.
    /// </summary>
    public static void QueueOnMainThread(Action action, float time)
    {
        Initialize();
        lock (locker)
        {
            if (time > 0f)
            {
                delayed.Add(new DelayedItem { time = Time.time + time, action = action });
            }
            else
            {
                actions.Add(action);
            }
        }
    }

    /// <summary>
    /// The task's Action is called with its Data.
    /// </summary>
    public static void QueueOnMainThread(LoomTask task)
    {
        QueueOnMainThread(() => task.Action(task.Data));
    }

    private static void Initialize()
    {
        lock (locker)
        {
            if (current == null)
            {
                GameObject go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                current = go.AddComponent<Loom>();
            }
        }
    }

    private void Update()
    {
        // The queues are copied under the lock and run outside it, so an action may queue more work;
        // that work runs in a later Update.
        lock (locker)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                currentActions.Enqueue(actions[i]);
            }
            actions.Clear();
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].time <= Time.time)
                {
                    currentActions.Enqueue(delayed[i].action);
                    delayed.RemoveAt(i);
                    i--;
                }
            }
        }

        // Each action leaves the queue before it runs: if one throws, the exception ends this Update
        // as in any component, and the actions after it run in the next Update.
        while (currentActions.Count > 0)
        {
            currentActions.Dequeue()();
        }
    }
}
