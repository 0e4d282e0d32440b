// Stand-in for the Facebook SDK: there is no sign-in service here. Init marks it initialised and a
// shared link is printed and reported as shared.
using System;

namespace Facebook.Unity
{
    public interface IShareResult
    {
        string PostId { get; }
        bool Cancelled { get; }
        string Error { get; }
    }

    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>A restart of the player (EngineHost.Reset) starts a new, uninitialised session.</summary>
        internal static void Restart()
        {
            IsInitialized = false;
        }

        public static void Init()
        {
            IsInitialized = true;
            Console.WriteLine("Facebook: initialised");
        }

        public static void ShareLink(Uri contentURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("Facebook: shared " + contentURL);
            if (callback != null)
            {
                callback(new ShareResult(contentURL.ToString()));
            }
        }

        class ShareResult : IShareResult
        {
            public ShareResult(string link)
            {
                PostId = link;
            }

            public string PostId { get; private set; }
            public bool Cancelled { get { return false; } }
            public string Error { get { return null; } }
        }
    }
}

namespace Facebook.Unity.Canvas
{
    /// <summary>The game imports this namespace but runs on no canvas.</summary>
    public static class CanvasFacebook
    {
    }
}
