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

    public void Execute()
    {
        if (_Callback != null)
        {
            _Callback();
        }
    }

    // Replaces whatever the list held with the one callback.
    public static EventDelegate Set(List<EventDelegate> inList, Callback inCallback)
    {
        EventDelegate eventDelegate = new EventDelegate(inCallback);
        inList.Clear();
        inList.Add(eventDelegate);
        return eventDelegate;
    }

    public static void Execute(List<EventDelegate> inList)
    {
        foreach (EventDelegate eventDelegate in new List<EventDelegate>(inList))
        {
            eventDelegate.Execute();
        }
    }
}
