using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using telsadex.modele;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using telsadex.composants;
using telsadex.outils;
using telsadex.configuration;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageParametreCompte : ContentPage
    {
        // chargementencours_bo : le traitement web est en cours, l'utilisateur patiente
        #region attributs
        // champ de la propriété Chargementencours_bo
        private bool _chargementencours_bo;
        #endregion


        #region accesseurs / modificateurs / notifications
        // Chargementencours_bo
        public bool Chargementencours_bo
        {
            set
            {
                _chargementencours_bo = value;
                // This notifies the page bindings, which show the sablier_ai grid and run its
                // ActivityIndicator while the value is true.
                OnPropertyChanged("Chargementencours_bo");
            }
            get
            {
                return _chargementencours_bo;
            }
        }
        #endregion


        #region constructeur
        public PageParametreCompte(string LabelNavigationPage_st)
        {
            InitializeComponent();
            // The page is its own binding context, so the XAML bindings on Chargementencours_bo
            // resolve to this property. The name and email fields bind directly to
            // Donnees_cl.Current instead.
            BindingContext = this;

            // titre de la page (label en haut au milieu) lors de la navigation
            labelnavigationpage_lb.Text = LabelNavigationPage_st;
        }
        #endregion


        #region gestion clics
        // évènement pour afficher le cadre de vérif avant de supprimer le compte (reposer le mdp de l'user)
        private async void Clic_afficher_verifpopupmdp(object sender, EventArgs e)
        {
            try
            {
                // afficher le cadre de vérif du mdp de l'user
                verifuser_popup.IsVisible = true;
                // The popup only becomes visible here. The password check and the deletion are
                // started from the popup, not from this handler.
                verifuser_popup.Focus(this);
            }
            catch (Exception exception_obj)
            {
                await DisplayAlert(Message_cl.titreparametrecompte_co, Message_cl.erreursuppcompte_co + Outils_cl.Afficher_exceptionmsg_si_debug(exception_obj.Message), Message_cl.btok_co);
            }
        }


        // vérifier le mdp de l'user en le reconnectant sur le compte actif
        public async Task<bool> Verifier_mdp_compte_user(string motpasse_st)
        {
            bool resultat_bo = false;

            // When Bonjour_st holds the " me connecter" label, nobody is signed in. The check is
            // skipped and the method returns false.
            if (Donnees_cl.Current.User_obj.Bonjour_st != User_cl.connexion_co)
            {
                try
                {
                    // vérification du mdp de l'user
                    if (motpasse_st != null && motpasse_st != "")
                    {
                        // sablier en cours
                        Chargementencours_bo = true;

                        // This signs in again on the account and salon already selected, using the
                        // identifier in memory. A true result is the proof that the password is
                        // correct.
                        resultat_bo = await Donnees_cl.Current.User_obj.Connecter_utilisateur(Donnees_cl.Current.User_obj.Identifiant_st, motpasse_st, false, Donnees_cl.Current.User_obj.Useridselect_i, Donnees_cl.Current.User_obj.Salonidselect_i_st, null);

                        Chargementencours_bo = false;

                        // A failed check shows an alert only when Message_obj carries a title.
                        // With no title the method returns false without any alert.
                        if (resultat_bo == false && Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                        {
                            await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                        }
                    }
                }
                catch (Exception exception_obj)
                {
                    // sablier à l'arrêt
                    Chargementencours_bo = false;
                    await DisplayAlert(Message_cl.titreparametrecompte_co, Message_cl.erreursuppcompte_co + Outils_cl.Afficher_exceptionmsg_si_debug(exception_obj.Message), Message_cl.btok_co);
                }
            }

            return resultat_bo;
        }


        // évènement pour choisir le compte/salon, supp l'user de la base, supprimer l'user de l'appareil + notifier suppression ok
        public async void Supprimer_compte_user(string motpasse_st)
        {
            try
            {
                bool resultat_afficher_info_doublon_bo = false;

                // si l'user a des doublons, alerter pour indiquer de supp les doublons avant
                if (Donnees_cl.Current.User_obj.Nb_doublons_salon_i > 0)
                {
                    resultat_afficher_info_doublon_bo = await DisplayAlert(Message_cl.titreattention_co, Message_cl.suppression_compte_doublon_co, Message_cl.btensavoirplus_co, Message_cl.btcontinuer_co);
                    // True means the user tapped "En savoir plus...". The FAQ opens and the
                    // deletion stops for this call; only "Continuer" goes on to the salon choice.
                    if (resultat_afficher_info_doublon_bo == true)
                    {
                        // afficher la faq des doublons
                        await Navigation.PushAsync(new PageWeb(Message_cl.titrewebfaq_co, null), false);
                    }
                }

                // afficher les comptes / salons pour choisir le bon si suppression compte
                if (resultat_afficher_info_doublon_bo == false)
                {
                    User_cl.Choix_salon_struct choix_supp_compte_salon_obj = await Donnees_cl.Current.User_obj.Choisir_salon(Message_cl.choixsalon_deluser_co);
                    // The name, a non-zero user id and a salon id are all required. If any is
                    // missing, nothing is deleted and no message is shown.
                    if (choix_supp_compte_salon_obj.userid_nomsalon_st != null && choix_supp_compte_salon_obj.userid_nomsalon_st != "" && choix_supp_compte_salon_obj.userid_i != null && choix_supp_compte_salon_obj.userid_i != 0 && choix_supp_compte_salon_obj.userid_salonid_i_st != null)
                    {
                        if (await DisplayAlert(Message_cl.titresuppressioncompte_co, string.Format(Message_cl.confirmation_deluser_co, choix_supp_compte_salon_obj.userid_nomsalon_st), "Oui", "Non") == true)
                        {
                            // sablier en cours
                            Chargementencours_bo = true;

                            // suppr user+salon sur la base
                            bool resultat_supp_compte_salon_bo = await Donnees_cl.Current.User_obj.Supprimer_user_salon(choix_supp_compte_salon_obj.userid_i, Donnees_cl.Current.User_obj.Identifiant_st, motpasse_st, choix_supp_compte_salon_obj.userid_salonid_i_st, choix_supp_compte_salon_obj.userid_token_st, choix_supp_compte_salon_obj.userid_nomsalon_st);
                            // sablier à l'arrêt
                            Chargementencours_bo = false;

                            if (resultat_supp_compte_salon_bo == false)
                            {
                                if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                                {
                                    await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                                }
                                // A failed deletion on the server leaves all local user, salon and
                                // stored credential data as it was.
                                return;
                            }
                            // si la suppression du compte est ok
                            else
                            {
                                // notifier la suppression
                                if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                                {
                                    await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                                }

                                // si plus de comptes/salons associés à l'user
                                if (Donnees_cl.Current.User_obj.Users_li == null || Donnees_cl.Current.User_obj.Users_li.Count == 0)
                                {
                                    // effacer l'user et le salon associé du téléphone
                                    SecureStorage.Remove(User_cl.connexion_auto_identifiant_co);
                                    // The stored credentials are removed together with the
                                    // in-memory user and salon. Otherwise they would still be kept
                                    // on the device once no account remains.
                                    SecureStorage.Remove(User_cl.connexion_auto_motpasse_co);
                                    Donnees_cl.Current.User_obj.Effacer_user();
                                    Donnees_cl.Current.Salon_obj.Effacer_salon();

                                    // mise à jour de la page principale
                                    await Navigation.PopToRootAsync();

                                    // This return ends the method once the user has no accounts
                                    // left, so no reconnection is attempted.
                                    return;
                                }
                                // si un ou plusieurs comptes/salons sont associés à l'user
                                else
                                {
                                    // si le compte supprimé n'était pas le compte actif, se reconnecter sur le compte actif
                                    int? userid_i = null;
                                    object userid_salonid_i_st = null;
                                    string userid_token_st = null;
                                    // The active account is kept unless both its user id and
                                    // its salon id (compared as text) are the deleted one's. Then
                                    // the three values stay null, and the login below runs
                                    // without a selected account.
                                    if (Donnees_cl.Current.User_obj.Useridselect_i != choix_supp_compte_salon_obj.userid_i || Convert.ToString(Donnees_cl.Current.User_obj.Salonidselect_i_st) != Convert.ToString(choix_supp_compte_salon_obj.userid_salonid_i_st))
                                    {
                                        userid_i = Donnees_cl.Current.User_obj.Useridselect_i;
                                        userid_salonid_i_st = Donnees_cl.Current.User_obj.Salonidselect_i_st;
                                        userid_token_st = Donnees_cl.Current.User_obj.Tokenselect_st;
                                    }

                                    // connecter l'user avec le mdp validé à l'étape d'avant
                                    // userid_i null si le compte actif vient d'être supprimé
                                    Chargementencours_bo = true;
                                    // This reuses the password the user just re-entered. When
                                    // userid_i is null, the login runs with no account
                                    // preselected, so the account it lands on is chosen by
                                    // Connecter_utilisateur and not by this page.
                                    bool resultat_bo = await Donnees_cl.Current.User_obj.Connecter_utilisateur(Donnees_cl.Current.User_obj.Identifiant_st, motpasse_st, false, userid_i, userid_salonid_i_st, null);
                                    Chargementencours_bo = false;

                                    if (resultat_bo == false)
                                    {
                                        if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                                        {
                                            // si connexion rejetée, notifier un message
                                            await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                                        }

                                        // quand la connexion échoue, effacer les fiches user et salon en local
                                        Donnees_cl.Current.User_obj.Effacer_user();
                                        // This branch clears only the in-memory user and salon.
                                        // The identifier and password saved in SecureStorage are
                                        // not removed here.
                                        Donnees_cl.Current.Salon_obj.Effacer_salon();

                                        // retour page accueil si connexion KO
                                        await Navigation.PopToRootAsync();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception_obj)
            {
                // sablier à l'arrêt
                Chargementencours_bo = false;
                // The spinner is reset here because an exception can happen between setting
                // Chargementencours_bo to true and setting it back to false.
                await DisplayAlert(Message_cl.titreparametrecompte_co, Message_cl.erreursuppcompte_co + Outils_cl.Afficher_exceptionmsg_si_debug(exception_obj.Message), Message_cl.btok_co);
            }
        }


        //deconnexion user + retour page Accueil
        private async void Clic_deconnecter_utilisateur(object sender, EventArgs e)
        {
            // The page returns to the root only when Deconnecter_utilisateur reports success.
            // Otherwise it stays on this page with no message.
            if (await Donnees_cl.Current.User_obj.Deconnecter_utilisateur() == true)
            {
                // mise à jour de la page principale
                await Navigation.PopToRootAsync();
            }
        }
        #endregion
    }
}
