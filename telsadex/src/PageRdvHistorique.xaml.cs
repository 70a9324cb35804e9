/*
 * Handles taps on the appointment-history page, reading the shared Donnees_cl.Current state to
 * decide where to go. Each action first checks that a user or salon is selected. If not, it shows
 * an alert and, except when the salon has no phone number, pushes the login or salon-list page.
 * Otherwise it opens the past or future appointment list, calls the salon's phone number, or opens
 * a web page. Pages are pushed with animation turned off.
 */
using telsadex.modele;
using telsadex.configuration;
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
            // A null user, a null selected id or an id of 0 all count as not logged in, so the
            // user is sent to the login page after the alert.
            if(Donnees_cl.Current.User_obj == null || Donnees_cl.Current.User_obj.Useridselect_i == null || Donnees_cl.Current.User_obj.Useridselect_i== 0)
            {
                await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionlisterdv_co, Message_cl.btok_co);
                await Navigation.PushAsync(new PageConnexion(), false);
            }
            else
            {
                // For an ImageButton sender, "sender as Button" is null, so each test only
                // succeeds through the control of the matching type. A sender that matches neither
                // pair pushes nothing.
                if ((sender as Button) == rdvpasse_bt || (sender as ImageButton) == rdvpasse_imbt)
                {
                    // The same PageRdvListe page serves both lists, and the Message_cl constant
                    // passed in tells it whether to show past or future appointments.
                    await Navigation.PushAsync(new PageRdvListe(Message_cl.accesrdvpasse_co), false);
                }
                else if ((sender as Button) == rdvfutur_bt || (sender as ImageButton) == rdvfutur_imbt)
                {
                    await Navigation.PushAsync(new PageRdvListe(Message_cl.accesrdvfutur_co), false);
                }
            }

        }

        async void Clic_afficher_MainPage(object sender, EventArgs e)
        {

            // Returns to the first page of the navigation stack, dropping every page pushed above
            // it.
            await Navigation.PopToRootAsync();
        }

        async void Clic_appeler_salon(object sender, EventArgs e)
        {
            /*
             ouvre l'application téléphonique en visualisant le numéro du salon 
             */
            if (Donnees_cl.Current.Salon_obj.Id_i_st == null)
            {
                // No salon is selected, so after the alert the salon list is opened for the user
                // to pick one.
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co);
                await Navigation.PushAsync(new PageSalonsListe(), false);
            }
            else if (Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "")
            {
                // A selected salon with an empty or null number only gets an alert, and the user
                // stays on this page.
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co, Message_cl.btok_co);
            }
            else
            {
                // Each catch appends to its alert text whatever Afficher_exceptionmsg_si_debug
                // returns for the exception's message.
                try
                {
                    PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
                }
                catch (ArgumentNullException ex)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                }
                catch (FeatureNotSupportedException ex)
                {
                    // Feature not supported on device
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                }
                catch (Exception ex)
                {
                    // Other error has occurred.
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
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
                // The appointment web page is opened without a salon (null), while the location
                // page below receives the current salon.
                await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false);
            }
            else if (((Button)sender) == localisation_bt)
            {
                // Salon_obj itself is checked for null before its id.
                if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
                {
                    await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co, Message_cl.btok_co);
                    await Navigation.PushAsync(new PageSalonsListe(), false);
                }
                else
                {
                    await Navigation.PushAsync(new PageWeb(Message_cl.titreweblocalisation_co, Donnees_cl.Current.Salon_obj), false);
                }
            }
        }
    }
}
