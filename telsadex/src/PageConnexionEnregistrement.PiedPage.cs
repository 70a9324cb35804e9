using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using telsadex.modele;
using telsadex.outils;

namespace telsadex
{
	public partial class PageConnexionEnregistrement : ContentPage
	{
		/// <summary>
		/// Handles the call button. A salon counts as chosen only if Salon_obj and its Id_i_st are
		/// both non-null; otherwise the user is sent to pick one.
		/// </summary>
		private async void Clic_appeler_salon(object sender, EventArgs e) {
			if(Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null) {
				await DisplayAlert("Appel téléphonique", "Veuillez sélectionner un salon avant d'accéder à son numéro de téléphone.", "OK");
				// Only runs after the alert is dismissed, so the salon list opens once the user
				// has read the message.
				await Navigation.PushAsync(new PageSalonsListe(), false);
			}
			else if(Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "")
				await DisplayAlert("Appel téléphonique", "Le numéro de téléphone du salon n'a pas encore été enregistré au dossier. Si cette information manquante persiste, merci de prévenir le salon.","OK");
			else
			{
				// The number is non-empty here, but the dialer can still throw. Each failure shows
				// an alert instead of escaping this async void handler, where it could not be
				// caught.
				try {
					PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
				}
				catch(ArgumentNullException ex) {
					// Reuses the missing-number text, since a null argument means the same thing
					// to the user.
					await DisplayAlert("Appel téléphonique", "Le numéro de téléphone du salon n'a pas encore été enregistré au dossier. Si cette information manquante persiste, merci de prévenir le salon." + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), "OK");
				}
				catch(FeatureNotSupportedException fnse) {
					await DisplayAlert("Appel téléphonique", "Appel impossible : fonctionnalité non supportée." + Outils_cl.Afficher_exceptionmsg_si_debug(fnse.Message), "OK");
				}
				catch(Exception ex) {
					await DisplayAlert("Appel téléphonique", "Appel impossible : merci de prévenir le salon si ce dysfonctionnement persiste." + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), "OK");
				}
			}
		}

		private async void Clic_afficher_PageWeb(object sender, EventArgs e) {
			// One handler serves both buttons. Booking needs no chosen salon; only the location
			// page checks for one.
			if(sender as Button == pp_rdv_bt)
				await Navigation.PushAsync(new PageWeb("Prendre RDV"), false);
			else if(sender as Button == localisation_bt) {
				if(Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null) {
					await DisplayAlert("Page web", "Veuillez sélectionner un salon avant d'accéder à sa localisation.", "OK");
					await Navigation.PushAsync(new PageSalonsListe(), false);
				}
				else {
					// The chosen salon is passed in so the web page can show where it is.
					await Navigation.PushAsync(new PageWeb("Localisation du salon", Donnees_cl.Current.Salon_obj), false);
				}
			}
		}
	}
}
