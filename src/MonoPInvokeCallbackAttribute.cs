/*
 * Declares the attribute that Mono-based runtimes find by name to mark a static method as a
 * callback from native code. Its constructor takes the delegate type and keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
