using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    /// <summary>
    /// Page sur les dernières mise à jour de l'application
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageParametreVersion : ContentPage
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="LabelNavigationPage_st">Text du titre de la page</param>
        public PageParametreVersion(String LabelNavigationPage_st)
        {
            // InitializeComponent must run first: it creates labelnavigationpage_lb from the XAML,
            // so setting its text before this call would fail.
            InitializeComponent();

            // The title goes in the TitleView label rather than Title, so it takes the
            // LabelNavigationPage style.
            labelnavigationpage_lb.Text = LabelNavigationPage_st;
        }
    }
}
