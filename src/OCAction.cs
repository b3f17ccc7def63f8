/*
 * Pairs a callback with an owner object, and Invoke runs the callback only while obj is non-null.
 * Because obj is typed object, the check compares references, so a destroyed Unity object assigned
 * to it still counts as present. action must be set whenever obj is set.
 */
using System;

public class OCAction
{
    public object obj;
    public Action action;
    public void Invoke()
    {
        if (obj != null)
        {
            action();
        }
    }
}

public class OCAction<T>
{
    public object obj;
    public Action<T> action;
    public void Invoke(T param)
    {
        if (obj != null)
        {
            action(param);
        }
    }
}

public class OCAction<T1,T2>
{
    public object obj;
    public Action<T1,T2> action;
    public void Invoke(T1 param1, T2 param2)
    {
        if (obj != null)
        {
            action(param1, param2);
        }
    }
}
