// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the sign-in service, not rebuilt. FB.Init calls back
// initialized; nobody is logged in (AccessToken.CurrentAccessToken is null); a log-in ends cancelled; a Graph API
// call ends with an error (this machine has no network); ShareLink, AppRequest and Mobile.AppInvite end cancelled.
// Callbacks run at once inside the call (the SDK calls back on the main thread); an exception one throws is reported.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult { }

    public interface IAppRequestResult : IResult { }

    public interface IAppInviteResult : IResult { }

    public class AccessToken
    {
        internal AccessToken() { }

        /// <summary>Nobody is logged in: always null.</summary>
        public static AccessToken CurrentAccessToken { get { return null; } }

        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; } = new string[0];
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Nobody is logged in: a log-in always ends cancelled.</summary>
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) Call(() => onInitComplete());
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Finish(callback, FacebookResult.Cancel());
        }

        public static void LogOut() { }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Finish(callback, FacebookResult.Fail("Graph API request failed: no network"));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Finish(callback, FacebookResult.Cancel());
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Finish(callback, FacebookResult.Cancel());
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Finish(callback, FacebookResult.Cancel());
            }
        }

        static void Finish<T>(FacebookDelegate<T> callback, FacebookResult result) where T : class, IResult
        {
            if (callback != null) Call(() => callback(result as T));
        }

        static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Engine.Report(e); }
        }
    }

    /// <summary>One result type for every call: cancelled, or failed with an error.</summary>
    sealed class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public Texture2D Texture { get { return null; } }

        public static FacebookResult Cancel()
        {
            return new FacebookResult
            {
                RawResult = "{\"cancelled\":true}",
                ResultDictionary = new Dictionary<string, object> { { "cancelled", true } }
            };
        }

        public static FacebookResult Fail(string error)
        {
            return new FacebookResult
            {
                Error = error,
                RawResult = "{\"error\":\"" + error + "\"}",
                ResultDictionary = new Dictionary<string, object> { { "error", error } }
            };
        }
    }
}
