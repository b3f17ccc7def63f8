using System;

/// <summary>
/// A list saved or sent as JSON. JsonUtility reads and writes objects only, not a bare array, so
/// the list is wrapped in this object, as QueueArray wraps the notification queue.
/// </summary>
[Serializable]
public class JsonArray<T>
{
    public T[] items;
}
