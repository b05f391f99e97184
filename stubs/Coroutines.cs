// Stand-in for what Unity's coroutines wait on: WaitForSeconds (scaled time), WaitUntil,
// WaitForFixedUpdate, and WWW, which prints its request and is done at once.
using System;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public class WaitForFixedUpdate { }

    public class WWW : IDisposable
    {
        public WWW(string url) => Debug.Log("GET " + url);

        public void Dispose() { }

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
