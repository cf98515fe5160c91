/*
 * Launcher splash activity that starts MainActivity and leaves it a callback that closes the
 * splash screen.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using System;

namespace QuaroTro.Droid.Activitys
{

    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The callback is stored statically before StartActivity, so MainActivity can invoke
            // it from any thread; Finish is marshalled to the UI thread.
            MainActivity.Fim = new Action(() =>
            {

                RunOnUiThread(() =>
                {

                    Finish();

                });

            });

            StartActivity(typeof(MainActivity));

        }
    }
}
