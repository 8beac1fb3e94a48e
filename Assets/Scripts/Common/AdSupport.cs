/*
 * Drives Google Mobile Ads banner and interstitial views through Unity's Java bridge, posting
 * every view call to the Android UI thread with runOnUiThread. Start caches the current activity,
 * starts the banner coroutine and queues the first interstitial load. The banner is built once
 * after 30 seconds and then sent a new request each minute while
 * Persistence.Database.InterstitialEnabled is false; while that flag is true the banner is paused
 * and hidden, then shown again once it clears. The interstitial object is created on first use and
 * reused, and the public methods only queue work, returning before it runs.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Common
{
    public class AdSupport : MonoBehaviour {
        /// <summary>
        /// Set in Start; every other method calls through it, so nothing here may run before Start.
        /// </summary>
        private AndroidJavaObject activity;
        /// <summary>
        /// Stays null until InitializeBannerAndroid runs on the UI thread; the hide, show and load
        /// runnables all dereference it.
        /// </summary>
        private AndroidJavaObject adView;
        private AndroidJavaObject interstitial;

        // Use this for initialization
        void Start () {
            var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

            StartCoroutine (RunBannerAndroid ());

            LoadInterstitialAndroid ();
        }

        public void TryLoadInterstitial() {
            LoadIfNotLoadedAndroid();
        }

        public void ShowInterstitial() {
            ShowInterstitialAndroid();
        }

        IEnumerator RunBannerAndroid() {
            yield return new WaitForSeconds(30);

            // Queued before any load, hide or show runnable, so the UI thread, running them in
            // queue order, finds adView already set.
            activity.Call ("runOnUiThread", new AndroidJavaRunnable (InitializeBannerAndroid));
            // One wait object and one load runnable are reused on every pass instead of being
            // allocated each minute.
            WaitForSeconds waitSeconds = new WaitForSeconds(60);
            AndroidJavaRunnable load = new AndroidJavaRunnable(LoadBannerAndroid);
            while (true) {
                // While the flag stays true the banner is hidden once and the flag polled every 60
                // seconds; after it clears, the banner is shown and the next load waits a further
                // 60 seconds.
                if (!Persistence.Database.InterstitialEnabled) {
                    activity.Call ("runOnUiThread", load);
                }
                else {
                    Debug.Log("Will hide banner ADs");
                    activity.Call ("runOnUiThread", new AndroidJavaRunnable (HideBannerAndroid));
                    while (Persistence.Database.InterstitialEnabled) {
                        yield return waitSeconds;
                    }
                    Debug.Log("Will show banner ADs");
                    activity.Call ("runOnUiThread", new AndroidJavaRunnable (ShowBannerAndroid));
                }
                yield return waitSeconds;
            }
        }

        void HideBannerAndroid() {
            // The view is paused before being hidden; ShowBannerAndroid reverses this order,
            // making it visible before resuming it.
            adView.Call("pause");
            using (AndroidJavaClass viewClass = new AndroidJavaClass("android.view.View")) {
                adView.Call("setVisibility", viewClass.GetStatic<int>("GONE"));
            }
        }

        void ShowBannerAndroid() {
            using (AndroidJavaClass viewClass = new AndroidJavaClass("android.view.View")) {
                adView.Call("setVisibility", viewClass.GetStatic<int>("VISIBLE"));
            }
            adView.Call("resume");
        }

        void InitializeBannerAndroid() {
            // A full-screen vertical layout with top gravity is added over the activity's content
            // so the banner sits at the top; the using blocks release only the C# handles, while
            // adView is kept in its field.
            using (var layout = new AndroidJavaObject ("android.widget.LinearLayout", activity))
            using (var linLayoutClass = new AndroidJavaClass ("android.widget.LinearLayout"))
            using (var gravityClass = new AndroidJavaClass ("android.view.Gravity"))
            using (var layoutParamsClass = new AndroidJavaClass ("android.view.ViewGroup$LayoutParams")) {

                var gravity = gravityClass.GetStatic<int> ("TOP");
                layout.Call ("setGravity", gravity);

                var vertical = linLayoutClass.GetStatic<int> ("VERTICAL");
                layout.Call ("setOrientation", vertical);

                var MATCH_PARENT = layoutParamsClass.GetStatic<int> ("MATCH_PARENT");
                using (var layoutParams = new AndroidJavaObject ("android.widget.LinearLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT)) {
                    activity.Call ("addContentView", layout, layoutParams);
                }

                adView = new AndroidJavaObject ("com.google.android.gms.ads.AdView", activity);
                using (var adSizeClass = new AndroidJavaClass ("com.google.android.gms.ads.AdSize")) {
                    adView.Call ("setAdSize", adSizeClass.GetStatic<AndroidJavaObject> ("SMART_BANNER"));
                    // The ad unit ID
                    adView.Call ("setAdUnitId", "YOUR_BANNER_AD_UNIT_ID");

                    layout.Call ("addView", adView);
                }
            }
        }

        void LoadBannerAndroid () {
            using (var builder = new AndroidJavaObject("com.google.android.gms.ads.AdRequest$Builder")) {
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_1").Dispose();  // Nexus 7
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_2").Dispose();  // Moto G
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_3").Dispose();  // Nexus 5
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_4").Dispose();  // Sony Z3

                // Builds an ad request. Use Builder.addKeyword() to add a keyword string. 
                var adRequest = builder.Call<AndroidJavaObject> ("build"); 

                // Loads an ad with the ad request. 
                adView.Call("loadAd", adRequest);
                adRequest.Dispose();
            }
        }

        void LoadIfNotLoadedAndroid() {
            activity.Call ("runOnUiThread", new AndroidJavaRunnable (DoLoadIfNotLoadedAndroid));
        }

        void DoLoadIfNotLoadedAndroid() {
            DoCreateInterstitialAndroid();

            // Requests a new ad only when none is waiting, so repeated TryLoadInterstitial calls
            // leave an already loaded ad in place.
            if (!interstitial.Call<bool> ("isLoaded")) {
                DoLoadInterstitialAndroid();
            }
        }

        void LoadInterstitialAndroid () {
            activity.Call ("runOnUiThread", new AndroidJavaRunnable (  DoLoadInterstitialAndroid ));
        }

        void DoLoadInterstitialAndroid () {
            // Any Java exception while creating or requesting the interstitial is logged and then
            // quits the application.
            try {
                DoCreateInterstitialAndroid();

                var builder = new AndroidJavaObject("com.google.android.gms.ads.AdRequest$Builder");
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_1").Dispose();  // Nexus 7
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_2").Dispose();  // Moto G
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_3").Dispose();  // Nexus 5
                builder.Call<AndroidJavaObject> ("addTestDevice", "TEST_DEVICE_ID_4").Dispose();  // Sony Z3

                // Builds an ad request. Use Builder.addKeyword() to add a keyword string. 
                var adRequest = builder.Call<AndroidJavaObject> ("build"); 

                // Loads an ad with the ad request. 
                interstitial.Call ("loadAd", adRequest);
                adRequest.Dispose();
                builder.Dispose();
            } catch (System.Exception e) {
                Debug.LogError ("Failed to enable interstitials: " + e);
                Application.Quit();
            }
        }

        void DoCreateInterstitialAndroid() {
            // Later calls reuse the same object, so the ad unit ID is set only once.
            if (interstitial != null) return;

            interstitial = new AndroidJavaObject ("com.google.android.gms.ads.InterstitialAd", activity);
            // The ad unit ID
            interstitial.Call ("setAdUnitId", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        }

        void ShowInterstitialAndroid () {
            activity.Call ("runOnUiThread", new AndroidJavaRunnable (  DoShowInterstitialAndroid ));
        }

        void DoShowInterstitialAndroid () {
            if (!interstitial.Call<bool> ("isLoaded")) {
                // Called directly because this already runs on the UI thread; nothing here shows
                // the ad once it loads, so a later ShowInterstitial call is needed.
                DoLoadInterstitialAndroid();
                return;
            }
            interstitial.Call ("show");
        }
    }
}
