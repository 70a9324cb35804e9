/*
 * Handles two footer button clicks on this page: one dials the selected salon's phone number, the
 * other opens a web page for booking or for the selected salon's location. Both read the shared
 * Donnees_cl.Current state, and when no salon with an id is selected they show an alert and then
 * push the salon list page.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using telsadex.modele;
using telsadex.outils;
using telsadex.configuration;

namespace telsadex
{
	public partial class PageConnexionEnregistrement : ContentPage
	{
		private async void Clic_appeler_salon(object sender, EventArgs e) {
			// A missing salon object or a missing id both count as no selection, so the user
			// reaches the salon list after dismissing the alert.
			if(Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null) {
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co);
				await Navigation.PushAsync(new PageSalonsListe(), false);
			}
			else if(Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "")
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co,Message_cl.btok_co);
			else
			{
				// Each dialer failure becomes an alert, with the exception text appended through
				// Outils_cl.Afficher_exceptionmsg_si_debug.
				try {
					PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
				}
				catch(ArgumentNullException ex) {
					await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
				}
				catch(FeatureNotSupportedException fnse) {
					await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + Outils_cl.Afficher_exceptionmsg_si_debug(fnse.Message), Message_cl.btok_co);
				}
				catch(Exception ex) {
					await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
				}
			}
		}

		private async void Clic_afficher_PageWeb(object sender, EventArgs e) {
			// The clicked button is identified by reference, so any other sender does nothing.
			if(sender as Button == pp_rdv_bt)
				await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co), false);
			else if(sender as Button == localisation_bt) {
				if(Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null) {
					await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co, Message_cl.btok_co);
					await Navigation.PushAsync(new PageSalonsListe(), false);
				}
				else {
					await Navigation.PushAsync(new PageWeb(Message_cl.titreweblocalisation_co, Donnees_cl.Current.Salon_obj), false);
				}
			}
		}
	}
}
