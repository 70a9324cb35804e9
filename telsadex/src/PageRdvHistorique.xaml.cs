using telsadex.modele;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRdvHistorique : ContentPage
    {
        public PageRdvHistorique()
        {
            InitializeComponent();
        }



        async void Clic_afficher_PageRdvListe(object sender, EventArgs e)
        {
            // User_obj is tested first so the later reads never touch a null; a selected id of
            // null or 0 is treated as not signed in.
            if(Donnees_cl.Current.User_obj == null || Donnees_cl.Current.User_obj.Useridselect_i == null || Donnees_cl.Current.User_obj.Useridselect_i== 0)
            {
                await DisplayAlert("Connexion", "Veuillez vous connecter ou vous enregistrer afin de visualiser la liste de vos rendez-vous.", "OK");
                // The alert is awaited first, so the sign-in page opens only after the client
                // dismisses it.
                await Navigation.PushAsync(new PageConnexion(), false);
            }
            else
            {
                // The image and the text button of each pair are both wired here, so either one
                // opens the same list; a sender matching neither pair does nothing.
                if ((sender as Button) == rdvpasse_bt || (sender as ImageButton) == rdvpasse_imbt)
                {
                    await Navigation.PushAsync(new PageRdvListe("rdv_passe"), false);
                }
                else if ((sender as Button) == rdvfutur_bt || (sender as ImageButton) == rdvfutur_imbt)
                {
                    await Navigation.PushAsync(new PageRdvListe("rdv_futur"), false);
                }
            }

        }

        async void Clic_afficher_MainPage(object sender, EventArgs e)
        {

            // Drops every page pushed since home, not just this one.
            await Navigation.PopToRootAsync();
        }

        async void Clic_appeler_salon(object sender, EventArgs e)
        {
            /*
             ouvre l'application téléphonique en visualisant le numéro du salon 
             */
            if (Donnees_cl.Current.Salon_obj.Id_i_st == null)
            {
                await DisplayAlert("Appel téléphonique", "Veuillez sélectionner un salon avant d'accéder à son numéro de téléphone.", "OK");
                await Navigation.PushAsync(new PageSalonsListe(), false);
            }
            else if (Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "")
            {
                await DisplayAlert("Appel téléphonique", "Le numéro de téléphone du salon n'a pas encore été enregistré au dossier. Si cette information manquante persiste, merci de prévenir le salon.", "OK");
            }
            else
            {
                try
                {
                    PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
                }
                catch (ArgumentNullException ex)
                {
                    await DisplayAlert("Appel téléphonique", "Le numéro de téléphone du salon n'a pas encore été enregistré au dossier. Si cette information manquante persiste, merci de prévenir le salon." + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), "OK");
                }
                catch (FeatureNotSupportedException ex)
                {
                    // Feature not supported on device
                    await DisplayAlert("Appel téléphonique", "Appel impossible : fonctionnalité non supportée." + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), "OK");
                }
                catch (Exception ex)
                {
                    // Other error has occurred.
                    await DisplayAlert("Appel téléphonique", "Appel impossible : merci de prévenir le salon si ce dysfonctionnement persiste." + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), "OK");
                }
            }
        }



        async void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            /*
             visualise la page web sélectionnée 
             */

            if (((Button)sender) == pp_rdv_bt)
            {
                // Booking is not tied to a salon, so none is passed.
                await Navigation.PushAsync(new PageWeb("Prendre RDV", null), false);
            }
            else if (((Button)sender) == localisation_bt)
            {
                // Salon_obj is checked before Id_i_st so an unset salon sends the client to pick
                // one instead of failing.
                if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
                {
                    await DisplayAlert("Page web", "Veuillez sélectionner un salon avant d'accéder à sa localisation.", "OK");
                    await Navigation.PushAsync(new PageSalonsListe(), false);
                }
                else
                {
                    await Navigation.PushAsync(new PageWeb("Localisation du salon", Donnees_cl.Current.Salon_obj), false);
                }
            }
        }
    }
}
