// Stand-in for the NGUI plug-in's UITweener: a component that eases a value from 'from' to 'to' over 'duration'.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn
    }

    public float duration = 1f;
    public Method method = Method.Linear;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _Factor;

    // Reuses the tween of that type on the object (or adds one), rewound and playing for inDuration.
    public static T Begin<T>(GameObject inGameObject, float inDuration) where T : UITweener
    {
        T tween = inGameObject.GetComponent<T>();
        if (tween == null)
        {
            tween = inGameObject.AddComponent<T>();
        }
        tween.duration = inDuration;
        tween._Factor = 0f;
        tween.enabled = true;
        return tween;
    }

    public void ResetToBeginning()
    {
        _Factor = 0f;
        Sample(0f);
    }

    // Runs each frame while enabled; at the end it applies 'to', switches itself off and fires onFinished.
    private void Update()
    {
        _Factor = duration > 0f ? _Factor + Time.deltaTime / duration : 1f;
        if (_Factor < 1f)
        {
            Sample(_Factor);
            return;
        }
        _Factor = 1f;
        Sample(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    private void Sample(float inFactor)
    {
        OnUpdate(method == Method.EaseIn ? 1f - (float)Math.Sin(0.5 * Math.PI * (1f - inFactor)) : inFactor);
    }

    protected abstract void OnUpdate(float inFactor);
}
