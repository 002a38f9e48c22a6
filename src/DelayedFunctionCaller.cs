/*
 * Runs callbacks later from plain classes by starting coroutines on one hidden MonoBehaviour. That
 * host is made on first use and kept across scene loads.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a function later on the frame loop, from code that has no MonoBehaviour of its own.
/// </summary>
public class DelayedFunctionCaller : MonoBehaviour
{
    private static DelayedFunctionCaller _Instance;

    private static DelayedFunctionCaller Instance
    {
        get
        {
            // Unity's object test also treats a destroyed host as missing, so a new one is made.
            if (!_Instance)
            {
                GameObject host = new GameObject("DelayedFunctionCaller");
                DontDestroyOnLoad(host);
                _Instance = host.AddComponent<DelayedFunctionCaller>();
            }
            return _Instance;
        }
    }

    public static void CallAfterDelay(float inDelay, Action inFunction)
    {
        Instance.StartCoroutine(Call(new WaitForSeconds(inDelay), inFunction));
    }

    public static void CallNextFrame(Action inFunction)
    {
        Instance.StartCoroutine(Call(null, inFunction));
    }

    private static IEnumerator Call(YieldInstruction inWait, Action inFunction)
    {
        // A null wait resumes on the next frame, and a WaitForSeconds wait resumes after that many
        // seconds of scaled time.
        yield return inWait;
        inFunction();
    }
}
