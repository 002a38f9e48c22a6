// Stand-in for the NGUI plug-in's EventDelegate: a callback kept in an event list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _Callback;

    public EventDelegate(Callback inCallback)
    {
        _Callback = inCallback;
    }

    // Replaces whatever the list held with the one callback.
    public static void Set(List<EventDelegate> inList, Callback inCallback)
    {
        inList.Clear();
        inList.Add(new EventDelegate(inCallback));
    }

    public static void Execute(List<EventDelegate> inList)
    {
        foreach (EventDelegate eventDelegate in new List<EventDelegate>(inList))
        {
            eventDelegate._Callback?.Invoke();
        }
    }
}
