/*
 * Holds two assignable hooks that each receive an Action; each stays null until set.
 */
using System;

public static class MetroDispatcher
{
    public static Action<Action> InvokeOnAppThread { get; set; }

    public static Action<Action> InvokeOnUIThread { get; set; }
}
