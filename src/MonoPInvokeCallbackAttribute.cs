using System;

/// <summary>
/// Marker only: the Type argument is accepted but never stored.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    // Nothing to do for MonoPInvokeCallback    
    public MonoPInvokeCallbackAttribute(Type type) { }
}
