// Stand-in : la partie Android de Xamarin.Forms (Xamarin.Forms.Platform.Android), réduite à ce que
// MainActivity appelle ; l'écran du téléphone est une console (Ecran_cl).
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Branche Xamarin.Forms sur le téléphone : services de la plateforme ("Android", fil de
        /// l'interface) et ressources système que l'Application réclame.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = new Services_plateforme_cl(Telephone_cl.Fil_ui);
            DependencyService.Register<ISystemResourcesProvider, Ressources_systeme_cl>();
        }

        class Ressources_systeme_cl : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>Affiche la page principale de l'application sur l'écran du téléphone.</summary>
        protected void LoadApplication(Application application)
        {
            Ecran_cl.Courant = new Ecran_cl(application);
        }
    }
}
