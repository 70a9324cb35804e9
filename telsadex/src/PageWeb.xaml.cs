/*
 * Shows one web page inside this screen, chosen by the title string the page is opened with. The
 * constructor shows the title and hands it to Affiche_page_web, which either points the WebView at
 * a fixed address, a URL built from salon data, or a URL returned by an API call, or else shows an
 * alert and navigates elsewhere. Chargementencours_bo is the shared loading flag; the API call and
 * the WebView navigation events set and clear it. The toolbar handlers drive WebView history,
 * phone dialing and navigation, and two buttons reload other content into this same page.
 */
using telsadex.composants;
using telsadex.concepteur;
using telsadex.modele;
using telsadex.outils;
using telsadex.configuration;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageWeb : ContentPage
    {
        public PageWeb(string titre_st, Salon_cl salon_obj = null)
        {
            InitializeComponent();

            labelnavigationpage_lb.Text = titre_st;
            // Affiche_page_web is async void and is not awaited, so it runs only up to its first
            // await and the constructor then returns; the alerts, navigation and API call finish
            // later.
            Affiche_page_web(titre_st, salon_obj);
            // A binding reads the current value when it is attached, so a Chargementencours_bo
            // value set during the call above still shows once the binding context is set.
            this.BindingContext = this;
        }

        private async void Affiche_page_web(string titre_st, Salon_cl salon_obj = null)
        {
            // The title is compared with the Message_cl constants, so it both labels the page and
            // selects the content; a title matching none of them ends in the alert and pop at the
            // bottom.
            if (titre_st == Message_cl.titrewebrdv_co)
            {
                // Because && binds tighter than ||, this redirects when any of these holds: no
                // user, a null or zero selected user id, no current salon, or a salon without an
                // id.
                if (Donnees_cl.Current.User_obj == null || (Donnees_cl.Current.User_obj != null && Donnees_cl.Current.User_obj.Useridselect_i == null || (Donnees_cl.Current.User_obj != null && Donnees_cl.Current.User_obj.Useridselect_i == 0) || Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null))
                {
                    await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionrdvsalon_co, Message_cl.btok_co);
                    await Navigation.PushAsync(new PageConnexion(), false);
                }
                else
                {
                    try
                    {
                        Reponse_delrdv_clerdv_mdp_deluser_cl reponse_obj = null;
                        Chargementencours_bo = true;
                        // Chargementencours_bo is set before this awaited call and cleared after
                        // it so the loading indicator covers the request.
                        reponse_obj = await Appel_api_hairnet_cl.Appeler_route_clerdv();
                        Chargementencours_bo = false;
                        // A null response is shown as a network problem; an unsuccessful one shows
                        // Error_st as is, or else Message_st with Delstatus_st, or else
                        // Delstatus_st alone.
                        if (reponse_obj == null)
                        {
                            await DisplayAlert(Message_cl.titrerdv_co, Message_cl.erreurrecupclerdvpbnet_co, Message_cl.btok_co);
                        }
                        else if (!reponse_obj.Success_bo)
                        {
                            if (reponse_obj.Error_st != null && reponse_obj.Error_st != "")
                            {
                                await DisplayAlert(Message_cl.titrerdv_co, reponse_obj.Error_st, Message_cl.btok_co);
                            }
                            else if (reponse_obj.Message_st != null && reponse_obj.Message_st != "")
                            {
                                await DisplayAlert(Message_cl.titrerdv_co, Message_cl.erreurrecupclerdv_co + Outils_cl.Afficher_exceptionmsg_si_debug(reponse_obj.Delstatus_st + " (" + reponse_obj.Message_st + ")"), Message_cl.btok_co);
                            }
                            else
                            {
                                await DisplayAlert(Message_cl.titrerdv_co, Message_cl.erreurrecupclerdv_co + Outils_cl.Afficher_exceptionmsg_si_debug(reponse_obj.Delstatus_st), Message_cl.btok_co);
                            }
                        }
                        else
                        {
                            my_navigateur_web.Source = reponse_obj.Ukey_avec_url_st;
                            // This flag is set on the current user only once a key URL has been
                            // received and loaded.
                            Donnees_cl.Current.User_obj.Maj_info_user_rdv2_bo = true;
                        }
                    }
                    catch (Exception exception_obj)
                    {
                        // The clearing step after the call is skipped when it throws, so the flag
                        // is reset here.
                        Chargementencours_bo = false;
                        await DisplayAlert(Message_cl.titrerdv_co, Message_cl.erreurrecupclerdvpbnet_co + Outils_cl.Afficher_exceptionmsg_si_debug(exception_obj.Message), Message_cl.btok_co);
                    }
                }
            }
            else if (titre_st == Message_cl.titrewebactus_co)
            {
                my_navigateur_web.Source = "https://www.salon-site.example/actualites-coiffure-salon";
            }
            else if (titre_st == Message_cl.titrewebfacebook_co)
            {
                if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
                {
                    await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.facebookaucunsalonselect_co, Message_cl.btok_co);
                    // The salon list is pushed on top of this page, so going back from it returns
                    // here.
                    await Navigation.PushAsync(new PageSalonsListe(), false);
                }
                else if (Donnees_cl.Current.Salon_obj.Facebook_st == null || Donnees_cl.Current.Salon_obj.Facebook_st == "")
                {
                    await DisplayAlert(Message_cl.titrefacebook_co, Message_cl.facebookconstruction_co, Message_cl.btok_co);
                    // There is no Facebook address to show, so this page is removed from the stack
                    // without animation.
                    await Navigation.PopAsync(false);
                }
                else
                {
                    try
                    {
                        my_navigateur_web.Source = Donnees_cl.Current.Salon_obj.Facebook_st;
                    }
                    catch { }
                }
            }
            else if (titre_st == Message_cl.titrewebavis_co)
            {
                my_navigateur_web.Source = "https://www.salon-site.example/contact";
            }
            else if (titre_st == Message_cl.titreweblocalisation_co)
            {
                // This branch uses the salon passed in, not Donnees_cl.Current.Salon_obj;
                // Clic_afficher_PageWeb passes the current salon, and the constructor passes
                // whatever its caller gave, null by default.
                if (salon_obj == null || salon_obj.Id_i_st == null)
                {
                    await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co, Message_cl.btok_co);
                    await Navigation.PushAsync(new PageSalonsListe(), false);
                }
                else
                {
                    // Spaces become '+' in each part, then accents are stripped from the whole
                    // URL. For example "12 rue Noël", "75 001", "Paris" gives
                    // ".../place/12+rue+Noel+75+001+Paris". A missing Adresse_st, Cp_st or Ville_st
                    // leaves its part empty.
                    my_navigateur_web.Source = Outils_cl.Supprimer_accent("https://www.google.fr/maps/place/" + salon_obj.Adresse_st?.Replace(" ", "+") + "+" + salon_obj.Cp_st?.Replace(" ", "+") + "+" + salon_obj.Ville_st?.Replace(" ", "+"));
                }
            }
            else if (titre_st == Message_cl.titrewebfaq_co)
            {
                 my_navigateur_web.Source = "https://www.salon-site.example/application-mobile-coiffeur/";
            }
            else
            {
                await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.pagewebinconnue_co, Message_cl.btok_co);
                await Navigation.PopAsync(false);
            }
        }

        /// <summary>
        /// Raises a property change on each set, even when the value is unchanged, so bindings
        /// refresh.
        /// </summary>
        public bool Chargementencours_bo
        {
            set { _chargementencours_bo = value; OnPropertyChanged("Chargementencours_bo"); }
            get { return _chargementencours_bo; }
        }
        private bool _chargementencours_bo = false;

        /// <summary>
        /// Each navigation start shows the indicator, and this handler hides it after 3000 ms;
        /// Navigated_fin_chargement_page can hide it sooner when the page finishes first.
        /// </summary>
        private async void Navigating_chargement_page(object sender, WebNavigatingEventArgs e)
        {
            Chargementencours_bo = true;
            await Task.Delay(3000);
            Chargementencours_bo = false;
        }

        private void Navigated_fin_chargement_page(object sender, WebNavigatedEventArgs e)
        {
            Chargementencours_bo = false;
        }

        /// <summary>
        /// The click does nothing when the WebView has no earlier page in its history.
        /// </summary>
        private void Clic_afficher_page_precedente(object sender, EventArgs e)
        {
            if (my_navigateur_web.CanGoBack)
            {
                my_navigateur_web.GoBack();
            }
        }
        private void Clic_recharger_page(object sender, EventArgs e)
        {
            my_navigateur_web.Reload();
        }

        /// <summary>
        /// The click does nothing when there is no page to go forward to.
        /// </summary>
        private void Clic_afficher_page_suivante(object sender, EventArgs e)
        {
            if (my_navigateur_web.CanGoForward)
            {
                my_navigateur_web.GoForward();
            }
        }

        private async void Clic_afficher_MainPage(object sender, EventArgs e)
        {
            // Pops every page above the root of the navigation stack, including this one.
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// No salon sends the user to the salon list, and an empty number only shows an alert;
        /// otherwise the dialer is opened with the stored number.
        /// </summary>
        private async void Clic_appeler_salon(object sender, EventArgs e)
        {
            if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co);
                await Navigation.PushAsync(new PageSalonsListe(), false);
            }
            else if (Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "")
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co, Message_cl.btok_co);
            }
            else
            {               
                try
                {
                    PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
                }
                catch (ArgumentNullException argumentNullException_obj)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(argumentNullException_obj.Message), Message_cl.btok_co);
                }
                catch (FeatureNotSupportedException featureNotSupportedException_obj)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + Outils_cl.Afficher_exceptionmsg_si_debug(featureNotSupportedException_obj.Message), Message_cl.btok_co);
                }
                catch (Exception exception_obj)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(exception_obj.Message), Message_cl.btok_co);
                }
            }
        }

        /// <summary>
        /// Reloads content into this page instead of pushing a new one; the label is set here
        /// because Affiche_page_web does not change it. A sender other than these two buttons is
        /// ignored.
        /// </summary>
        private void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            if ((sender as Button) == pp_rdv_bt)
            {
                labelnavigationpage_lb.Text = Message_cl.titrewebrdv_co;
                Affiche_page_web(Message_cl.titrewebrdv_co);
            }
            else if ((sender as Button) == localisation_bt)
            {
                labelnavigationpage_lb.Text = Message_cl.titreweblocalisation_co;
                Affiche_page_web(Message_cl.titreweblocalisation_co, Donnees_cl.Current.Salon_obj);
            }
        }
    }
}
