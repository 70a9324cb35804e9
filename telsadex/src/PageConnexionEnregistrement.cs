/*
 * A Xamarin.Forms page with two tabs: one to sign in and one to register an account, plus a
 * request to reset the password. It is its own binding context, so XAML bindings can follow
 * Chargementencours_bo, which is set to true around each awaited server call. The sign-in and
 * registration flows share the same tail: read the failure text from
 * Donnees_cl.Current.Message_obj, store or clear saved credentials in SecureStorage based on a
 * checkbox, pop to the root page, and warn when the user has duplicate accounts in a salon. A
 * failed format check during registration turns on live checking, and from then on the TextChanged
 * handlers recolour fields as the user types.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using telsadex.modele;
using telsadex.concepteur;
using telsadex.outils;
using telsadex.configuration;

namespace telsadex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageConnexionEnregistrement : ContentPage
    {
        #region "variables globales"

        /// <summary>
        /// Only Clic_appeler_route_enregistrement sets this flag. It becomes true when a non-empty
        /// field fails its format check, and false again once every check passes. While it is
        /// false, each TextChanged handler only resets the field's colour to default.
        /// </summary>
        private bool _verif_tps_reel_saisie_champs = false;   // true = vérification la saisie des champs en temps réel
        private bool _chargementencours_bo = false;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value does not
        /// change. Because BindingContext is the page itself, any control bound to this name
        /// updates whenever a flow sets it before or after an awaited call.
        /// </summary>
        public bool Chargementencours_bo
        {
            set
            {
                _chargementencours_bo = value;
                OnPropertyChanged("Chargementencours_bo");
            }
            get
            {
                return _chargementencours_bo;
            }
        }

        #endregion

        #region "procédures et fonctions"

        /// <summary>
        /// Only the exact value "connexion" opens the sign-in tab. Any other string, including
        /// null, opens the registration tab.
        /// </summary>
        public PageConnexionEnregistrement(string onglet_st)
		{
			// This call must come before the tab switch below, because it creates the named
			// controls, such as connexion_bt, that the handler styles.
			InitializeComponent();

            // Affiche le contenu initial des onglets de l'entête 
            if (onglet_st == "connexion")
                Clic_afficher_onglet_connexion_enregistrement(connexion_bt, null);
            else
                Clic_afficher_onglet_connexion_enregistrement(enregistrement_bt, null);

            // Configure le binding
            BindingContext = this;
        }

        /// <summary>
        /// Serves as the Clicked handler for both tab buttons and is also called directly from the
        /// constructor with null arguments. Each branch sets four styles from the application
        /// resources, so both tabs stay in opposite states.
        /// </summary>
        private void Clic_afficher_onglet_connexion_enregistrement(object sender, System.EventArgs e)
        {
            try
            {
                // A failed "as" gives null, so a wrong sender falls through to the
                // else branch without an exception.
                if (sender as Button == this.connexion_bt)
                {
                    // Affiche l'onglet de connexion et masque l'onglet d'enregistrement
                    this.connexion_bt.Style = (Style)Application.Current.Resources["ButtonTabControlSelection"];
                    this.connexion_bord.Style = (Style)Application.Current.Resources["BoxViewTabControlSelection"];
                    // Exactly one of the two panels is visible at a time; the other branch
                    // reverses these two lines.
                    this.connexion_ong.IsVisible = true;
                    this.enregistrement_ong.IsVisible = false;

                    this.enregistrement_bt.Style = (Style)Application.Current.Resources["ButtonTabControlGrise"];
                    this.enregistrement_bord.Style = (Style)Application.Current.Resources["BoxViewTabControlGrise"];

                    // The header label follows the selected tab, so its text changes on every
                    // switch.
                    this.labelnavigationpage_lb.Text = "J'ai déjà un compte";
                }
                else
                {
                    // Affiche l'onglet d'enregistrement et masque l'onglet de connexion
                    this.connexion_bt.Style = (Style)Application.Current.Resources["ButtonTabControlGrise"];
                    this.connexion_bord.Style = (Style)Application.Current.Resources["BoxViewTabControlGrise"];
                    this.connexion_ong.IsVisible = false;
                    this.enregistrement_ong.IsVisible = true;

                    this.enregistrement_bt.Style = (Style)Application.Current.Resources["ButtonTabControlSelection"];
                    this.enregistrement_bord.Style = (Style)Application.Current.Resources["BoxViewTabControlSelection"];

                    this.labelnavigationpage_lb.Text = "Je m'enregistre";
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The button's own text serves as the visibility state. When it is "l ", the password is
        /// currently masked, so a click shows it and changes the text to "k ". Any other text takes
        /// the else branch, which masks the field and sets the text back to "l ".
        /// </summary>
        private void Clic_afficher_mot_passe(object sender, EventArgs e)
        {
            if ((sender as Button).Text == "l ") // masqué
            {
                (sender as Button).Text = "k "; // affiché
                motpasse_en.IsPassword = false;

            }
            else
            {
                (sender as Button).Text = "l "; // masqué
                motpasse_en.IsPassword = true;
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command that wraps the handler below. That
        /// handler receives only the command parameter and reads identifiant_en directly.
        /// </summary>
        public ICommand Cmd_MotPasseOublie => new Command(Tap_appeler_route_mot_passe_oublie);
        /// <summary>
        /// Asks the server to reset the password for the identifier typed in the sign-in tab. The
        /// flow runs in this order: required-field check, Yes/No confirmation, awaited route call,
        /// then one alert that depends on the response.
        /// </summary>
        private async void Tap_appeler_route_mot_passe_oublie(object obj)
        {
            try
            {
                // Saisie de l'identifiant obligatoire
                if (string.IsNullOrEmpty(identifiant_en.Text) || string.IsNullOrWhiteSpace(identifiant_en.Text))
                {
                    // The identifier is the only input the reset route gets, so an empty or blank
                    // entry stops the flow before any confirmation is shown.
                    await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.renseigneridentifiantprmdp_co, Message_cl.btok_co);
                    return;
                }

                // Confirmation de poursuite
                if (await DisplayAlert(Message_cl.titremdp_co, Message_cl.reinitialisermdp_co, "Oui", "Non"))
                {
                    // Appel de la route
                    Reponse_delrdv_clerdv_mdp_deluser_cl reponse_delrdv_clerdv_mdp_deluser_obj = null;
                    // The busy flag wraps only the awaited call. Every branch after it runs with
                    // the flag already cleared.
                    Chargementencours_bo = true;
                    reponse_delrdv_clerdv_mdp_deluser_obj = await Appel_api_hairnet_cl.Appeler_route_mdp(identifiant_en.Text);
                    Chargementencours_bo = false;

                    // A null response is reported with the generic reset-failure text and no
                    // detail.
                    if (reponse_delrdv_clerdv_mdp_deluser_obj == null)
                    {
                        await DisplayAlert(Message_cl.titremdp_co, Message_cl.erreurreinitialisationmdp_co, Message_cl.btok_co);
                        return;
                    }

                    // On failure the message is chosen by priority. A non-empty Error_st is shown
                    // alone. Otherwise a non-empty Message_st is shown after the generic text,
                    // together with Delstatus_st, as "status (message)" passed through
                    // Afficher_exceptionmsg_si_debug. Otherwise only Delstatus_st is passed. For
                    // example, a status "KO" with message "inconnu" gives the detail "KO
                    // (inconnu)".
                    if (reponse_delrdv_clerdv_mdp_deluser_obj.Success_bo == false)
                    {
                        if (reponse_delrdv_clerdv_mdp_deluser_obj.Error_st != null && reponse_delrdv_clerdv_mdp_deluser_obj.Error_st != "")
                        {
                            await DisplayAlert(Message_cl.titremdp_co, reponse_delrdv_clerdv_mdp_deluser_obj.Error_st, Message_cl.btok_co);
                            return;
                        }
                        else if (reponse_delrdv_clerdv_mdp_deluser_obj.Message_st != null && reponse_delrdv_clerdv_mdp_deluser_obj.Message_st != "")
                        {
                            await DisplayAlert(Message_cl.titremdp_co, Message_cl.erreurreinitialisationmdp_co + Outils_cl.Afficher_exceptionmsg_si_debug(reponse_delrdv_clerdv_mdp_deluser_obj.Delstatus_st + " (" + reponse_delrdv_clerdv_mdp_deluser_obj.Message_st + ")"), Message_cl.btok_co);
                            return;
                        }
                        else
                        {
                            await DisplayAlert(Message_cl.titremdp_co, Message_cl.erreurreinitialisationmdp_co + Outils_cl.Afficher_exceptionmsg_si_debug(reponse_delrdv_clerdv_mdp_deluser_obj.Delstatus_st), Message_cl.btok_co);
                            return;
                        }
                    }

                    // This line is reached only when Success_bo is true.
                    await DisplayAlert(Message_cl.titremdp_co, Message_cl.reinitialisationmdpsucces_co, Message_cl.btok_co);
                }
            }
            catch (Exception ex)
            {
                // The flag is cleared here as well, because an exception from the awaited call
                // skips the reset that follows it.
                Chargementencours_bo = false;
                await DisplayAlert(Message_cl.titremdp_co, Message_cl.erreurreinitialisationmdp_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// Checks that both fields are filled, signs in through User_obj, then runs the shared
        /// credential, navigation and duplicate-account steps.
        /// </summary>
        private async void Clic_connexion_utilisateur(object sender, EventArgs e)
        {
            try
            {
                // Saisie de l'identifiant obligatoire
                if (string.IsNullOrEmpty(identifiant_en.Text) || string.IsNullOrWhiteSpace(identifiant_en.Text))
                {
                    await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.renseignerlogin_co, Message_cl.btok_co);
                    return;
                }

                // Saisie du mot de passe obligatoire
                if (string.IsNullOrEmpty(motpasse_en.Text) || string.IsNullOrWhiteSpace(motpasse_en.Text))
                {
                    await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.renseignermdp_co, Message_cl.btok_co);
                    return;
                }

                // Appel de la route pour la connexion
                Chargementencours_bo = true;
                // Spaces are removed from the identifier but not from the password. The third
                // argument is passed as false here.
                bool connexion_bo = await Donnees_cl.Current.User_obj.Connecter_utilisateur(identifiant_en.Text.Replace(" ", ""), motpasse_en.Text, false);
                Chargementencours_bo = false;

                // When sign-in fails, an alert appears only if Message_obj carries a non-empty
                // title; otherwise the method returns without any message.
                if (connexion_bo == false)
                {
                    if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "") await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                    return;
                }

                // Si checkbox se souvenir de moi est cochée, sauvegarde les informations de connexion
                if (sesouvenirdemoiconnexion_ch.IsChecked)
                {
                    // The inner try keeps a storage error from stopping sign-in. The user sees a
                    // warning, and navigation to the root page still happens.
                    try
                    {
                        Donnees_cl.Current.User_obj.Connexionauto_bo = true;
                        // The stored identifier is the space-stripped form, the same value that
                        // was sent for sign-in.
                        await SecureStorage.SetAsync(User_cl.connexion_auto_identifiant_co, identifiant_en.Text.Replace(" ", ""));
                        await SecureStorage.SetAsync(User_cl.connexion_auto_motpasse_co, motpasse_en.Text);
                    }
                    catch (Exception ex)
                    {
                        Chargementencours_bo = false;
                        await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.sesouvenirdemoi_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                    }
                }
                else // sinon, efface les informations individuelles de connexion (compte identifiant & motpasse) si elles existaient
                {
                    // When the box is unchecked, both keys are removed, so credentials saved by an
                    // earlier run do not remain.
                    Donnees_cl.Current.User_obj.Connexionauto_bo = false;
                    SecureStorage.Remove(User_cl.connexion_auto_identifiant_co);
                    SecureStorage.Remove(User_cl.connexion_auto_motpasse_co);
                }

                // Navigue vers Page principale
                await Navigation.PopToRootAsync();

                // Si l'utilisateur a plusieurs comptes dans un même salon, affiche une alerte
                if (Donnees_cl.Current.User_obj.Nb_doublons_salon_i > 0)
                {
                    // The alert goes through Application.Current.MainPage because this page has
                    // just been popped. reponse_bo is true when the user picks the first button,
                    // btensavoirplus_co, rather than btcontinuer_co.
                    bool reponse_bo = await Application.Current.MainPage.DisplayAlert(Message_cl.titreattention_co, Message_cl.doublonssalon_co, Message_cl.btensavoirplus_co, Message_cl.btcontinuer_co);
                    if (reponse_bo)
                    {
                        // The page is pushed without animation on the main page's navigation
                        // stack, not on this page's.
                        await Application.Current.MainPage.Navigation.PushAsync(new PageWeb(Message_cl.titrewebfaq_co, null), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Chargementencours_bo = false;
                await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionechec_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// The salon list is pushed onto this page's stack without animation, so going back returns
        /// to this page.
        /// </summary>
        private async void Clic_afficher_PageSalonsListe(object sender, EventArgs e)
        {
            // Navigue vers Page des salons liste
            await Navigation.PushAsync(new PageSalonsListe(), false);
        }

        /// <summary>
        /// Recolours a name or first-name entry as the user types. The same pattern is repeated for
        /// phone, email and password.
        /// </summary>
        private async void TextChanged_verif_saisie_nom_prenom(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Si vérification en temps réel, vérifie la saisie des champs, sinon remet le champ en couleur normale
                if (this._verif_tps_reel_saisie_champs == true)
                {
                    // Empty text never turns red, so clearing a field puts it back to the default
                    // colour. Only non-empty text that fails the check is marked.
                    if (!string.IsNullOrEmpty((sender as Entry).Text) && Outils_cl.verifier_nom_prenom_valide((sender as Entry).Text) == false)
                        (sender as Entry).TextColor = Color.Red;
                    else
                        (sender as Entry).TextColor = Color.Default;
                }
                else
                    (sender as Entry).TextColor = Color.Default;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.verificationechec_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        private async void TextChanged_verif_saisie_telephone(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Si vérification en temps réel, vérifie la saisie des champs, sinon remet le champ en couleur normale
                if (this._verif_tps_reel_saisie_champs == true)
                {
                    // Spaces are removed before the phone check, as they are at submit. For
                    // example, "12 34" is checked as "1234".
                    if (!string.IsNullOrEmpty((sender as Entry).Text) && Outils_cl.verifier_telephone_valide((sender as Entry).Text.Replace(" ", "")) == false)
                        (sender as Entry).TextColor = Color.Red;
                    else
                        (sender as Entry).TextColor = Color.Default;
                }
                else
                    (sender as Entry).TextColor = Color.Default;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.verificationechec_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        private async void TextChanged_verif_saisie_email(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Si vérification en temps réel, vérifie la saisie des champs, sinon remet le champ en couleur normale
                if (this._verif_tps_reel_saisie_champs == true)
                {
                    // Same rule as the name handler, using the email check. The text is checked as
                    // typed, with no stripping.
                    if (!string.IsNullOrEmpty((sender as Entry).Text) && Outils_cl.verifier_email_valide((sender as Entry).Text) == false)
                        (sender as Entry).TextColor = Color.Red;
                    else
                        (sender as Entry).TextColor = Color.Default;
                }
                else
                    (sender as Entry).TextColor = Color.Default;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.verificationechec_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        private async void TextChanged_verif_saisie_motpasse(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Si vérification en temps réel, vérifie la saisie des champs, sinon remet le champ en couleur normale
                if (this._verif_tps_reel_saisie_champs == true)
                {
                    // Same rule, using the password check. nvmotpasse_en is the entry expected to
                    // be wired to this handler, since the submit check uses the same function on
                    // it.
                    if (!string.IsNullOrEmpty((sender as Entry).Text) && Outils_cl.verifier_motpasse_valide((sender as Entry).Text) == false)
                        (sender as Entry).TextColor = Color.Red;
                    else
                        (sender as Entry).TextColor = Color.Default;
                }
                else
                    (sender as Entry).TextColor = Color.Default;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.verificationechec_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// The same text-as-state toggle as Clic_afficher_mot_passe, applied to the registration
        /// password entry nvmotpasse_en.
        /// </summary>
        private void Clic_afficher_nv_mot_passe(object sender, EventArgs e)
        {
            if ((sender as Button).Text == "l ") // masqué
            {
                (sender as Button).Text = "k ";  // affiché
                nvmotpasse_en.IsPassword = false;
            }
            else
            {
                (sender as Button).Text = "l "; // masqué
                nvmotpasse_en.IsPassword = true;
            }
        }

        /// <summary>
        /// Validates five fields and a salon choice, registers the user with the selected genre and
        /// salon id, then runs the same credential, navigation and duplicate-account steps as
        /// sign-in.
        /// </summary>
        private async void Clic_appeler_route_enregistrement(object sender, EventArgs e)
        {
            try
            {
                // Vérifie la saisie des champs
                int Idgenre_i = (int)User_cl.Genre_enum.feminin;
                // Message_st_lis collects fields that are empty or blank. ErreurCouleur_st_lis
                // collects non-empty fields that fail their format check. A given field lands in
                // at most one of the two lists.
                List<string> Message_st_lis = new List<string>(), ErreurCouleur_st_lis = new List<string>();
                // Each block follows the same pattern. An empty field adds a "fill in" message.
                // Invalid text turns the entry red, turns on live checking and adds a "valid
                // value" message. Valid fields are not recoloured here; the TextChanged handlers
                // do that.
                if (string.IsNullOrEmpty(nom_en.Text) || string.IsNullOrWhiteSpace(nom_en.Text))
                    Message_st_lis.Add(Message_cl.renseignernom_co);
                else if (Outils_cl.verifier_nom_prenom_valide(nom_en.Text) == false)
                { nom_en.TextColor = Color.Red; _verif_tps_reel_saisie_champs = true; ErreurCouleur_st_lis.Add(Message_cl.renseignernomvalide_co); }

                if (string.IsNullOrEmpty(prenom_en.Text) || string.IsNullOrWhiteSpace(prenom_en.Text))
                    Message_st_lis.Add(Message_cl.renseignerprenom_co);
                else if (Outils_cl.verifier_nom_prenom_valide(prenom_en.Text) == false)
                { prenom_en.TextColor = Color.Red; _verif_tps_reel_saisie_champs = true; ErreurCouleur_st_lis.Add(Message_cl.renseignerprenomvalide_co); }

                if (string.IsNullOrEmpty(mobile_en.Text) || string.IsNullOrWhiteSpace(mobile_en.Text))
                    Message_st_lis.Add(Message_cl.renseignermobile_co);
                else if (Outils_cl.verifier_telephone_valide(mobile_en.Text.Replace(" ", "")) == false)
                { mobile_en.TextColor = Color.Red; _verif_tps_reel_saisie_champs = true; ErreurCouleur_st_lis.Add(Message_cl.renseignermobilevalide_co); }

                if (string.IsNullOrEmpty(email_en.Text) || string.IsNullOrWhiteSpace(email_en.Text))
                    Message_st_lis.Add(Message_cl.renseigneremail_co);
                else if (Outils_cl.verifier_email_valide(email_en.Text) == false)
                { email_en.TextColor = Color.Red; _verif_tps_reel_saisie_champs = true; ErreurCouleur_st_lis.Add(Message_cl.renseigneremailvalide_co); }

                if (string.IsNullOrEmpty(nvmotpasse_en.Text) || string.IsNullOrWhiteSpace(nvmotpasse_en.Text))
                    Message_st_lis.Add(Message_cl.renseignermdp_co);
                else if (Outils_cl.verifier_motpasse_valide(nvmotpasse_en.Text) == false)
                { nvmotpasse_en.TextColor = Color.Red; _verif_tps_reel_saisie_champs = true; ErreurCouleur_st_lis.Add(Message_cl.renseignermdpvalide_co); }

                // The salon check is made before any field message. It compares against the
                // placeholder text that Salon_cl.Effacer_salon sets.
                if (Donnees_cl.Current.Salon_obj.ValidationSalon_st == Salon_cl.choixsalon_co)
                { await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.selectionnersalon_co, Message_cl.btok_co); return; }

                // Alerts are reported in a fixed order: salon first, then missing fields, then
                // format errors, and only the first non-empty group is shown. One missing field
                // gives its own message; several, for example name and email, give the generic
                // renseignertouschamps_co.
                if (Message_st_lis.Count == 1)
                { await DisplayAlert(Message_cl.titrevalidation_co, Message_st_lis[0], Message_cl.btok_co); Message_st_lis = null; return; }
                else if (Message_st_lis.Count > 1)
                { await DisplayAlert(Message_cl.titrevalidation_co, Message_cl.renseignertouschamps_co, Message_cl.btok_co); Message_st_lis = null; return; }

                // A single format error shows its own message; several are combined into one alert
                // below.
                if (ErreurCouleur_st_lis.Count == 1)
                { await DisplayAlert(Message_cl.titrevalidation_co, ErreurCouleur_st_lis[0], Message_cl.btok_co); ErreurCouleur_st_lis = null; return; }
                else if (ErreurCouleur_st_lis.Count > 1)
                {
                    string message_st = "";
                    foreach (string item in ErreurCouleur_st_lis)
                    {
                        // Each error is prefixed with "\r\n\n- ". For errors A and B, the result
                        // is "\r\n\n- A\r\n\n- B".
                        message_st = message_st + "\r\n\n- " + item;
                    }
                    // Trimming removes the leading line breaks, so the example becomes "- A\r\n\n-
                    // B" and the alert starts directly with the first item.
                    await DisplayAlert(Message_cl.titrevalidation_co, message_st.TrimStart('\r', '\n'), Message_cl.btok_co);
                    ErreurCouleur_st_lis = null; return;
                }

                // Enleve la vérification en temps réel de la saisie des champs
                _verif_tps_reel_saisie_champs = false;

                // Vérifie le genre
                if (genre_pk.SelectedIndex == 0)
                    Idgenre_i = (int)User_cl.Genre_enum.feminin;
                else if (genre_pk.SelectedIndex == 1)
                    Idgenre_i = (int)User_cl.Genre_enum.masculin;

                // Supprime les espaces blancs fine
                mobile_en.Text = mobile_en.Text.Replace(" ", "");

                // Appel de la route pour l'enregistrement
                Chargementencours_bo = true;
                // Idgenre_i stays feminin unless genre_pk's index is 1, so index -1 (nothing
                // selected) also gives feminin. mobile_en.Text was rewritten without spaces just
                // before this call, so the entry shows the same value that is sent here and saved
                // below.
                bool enregistrement_bo = await Donnees_cl.Current.User_obj.Enregistrer_utilisateur(nom_en.Text, prenom_en.Text, Idgenre_i, email_en.Text, mobile_en.Text, nvmotpasse_en.Text, Donnees_cl.Current.Salon_obj.Id_i_st);
                Chargementencours_bo = false;

                // Failure is handled as in sign-in: an alert appears only when Message_obj has a
                // non-empty title.
                if (enregistrement_bo == false)
                {
                    if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "") await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                    return;
                }

                // The success alert is awaited before the credentials are saved and before
                // navigation, so both wait until the user dismisses it.
                await DisplayAlert(Message_cl.titreenregistrement_co, Message_cl.enregistrementsucces_co, Message_cl.btok_co);

                // Si checkbox se souvenir de moi est cochée, sauvegarde les informations de connexion
                if (sesouvenirdemoienregistrement_ch.IsChecked)
                {
                    try
                    {
                        Donnees_cl.Current.User_obj.Connexionauto_bo = true;
                        // The space-stripped mobile number is stored under the identifier key,
                        // together with the new password.
                        await SecureStorage.SetAsync(User_cl.connexion_auto_identifiant_co, mobile_en.Text);
                        await SecureStorage.SetAsync(User_cl.connexion_auto_motpasse_co, nvmotpasse_en.Text);
                    }
                    catch (Exception ex)
                    {
                        // A storage error shows a warning only; the flow still continues to the
                        // root page.
                        Chargementencours_bo = false;
                        await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.sesouvenirdemoi_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                    }
                }
                else // sinon, efface les informations individuelles de connexion (compte identifiant & motpasse) si elles existaient
                {
                    // As in sign-in, unchecking the box removes both keys, even ones saved by an
                    // earlier run.
                    Donnees_cl.Current.User_obj.Connexionauto_bo = false;
                    SecureStorage.Remove(User_cl.connexion_auto_identifiant_co);
                    SecureStorage.Remove(User_cl.connexion_auto_motpasse_co);
                }

                // Navigue vers Page principale
                await Navigation.PopToRootAsync();

                // Si l'utilisateur a plusieurs comptes dans un même salon, affiche une alerte
                if (Donnees_cl.Current.User_obj.Nb_doublons_salon_i > 0)
                {
                    // The same duplicate-account check as after sign-in, run against the main page
                    // because this page has already been popped.
                    bool reponse_bo = await Application.Current.MainPage.DisplayAlert(Message_cl.titreattention_co, Message_cl.doublonssalon_co, Message_cl.btensavoirplus_co, Message_cl.btcontinuer_co);
                    if (reponse_bo)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new PageWeb(Message_cl.titrewebfaq_co, null), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Chargementencours_bo = false;
                await DisplayAlert(Message_cl.titreenregistrement_co, Message_cl.enregistrementechec_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// Returns straight to the root page, dropping this page and anything pushed above the
        /// root.
        /// </summary>
        private async void Clic_afficher_MainPage(object sender, EventArgs e)
        {
            // Navigue vers MainPage
            await Navigation.PopToRootAsync();
        }

        #endregion
    }
}
