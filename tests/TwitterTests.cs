/*
 * Drives the main menu's Twitter panel through scripts and checks the printed screens and the URLs
 * the game opens. Message commands call MainModel's sign-in callbacks directly. The first test
 * signs in and posts; the second covers a denied sign-in, a cancel, the back button and the escape
 * key.
 */
using Xunit;

namespace Tests
{
    /// <summary>
    /// Signing in to Twitter and posting from the main menu; the example's message command stands in
    /// for the browser's redirect back to the game.
    /// </summary>
    public class TwitterTests
    {
        [Fact]
        public void SignedInPlayerPostsTheTypedMessageInCapitals()
        {
            using (var game = new GameRun())
            {
                // Submit is clicked before sign-in to show that the button isn't there yet.
                string output = game.Play("wait 1; click ButtonTwitter; show; click ButtonTweetSubmit; message MainModel OnTwitterAuthCallback https://game/cb?oauth_token=t&oauth_verifier=v; " +
                    "type so fun; show; click ButtonTweetSubmit; show");

                Assert.Contains("[url] https://api.twitter.com/oauth/authorize", output);
                Assert.Contains("PanelTwitter\n    InputTweet input \"\" (off)\n    ButtonTweetBack", output);
                Assert.Contains("[click] nothing named ButtonTweetSubmit", output);
                // After sign-in the input holds its preset text, and the typed words are added
                // after it, all in capitals.
                Assert.Contains("InputTweet input \"CHECK THIS GAME OUT!SO FUN\"\n    ButtonTweetSubmit", output);
                // Spaces are sent as %20 and the exclamation mark as %21.
                Assert.Contains("[url] https://twitter.com/intent/tweet?text=CHECK%20THIS%20GAME%20OUT%21SO%20FUN", output);
                // Only the output after the last screen header is checked, so this is the screen
                // after posting.
                Assert.Contains("MainMenu\n  Panel\n", output.Substring(output.LastIndexOf("== screen")));
            }
        }

        [Fact]
        public void RefusedSignInShowsErrorAndCancelOrBackReturnToTheMenu()
        {
            using (var game = new GameRun())
            {
                string refused = game.Play("wait 1; click ButtonTwitter; message MainModel OnTwitterAuthCallback https://game/cb?denied=t; show; " +
                    "message MainModel OnTwitterAuthCancel; show; click ButtonTwitter; click ButtonTweetBack; show; click ButtonTwitter; key escape; show");

                // screens[0] is the output before the first show, so screens[1] to screens[4] are
                // the four shows in order.
                string[] screens = refused.Split("== screen");
                Assert.Contains("InputTweet input \"ERROR\" (off)\n    ButtonTweetBack", screens[1]);
                Assert.Contains("MainMenu\n  Panel\n", screens[2]);
                Assert.Contains("MainMenu\n  Panel\n", screens[3]);
                Assert.Contains("MainMenu\n  Panel\n", screens[4]);
            }
        }
    }
}
