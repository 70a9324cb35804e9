/*
 * Launcher activity: after the base setup it initializes Essentials and then Xamarin.Forms with
 * this activity and its saved state, and only then builds App, whose constructor creates the first
 * pages.
 */
using Android.App;
using Android.OS;

namespace telsadex.Droid
{
    [Activity(Label = "telsadex", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
