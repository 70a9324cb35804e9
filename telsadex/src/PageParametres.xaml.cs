/*
 * Builds a settings menu of two entries, each carrying a page created up front, and shows them in
 * a list view bound to this page. Tapping an entry pushes its page, except that the account entry
 * first checks the app's update level and then requires a login. Any exception during selection is
 * shown in an alert instead of propagating.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using telsadex.configuration;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageParametres : ContentPage
    {
        /// <summary>
        /// Replacing the collection raises PropertyChanged so the binding picks up the new
        /// instance; additions to the current instance notify through ObservableCollection itself.
        /// </summary>
        public ObservableCollection<Parametre_cl> Parametres_obscol
        {
            set { _parametres_obscol = value; OnPropertyChanged(nameof(Parametres_obscol)); }
            get { return _parametres_obscol; }
        }
        ObservableCollection<Parametre_cl> _parametres_obscol = new ObservableCollection<Parametre_cl>();



        public PageParametres()
        {
            InitializeComponent();

            // Each target page is constructed once here, so choosing an entry again pushes the
            // same page instance.
            Parametres_obscol.Add(new Parametre_cl { Visuel_st = "i", VisuelCouleur_col = Color.LightGreen, Libelle_st = "Gestion de mon compte", Page_p = new PageParametreCompte("Gestion de mon compte") });
            Parametres_obscol.Add(new Parametre_cl { Visuel_st = "s", VisuelCouleur_col = Color.CornflowerBlue, Libelle_st = "A propos", Page_p = new PageParametreVersion("A propos") });

            // Binding to the page itself is what lets the XAML reach Parametres_obscol.
            BindingContext = this;
        }


        async void Select_voir_detail_parametre(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem back to null at the end fires this handler again with no
                // selection; this check makes that second call do nothing.
                if (parametres_lv.SelectedItem != null)
                {
                    bool ouvrir_page_bl = true;

                    // The entry is recognised by its label text, so this string must match the one
                    // given in the constructor.
                    if (Parametres_obscol[e.SelectedItemIndex].Libelle_st == "Gestion de mon compte")
                    {
                        // Only the "mineure" or "aucune" update levels let the account page open,
                        // and then only if the login check returns true.
                        if (modele.Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || modele.Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
                            ouvrir_page_bl = await modele.Donnees_cl.Current.User_obj.Verifier_si_connecte(Navigation, Message_cl.titreparametrecompte_co, Message_cl.connexioninfocompte_co);
                        else
                        {
                            // A non-empty message from the version data is shown; otherwise a
                            // generic version-check error is shown.
                            if (modele.Donnees_cl.Current.Version_appli_obj.Message_st != null && modele.Donnees_cl.Current.Version_appli_obj.Message_st != "")
                                await DisplayAlert(Message_cl.titreversion_co, modele.Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                            else
                                await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);

                            ouvrir_page_bl = false;
                        }
                    }

                    if (ouvrir_page_bl == true)
                    {
                        await Navigation.PushAsync(Parametres_obscol[e.SelectedItemIndex].Page_p, false);
                    }

                    // Clearing the selection lets the same row be tapped again.
                    parametres_lv.SelectedItem = null;

                }
            }
            catch (Exception ex) { await DisplayAlert(Message_cl.titreparametres_co, Message_cl.erreurparametre_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co); }
        }





        /// <summary>
        /// One menu row: display text, its colour, label and the page to open.
        /// </summary>
        public class Parametre_cl
        {
            public string Visuel_st { get; set; }
            public Color VisuelCouleur_col { get; set; }
            public string Libelle_st { get; set; }
            public Page Page_p { get; set; }
        }
    }
}
