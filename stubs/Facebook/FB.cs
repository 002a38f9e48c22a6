// Stands in for the Facebook SDK, offline: it starts up, but sign-in and every request fail unless a test plays Facebook through Service.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FBResult
{
    public string Text;
    public string Error;
    public Texture2D Texture;
}

public static class FB
{
    /// <summary>
    /// Plays Facebook: gets each request as text ("LOGIN email, user_friends", "GET /me", "POST /me/scores score=1500",
    /// "APPREQUEST Invite Friends! to= data=") and gives the answer's text; null is no answer. A login's answer is the user's id.
    /// </summary>
    public static Func<string, string> Service;
    public static bool IsLoggedIn;
    public static string UserId;
    public static string AccessToken;

    private class InitRunner : MonoBehaviour
    {
        public Action OnInitComplete;
        private void Start() { OnInitComplete(); Destroy(gameObject); }
    }

    private static FBResult Ask(string inRequest)
    {
        string text = Service == null ? null : Service(inRequest);
        return new FBResult { Text = text, Error = text == null ? "Network unreachable" : null };
    }

    public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
    {
        new GameObject("FB").AddComponent<InitRunner>().OnInitComplete = onInitComplete;
    }

    public static void ActivateApp() { }

    public static void Login(string scope, Action<FBResult> callback)
    {
        FBResult result = Ask("LOGIN " + scope);
        if (result.Error == null)
        {
            IsLoggedIn = true;
            UserId = result.Text;
            AccessToken = "token-" + result.Text;
        }
        callback(result);
    }

    public static void Logout() { IsLoggedIn = false; }

    public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData)
    {
        string form = formData == null ? "" : " " + string.Join("&", formData.Select(p => p.Key + "=" + p.Value));
        callback(Ask(method + " " + query + form));
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback)
    {
        callback(Ask("APPREQUEST " + title + " to=" + (to == null ? "" : string.Join(",", to)) + " data=" + data));
    }

    public static void GetDeepLink(Action<FBResult> callback) { callback(Ask("DEEPLINK")); }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }

    public sealed class OGActionType
    {
        public static readonly OGActionType Send = new OGActionType(), AskFor = new OGActionType();
    }
}
