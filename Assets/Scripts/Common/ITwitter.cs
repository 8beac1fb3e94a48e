namespace Assets.Scripts.Common
{
    /// <summary>
    /// Signs in to Twitter and posts a message; results go to the callback that is set.
    /// </summary>
    public interface ITwitter
    {
        void SetCallback(ITwitterCallback callback);

        void SignIn();

        void AuthCallback(string url);

        void AuthCancel();

        void Tweet(string text);
    }

    public interface ITwitterCallback
    {
        void SetSubmitStatus(bool enabled);

        void OnAuthCancel();

        void OnAuthFailed();
    }
}
