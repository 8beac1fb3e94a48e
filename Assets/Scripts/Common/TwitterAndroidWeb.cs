using System;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Signs in through the device browser. The browser's redirect comes back as Unity's message to
    /// MainModel.OnTwitterAuthCallback with the redirect url, or OnTwitterAuthCancel.
    /// </summary>
    public class TwitterAndroidWeb : ITwitter
    {
        private const string AuthorizeUrl = "https://api.twitter.com/oauth/authorize";
        private const string TweetUrl = "https://twitter.com/intent/tweet?text=";

        private ITwitterCallback callback;

        public void SetCallback(ITwitterCallback callback)
        {
            this.callback = callback;
        }

        public void SignIn()
        {
            // Submit and the message stay off until the redirect reports a sign-in.
            this.callback.SetSubmitStatus(false);
            Application.OpenURL(AuthorizeUrl);
        }

        public void AuthCallback(string url)
        {
            if (this.callback == null)
            {
                return;
            }

            // The redirect carries oauth_verifier only when the user allowed the sign-in.
            int query = url.IndexOf('?');
            foreach (string parameter in url.Substring(query + 1).Split('&'))
            {
                if (parameter.StartsWith("oauth_verifier=") && parameter.Length > "oauth_verifier=".Length)
                {
                    this.callback.SetSubmitStatus(true);
                    return;
                }
            }

            this.callback.OnAuthFailed();
        }

        public void AuthCancel()
        {
            if (this.callback != null)
            {
                this.callback.OnAuthCancel();
            }
        }

        public void Tweet(string text)
        {
            Application.OpenURL(TweetUrl + Uri.EscapeDataString(text));
        }
    }
}
