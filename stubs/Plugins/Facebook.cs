// Stand-in for the Facebook sign-in plug-in (Prime31's Facebook for Android): a sign-in service is not
// rebuilt here. There is no session until a test or the host logs in (LogIn); then the profile and
// friend requests are answered from the small data below, and the session-opened event is raised.
using System;
using System.Collections.Generic;

public static class FacebookAndroid
{
    internal static bool session;

    public static bool isSessionValid() { return session; }

    /// <summary>Asks for a sign-in; it opens a session only when the person at the keyboard or a test has logged in.</summary>
    public static void loginWithReadPermissions(string[] permissions)
    {
        if (Facebook.pendingLogin == null) return;
        session = true;
        FacebookManager.RaiseSessionOpened();
    }
}

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;

    internal static void RaiseSessionOpened() { sessionOpenedEvent?.Invoke(); }
}

public class Facebook
{
    public static readonly Facebook instance = new Facebook();

    internal static Dictionary<string, object> pendingLogin;
    private static List<object> friends = new List<object>();

    /// <summary>Signs an account in for the next login (a test's or the host's own call); an empty email is one the account does not share.</summary>
    public static void LogIn(string id, string name, string email, params string[] friendIdsAndNames)
    {
        pendingLogin = new Dictionary<string, object> { { "id", id }, { "name", name } };
        if (!string.IsNullOrEmpty(email)) pendingLogin["email"] = email;
        friends = new List<object>();
        for (int i = 0; i + 1 < friendIdsAndNames.Length; i += 2)
            friends.Add(new Dictionary<string, object> { { "id", friendIdsAndNames[i] }, { "name", friendIdsAndNames[i + 1] } });
    }

    /// <summary>Ends the session and forgets the account.</summary>
    public static void LogOut()
    {
        pendingLogin = null;
        FacebookAndroid.session = false;
    }

    public void graphRequest(string path, Action<string, object> completionHandler)
    {
        if (!FacebookAndroid.session) completionHandler("no session", null);
        else if (path == "me") completionHandler(null, new Dictionary<string, object>(pendingLogin));
        else completionHandler("unknown graph path " + path, null);
    }

    public void getFriends(Action<string, object> completionHandler)
    {
        if (!FacebookAndroid.session) completionHandler("no session", null);
        else completionHandler(null, new Dictionary<string, object> { { "data", new List<object>(friends) } });
    }
}

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj) { UnityEngine.Debug.Log(obj); }
    }
}
