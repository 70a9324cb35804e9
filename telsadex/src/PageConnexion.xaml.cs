using telsadex.modele;
using telsadex.outils;
using telsadex.configuration;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    /// <summary>
    /// Page permettant de se connecter, de s'inscrire, de se déconnecter ou d'accéder aux autres pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageConnexion : ContentPage
    {
        /// <summary>
        /// Constructeur : Cette page est le portail de l'application. C'est à partir de cette page que les autres pages sont accessibles, via les boutons du pied de page.
        /// </summary>
        public PageConnexion()
		{
			InitializeComponent();

			// Affichage bouton "Déconnexion" perso si l'utilisateur est déjà connecté.
			if (Donnees_cl.Current.User_obj.Useridselect_i.HasValue)
			{
				// The button starts hidden in the XAML, so it shows only when a user id is already
				// held as this page is built; it is not refreshed if the login state changes while
				// the page stays open.
				deconnexion_bt.IsVisible = true;
			}
		}

		/// <summary>
		/// Méthode permettant d'afficher la page de connexion ou d'enregistrement des données perso.
		/// </summary>
		/// <param name="sender">Composant objet qui initie l'évènement.</param>
		/// <param name="e">Evènement.</param>
		private async void Clic_afficher_PageConnexionEnregistrement(object sender, EventArgs e)
		{
			// Affichage page connexion.
			if ((sender as Button == connexion_bt) || (sender as ImageButton == connexion_imbt))
			{
				// Both the image button and the text button of the login tile go here; any other
				// sender, including the two sign-up controls, falls through to registration.
				await Navigation.PushAsync(new PageConnexionEnregistrement("connexion"), false);
			}
			// Affichage page enregistrement.
			else
			{
				// Reached by enregistrement_bt and enregistrement_imbt, and by any control wired
				// to this handler that is not one of the two login controls.
				await Navigation.PushAsync(new PageConnexionEnregistrement("enregistrement"), false);
			}
		}

        /// <summary>
        /// Méthode permettant de déconnecter l'utilisateur.
        /// </summary>
        /// <param name="sender">Composant objet qui initie l'évènement.</param>
        /// <param name="e">Evènement.</param>
        private async void Clic_deconnecter_utilisateur(object sender,EventArgs e)
        {
			// Déconnexion utilisateur.
			if (await Donnees_cl.Current.User_obj.Deconnecter_utilisateur())
			{
				// Disparition du bouton "Déconnexion" perso.
				deconnexion_bt.IsVisible = false;
			}
		}

		/// <summary>
		/// Méthode permettant d'accéder à la page principale.
		/// </summary>
		/// <param name="sender">Composant objet qui initie l'évènement.</param>
		/// <param name="e">Evènement.</param>
		private async void Clic_afficher_MainPage(object sender, EventArgs e)
        {
			await Navigation.PopToRootAsync();
		}

		/// <summary>
		/// Méthode permettant opérer au choix l'appel téléphonique vers le salon si celui-ci est pré-sélectionné et si son numéro de téléphone a bien été saisi en BDD.
		/// Sinon affichage d'un alerte d'erreur.
		/// </summary>
		/// <param name="sender">Composant objet qui initie l'évènement.</param>
		/// <param name="e">Evènement.</param>
		private async void Clic_appeler_salon(object sender, EventArgs e)
        {
			// Si aucun salon sélectionné, alerte affichée et page salons liste affichée.
			if (Donnees_cl.Current.Salon_obj.Id_i_st == null)
			{
				// The alert is awaited before the push so the salon list opens only after the user
				// closes the message.
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co);
				await Navigation.PushAsync(new PageSalonsListe(), false);
				// Stops here so no phone check or dial is tried for a salon that is not chosen.
				return;
			}

			// Contrôle numéro de téléphone : s'il n'est pas null, s'il n'est pas vide. Alerte affichée si l'un des contrôles défavorables. Le return évite l'affichage d'une autre alerte.
			if ((Donnees_cl.Current.Salon_obj.Tel_st == null) || (Donnees_cl.Current.Salon_obj.Tel_st == ""))
			{
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co, Message_cl.btok_co);		
				return;
			}
			
			// Appel téléphonique vers le salon si le numéro de téléphone a été saisi en amont depuis le back-office.
			//	Try/Catch obligatoires car la fonctionnalité peut ne pas être supportée par l'appareil.
			try
			{
				// The number is passed as stored; an empty value has already been stopped above.
				PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
			}
			// Gestion des exceptions.
			catch (ArgumentNullException ex)
			{
				// The empty and null checks above make this path unexpected, so the text matches
				// the missing-number alert.
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co+Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
			}
			catch (Xamarin.Essentials.FeatureNotSupportedException ex)
			{
				// PhoneDialer reports devices with no calling feature through this exception.
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co+Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
			}
			catch (Exception ex)
			{
				// Catches any other failure from the dialer so the handler never throws out of an
				// async void method.
				await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co+Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
			}
		}

		/// <summary>
		/// Méthode pour afficher une page web à partir d'une URL par le bouton "PP Rdv en ligne" ou par le bouton "Localisation salon".
		/// </summary>
		/// <param name="sender">Composant objet qui initie l'évènement.</param>
		/// <param name="e">Evènement.</param>
		private async void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
			// Affichage page web "Prise de RDV".
			if (sender as Button == pp_rdv_bt)
			{
				// No salon is passed, so the booking page is opened even when no salon is chosen.
				await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false);
			}
			// Affichage page web "Localisation salon".
			else if (sender as Button == localisation_bt)
			{
				// Si aucun salon sélectionné, alerte affichée et page salons liste affichée.
				if ((Donnees_cl.Current.Salon_obj == null) || (Donnees_cl.Current.Salon_obj.Id_i_st == null))
				{
					await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co,Message_cl.btok_co);
					await Navigation.PushAsync(new PageSalonsListe(), false);
				}
				else
				{
					// The chosen salon object is passed to the web page to build the location
					// view.
					await Navigation.PushAsync(new PageWeb(Message_cl.titreweblocalisation_co, Donnees_cl.Current.Salon_obj), false);
				}
			}
		}
	}
}
