// Stand-in for the Facebook SDK for Unity (Facebook.Unity; sign-in service): no network. Init calls
// back at once; a login signs the local player in at once and answers success with the granted
// permissions as JSON; the Graph call "me" answers the local player's name and id.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        /// <summary>
        /// Cancelled is never true here, so no login reports that the player closed the dialog,
        /// unlike the Facebook SDK, where a cancelled login sets it.
        /// </summary>
        public bool Cancelled { get { return false; } }

        public static Result Success(Dictionary<string, object> body)
        {
            return new Result { ResultDictionary = body, RawResult = MiniJSON.jsonEncode(body) };
        }

        public static Result Failure(string error)
        {
            return new Result { Error = error, ResultDictionary = new Dictionary<string, object>() };
        }
    }

    public static class FB
    {
        public const string LocalUserId = "100000000000001";

        public static bool IsLoggedIn { get; private set; }

        public static string LocalUserName
        {
            get { return string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = true;
            var body = new Dictionary<string, object>
            {
                { "user_id", LocalUserId },
                { "granted_permissions", new List<object>(permissions ?? new string[0]) },
                { "declined_permissions", new List<object>() }
            };
            UnityEngine.Debug.Log("FB stand-in: logged in " + LocalUserName);
            if (callback != null)
            {
                callback(Result.Success(body));
            }
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        // Only the "me" node is answered (with "name" and "id"); anything else answers an error.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback,
                               IDictionary<string, string> formData = null)
        {
            Result result;
            // The query string is cut off, and the method and formData are ignored, so
            // "me?fields=picture" still answers only name and id, while the Graph API returns the
            // fields asked for.
            string path = (query ?? "").Split('?')[0].Trim('/');
            if (!IsLoggedIn)
            {
                result = Result.Failure("Not logged in");
            }
            else if (path == "me")
            {
                result = Result.Success(new Dictionary<string, object>
                {
                    { "name", LocalUserName },
                    { "id", LocalUserId }
                });
            }
            else
            {
                result = Result.Failure("FB stand-in answers only \"me\", not \"" + query + "\"");
            }
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
