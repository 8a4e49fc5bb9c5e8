// Stands in for the Facebook SDK for Unity (Facebook.Unity): Init calls back; ShareLink appends the
// post to facebook_posts.txt in the data folder and answers posted; AppRequest with recipients
// appends the request to facebook_requests.txt and answers the recipients, with none it answers
// cancelled (there is no friend picker here). Results arrive on a frame (Engine.Post).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class Result : IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();

        /// <summary>RawResult is the dictionary as JSON.</summary>
        public static Result Of(Dictionary<string, object> values, bool cancelled = false) => new Result
        {
            Cancelled = cancelled,
            ResultDictionary = values,
            RawResult = "{" + string.Join(",", values.Select(v => Json(v.Key) + ":" + (v.Value is bool b ? (b ? "true" : "false") : Json(v.Value.ToString())))) + "}",
        };

        static string Json(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
    }

    public static class FB
    {
        static bool initialized;
        /// <summary>
        /// Not in the Facebook SDK: it clears the initialized flag, so ShareLink and AppRequest
        /// throw again until Init is called.
        /// </summary>
        internal static void ResetStandIn() => initialized = false;

        /// <summary>
        /// onHideUnity is never called here, whereas the SDK calls it when its dialogs hide or show
        /// the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            initialized = true;
            Engine.Post(() => onInitComplete?.Invoke());
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            RequireInit();
            string postId = Guid.NewGuid().ToString("N").Substring(0, 16);
            Append("facebook_posts.txt", "post " + postId + " at " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                "  uri: " + contentURL, "  title: " + contentTitle, "  description: " + contentDescription, "  picture: " + photoURL);
            Debug.Log("Facebook: shared " + contentURL + " (" + postId + ")");
            var result = Result.Of(new Dictionary<string, object> { { "id", postId }, { "posted", true } });
            Engine.Post(() => callback?.Invoke(result));
        }

        /// <summary>
        /// filters, excludeIds and maxRecipients are ignored here, whereas the SDK's request dialog
        /// applies them.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            RequireInit();
            var recipients = (to ?? Enumerable.Empty<string>()).Where(r => !string.IsNullOrEmpty(r)).ToList();
            Result result;
            if (recipients.Count == 0)
            {
                // Recipients are picked in Facebook's friend dialog, which does not exist here: the request is cancelled.
                result = Result.Of(new Dictionary<string, object> { { "cancelled", true } }, cancelled: true);
            }
            else
            {
                string requestId = Guid.NewGuid().ToString("N").Substring(0, 16);
                Append("facebook_requests.txt", "request " + requestId + " at " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    "  to: " + string.Join(",", recipients), "  title: " + title, "  message: " + message, "  data: " + data);
                result = Result.Of(new Dictionary<string, object> { { "request", requestId }, { "to", string.Join(",", recipients) } });
            }
            Engine.Post(() => callback?.Invoke(result));
        }

        static void RequireInit()
        {
            if (!initialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
        }

        static void Append(string file, params string[] lines)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(Path.Combine(Application.persistentDataPath, file), lines);
        }
    }
}
