using System;
using System.Collections.Concurrent;
using UnityEngine;

/// <summary>
/// Runs queued actions in Update on the main thread, for callbacks of SDKs and sockets that arrive
/// on other threads. One object, kept across scenes.
/// </summary>
public class ExecuteOnMainThreadController : MonoBehaviour
{
    public static readonly ConcurrentQueue<Action> ExecuteOnMainThread = new ConcurrentQueue<Action>();

    static ExecuteOnMainThreadController instance;

    /// <summary>
    /// Creates the object the first time; later calls do nothing.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            instance = new GameObject("ExecuteOnMainThread").AddComponent<ExecuteOnMainThreadController>();
            DontDestroyOnLoad(instance.gameObject);
        }
    }

    void Update()
    {
        Action action;
        while (ExecuteOnMainThread.TryDequeue(out action))
        {
            action();
        }
    }
}
