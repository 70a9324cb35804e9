using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    /// <summary>
    /// Application : ses ressources (couleurs, styles) servent toutes les pages, et la page
    /// principale s'ouvre dans une navigation.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new MainPage());
        }
    }
}
