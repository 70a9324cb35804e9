/*
 * Home page that gates every feature on the application version check, then signs the user in
 * automatically. The constructor starts the version check only while Mise_a_jour_st is still
 * empty; when the check reports "mineure" or "aucune", the salon list is loaded and stored
 * credentials are used to sign in. Each click handler except the settings one re-reads the same
 * status, and either opens its page or shows the version message. State is shared through the
 * Donnees_cl.Current object, and Message_obj is read after a failed call, with an alert shown only
 * when its title is non-empty.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using telsadex.modele;
using telsadex.outils;

using telsadex.concepteur;
using telsadex.configuration;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Backing field for the loading flag; bindings only hear about changes made through the
        /// property, not writes to this field.
        /// </summary>
        bool _chargementencours_bo;
        public bool Chargementencours_bo
        {
            set
            {
                _chargementencours_bo = value;

                // With no argument, OnPropertyChanged takes the caller's name,
                // "Chargementencours_bo", so bindings on this page (BindingContext is the page
                // itself) refresh.
                OnPropertyChanged();
            }
            get
            {
                return _chargementencours_bo;
            }
        }


        public MainPage()
        {
            InitializeComponent();

            // An empty status means no check has run yet, so a page built after a check has
            // finished does not start another one.
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "")
            {
                // Recuperer la config sur internet
                verifier_si_maj_appli_et_connecter_utilisateur_auto();
            }

            // The check above is async void and runs only up to its first await before this line
            // runs, so the binding context is set while the check is still pending.
            BindingContext = this;
        }

        /// <summary>
        /// Fire-and-forget from the constructor, because an async void method cannot be awaited;
        /// errors are caught here so they do not escape the method.
        /// </summary>
        public async void verifier_si_maj_appli_et_connecter_utilisateur_auto()
        {
            try
            {
                // Auto sign-in runs only when the check returns true and the resulting status
                // allows use; for any other status the user is not signed in.
                if (await Donnees_cl.Current.Version_appli_obj.Verifier_version_application_a_jour() == true)
                {
                    // A message set by the check is shown before sign-in, even when the check
                    // succeeded.
                    if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                    {
                        await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                    }

                    // These two statuses are the only ones the page treats as usable; every
                    // handler below repeats the same test.
                    if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
                    {
                        Connecter_utilisateur_automatiquement();
                    }
                }
            }
            catch (Exception Ex)
            {
                // "echec" is neither usable value, so after a failed check every gated handler
                // falls back to this stored message instead of navigating.
                Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st = "echec";
                Donnees_cl.Current.Version_appli_obj.Message_st = Message_cl.erreurverifversionappli_co;
                await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// Returns false only when the load call itself reports failure; an exception still yields
        /// true, after an alert.
        /// </summary>
        async Task<bool> Recuperer_liste_salons()
        {
            try
            {
                // récupérer la liste des salons
                //--------------------------------
                if (Donnees_cl.Current.Salons_li.Count == 0)
                {
                    // The loading flag is raised only when a request is actually made, that is,
                    // when the list is empty, and lowered before any alert is shown.
                    Chargementencours_bo = true;

                    // The loaded salons are expected in Donnees_cl.Current.Salons_li; the Count
                    // test above relies on that to skip the request on later calls.
                    bool retour_bo = await Appel_api_hairnet_cl.Charger_liste_salons();

                    Chargementencours_bo = false;

                    // On failure, the alert appears only if the load call filled in a message
                    // title.
                    if (retour_bo == false)
                    {
                        if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                        {
                            await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                        }

                        return false;
                    }
                }
                // Reached when the list was already filled or the load succeeded.
                return true;
            }
            catch (Exception Ex)
            {
                // Clears the flag in case the exception came from the load call after the flag was
                // raised.
                Chargementencours_bo = false;
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurrecuplistesalonspbnet_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
                return true;
            }
        }

        /// <summary>
        /// Called only from the version check, so it runs only when the status is "mineure" or
        /// "aucune".
        /// </summary>
        async public void Connecter_utilisateur_automatiquement()
        {
            // The boolean result is not checked, so sign-in is attempted whether or not the salon
            // list loaded.
            await Recuperer_liste_salons();

            // The greeting text doubles as the signed-out marker: User_cl.connexion_co is both the
            // signed-out greeting and the value compared here.
            if (Donnees_cl.Current.User_obj.Bonjour_st == User_cl.connexion_co)
            {
                try
                {
                    //  SE CONNECTER AUTOMATIQUEMENT AVEC LES IDENTIFIANT STOCKES
                    string identifiant_st = "";
                    string motpasse_st = "";
                    // SecureStorage.GetAsync returns null when no value is stored under the key,
                    // which the test below treats like an empty string.
                    identifiant_st = await SecureStorage.GetAsync(User_cl.connexion_auto_identifiant_co);
                    motpasse_st = await SecureStorage.GetAsync(User_cl.connexion_auto_motpasse_co);

                    // Both values are required; if either is missing, the method ends silently and
                    // the user stays signed out.
                    if (identifiant_st != null && identifiant_st != "" && motpasse_st != null && motpasse_st != "")        // Si l'utilisateur a sauvegardé son identifant et son mot de passe
                    {
                        Chargementencours_bo = true;

                        // The flag is lowered right after the call returns, before the result is
                        // checked, so the failure branch below cannot leave it set.
                        bool retour_bo = await Donnees_cl.Current.User_obj.Connecter_utilisateur(identifiant_st, motpasse_st, false);

                        Chargementencours_bo = false;

                        if (retour_bo == false)
                        {
                            if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                            {
                                await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                            }

                            return;
                        }

                        // Set only after a successful sign-in, so failed attempts leave this flag
                        // unchanged.
                        Donnees_cl.Current.User_obj.Connexionauto_bo = true;

                        // Checked after sign-in succeeds, so the count read here reflects the
                        // account just signed in.
                        if (Donnees_cl.Current.User_obj.Nb_doublons_salon_i > 0)
                        {
                            // DisplayAlert with two buttons returns true for the first one
                            // (btensavoirplus_co), which opens the FAQ page; the second one just
                            // closes the alert.
                            if (await DisplayAlert(Message_cl.titreattention_co, Message_cl.doublonssalon_co, Message_cl.btensavoirplus_co, Message_cl.btcontinuer_co))
                            {
                                await Navigation.PushAsync(new PageWeb(Message_cl.titrewebfaq_co,  null), false);
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    Chargementencours_bo = false;
                    await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionauto_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
                }
            }
        }

        /// <summary>
        /// On each appearance, refreshes the user's details once if the refresh flag is set, or
        /// repeats the version message when the app is blocked.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
            {
                base.OnAppearing();

                // Set elsewhere; uses the stored user id, token and salon id to reload the user's
                // details when the page appears again.
                if (Donnees_cl.Current.User_obj.Maj_info_user_rdv2_bo == true)            // Maj au retour de prise de RDV salon 2
                {
                    if (await Donnees_cl.Current.User_obj.Recuperer_info_user(Donnees_cl.Current.User_obj.Useridselect_i, Donnees_cl.Current.User_obj.Tokenselect_st, Donnees_cl.Current.User_obj.Salonidselect_i_st) == false)
                    {
                        if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "")
                        {
                            await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                        }
                    }
                    // Cleared whether or not the refresh worked, so a failed refresh is not
                    // retried on the next appearance.
                    Donnees_cl.Current.User_obj.Maj_info_user_rdv2_bo = false;
                }
            }
            else if (Donnees_cl.Current.Version_appli_obj.Message_st != "")
            {
                // Shown each time the page appears while the status blocks use, not only once.
                await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
            }
        }

        /// <summary>
        /// Like the handlers below: opens its page when the status is usable, otherwise shows the
        /// stored version message or a generic one.
        /// </summary>
        async public void Clic_afficher_PageConnexion(object sender, EventArgs e)
        {
            // Because the check is asynchronous, a tap before it finishes still sees the empty
            // status and takes the blocked branch.
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
            {
                await Navigation.PushAsync(new PageConnexion(), false);
            }
            else
            {
                if (Donnees_cl.Current.Version_appli_obj.Message_st != null && Donnees_cl.Current.Version_appli_obj.Message_st != "")
                {
                    await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                }
                else
                {
                    // Fallback when the check left no message, for example while it is still
                    // running: the generic version error plus the no-response text passed through
                    // Afficher_exceptionmsg_si_debug.
                    await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);
                }
            }
        }

        /// <summary>
        /// Only this handler and the salon call catch exceptions from navigation; the others let
        /// them go to the async void caller.
        /// </summary>
        async void Clic_afficher_PageSalonsListe(object sender, EventArgs e)
        {
            try
            {
                if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
                {
                    await Navigation.PushAsync(new PageSalonsListe(), false);
                }
                else
                {
                    if (Donnees_cl.Current.Version_appli_obj.Message_st != null && Donnees_cl.Current.Version_appli_obj.Message_st != "")
                    {
                        await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                    }
                    else
                    {
                        await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);
                    }
                }
            }
            catch(Exception Ex)
            {
                // Uses the salon-list error text, because an exception here most likely comes from
                // building the salon list page.
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurrecuplistesalons_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// Same version gate as the other handlers, with no sign-in check before opening the
        /// history page.
        /// </summary>
        async void Clic_afficher_PageRdvHistorique(object sender, EventArgs e)
        {
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
            {
                await Navigation.PushAsync(new PageRdvHistorique(), false);
            }
            else
            {
                if (Donnees_cl.Current.Version_appli_obj.Message_st != null && Donnees_cl.Current.Version_appli_obj.Message_st != "")
                {
                    await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                }
                else
                {
                    await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);
                }
            }
        }

        /// <summary>
        /// One handler shared by several buttons; it picks the branch by comparing the sender with
        /// each named control.
        /// </summary>
        async void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
            {
                // "as" gives null when the sender is of the other type, so only the cast that
                // matches the sender's real type can equal a named control.
                if(sender as Button == rdv_bt || sender as ImageButton == rdv_imbt || sender as Button == pp_rdv_bt)
                {
                    // An appointment needs both a signed-in user (non-zero Useridselect_i) and a
                    // selected salon; if either is missing, the user is sent to the sign-in page
                    // after the alert.
                    if (Donnees_cl.Current.User_obj == null || Donnees_cl.Current.User_obj.Useridselect_i == null || Donnees_cl.Current.User_obj.Useridselect_i == 0 || Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
                    {
                        await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionrdvsalon_co, Message_cl.btok_co);
                        await Navigation.PushAsync(new PageConnexion(), false);
                    }
                    else
                    {
                        // PageWeb receives only the title constant here; the localisation branch
                        // is the only one that also passes the salon.
                        await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false);
                    }
                }
                else if (sender as Button == actus_bt || sender as ImageButton == actus_imbt)
                {
                    // News and reviews need no sign-in and no selected salon.
                    await Navigation.PushAsync(new PageWeb(Message_cl.titrewebactus_co, null), false);
                }
                else if (sender as Button == facebook_bt || sender as ImageButton == facebook_imbt)
                {
                    // With no salon selected, the alert is followed by the salon list page so one
                    // can be picked.
                    if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
                    {
                        await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.facebookaucunsalonselect_co, Message_cl.btok_co);
                        await Navigation.PushAsync(new PageSalonsListe(), false);
                    }
                    else if (Donnees_cl.Current.Salon_obj.Facebook_st == null || Donnees_cl.Current.Salon_obj.Facebook_st == "")
                    {
                        await DisplayAlert(Message_cl.titrefacebook_co, Message_cl.facebookconstruction_co, Message_cl.btok_co);
                    }
                    else
                    {
                        await Navigation.PushAsync(new PageWeb(Message_cl.titrewebfacebook_co, null), false);
                    }
                }
                else if (sender as Button == avis_bt || sender as ImageButton == avis_imbt)
                {
                    // Opens reviews without any sign-in or salon check.
                    await Navigation.PushAsync(new PageWeb(Message_cl.titrewebavis_co, null), false);
                }
                else if (sender as Button == localisation_bt)
                {
                    // Same salon test as the Facebook branch, but with its own alert text.
                    if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null)
                    {
                        await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co, Message_cl.btok_co);
                        await Navigation.PushAsync(new PageSalonsListe(), false);
                    }
                    else
                    {
                        // The selected salon is handed to PageWeb here, unlike in the other web
                        // branches.
                        await Navigation.PushAsync(new PageWeb(Message_cl.titreweblocalisation_co, Donnees_cl.Current.Salon_obj), false);
                    }
                }
            }
            else
            {
                if (Donnees_cl.Current.Version_appli_obj.Message_st != null && Donnees_cl.Current.Version_appli_obj.Message_st != "")
                {
                    await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                }
                else
                {
                    await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);
                }
            }
        }

        /// <summary>
        /// Discounts need only a signed-in user, not a selected salon.
        /// </summary>
        async void Clic_afficher_PageRemises(object sender, EventArgs e)
        {
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
            {
                // A null user, a null id or an id of 0 all count as signed out.
                if (Donnees_cl.Current.User_obj == null || Donnees_cl.Current.User_obj.Useridselect_i == null || Donnees_cl.Current.User_obj.Useridselect_i == 0)
                {
                    await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionlisteremises_co, Message_cl.btok_co);
                    await Navigation.PushAsync(new PageConnexion(), false);
                }
                else
                {
                    await Navigation.PushAsync(new PageRemises(), false);
                }
            }
            else
            {
                if (Donnees_cl.Current.Version_appli_obj.Message_st != null && Donnees_cl.Current.Version_appli_obj.Message_st != "")
                {
                    await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                }
                else
                {
                    await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);
                }
            }
        }

        /// <summary>
        /// The only handler with no version check, so settings stay reachable even when the app is
        /// blocked.
        /// </summary>
        async void Clic_afficher_PageParametres(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PageParametres(), false);
        }

        /// <summary>
        /// Dials the selected salon's number through the platform dialer, after the same version
        /// gate.
        /// </summary>
        async void Clic_appeler_salon(object sender, EventArgs e)
        {
            if (Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "mineure" || Donnees_cl.Current.Version_appli_obj.Mise_a_jour_st == "aucune")
            {
                // A null salon id means no salon is selected; the user is sent to the salon list
                // after the alert.
                if (Donnees_cl.Current.Salon_obj.Id_i_st == null)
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
                        // PhoneDialer.Open hands the number to the system dialer and does not
                        // place the call itself.
                        PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
                    }
                    catch (System.ArgumentNullException Ex)
                    {
                        // Xamarin.Essentials throws ArgumentNullException for a null or empty
                        // number, which is reported with the "no phone number" text.
                        await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
                    }
                    catch (FeatureNotSupportedException Ex)
                    {
                        // Thrown when the device has no phone dialer, for example a tablet without
                        // telephony.
                        await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
                    }
                    catch (Exception Ex)
                    {
                        // Other error has occurred.
                        await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(Ex.Message), Message_cl.btok_co);
                    }
                }
            }
            else
            {
                if (Donnees_cl.Current.Version_appli_obj.Message_st != null && Donnees_cl.Current.Version_appli_obj.Message_st != "")
                {
                    await DisplayAlert(Message_cl.titreversion_co, Donnees_cl.Current.Version_appli_obj.Message_st, Message_cl.btok_co);
                }
                else
                {
                    await DisplayAlert(Message_cl.titreversion_co, Message_cl.erreurverifversionappli_co + Outils_cl.Afficher_exceptionmsg_si_debug(Message_cl.absence_reponse_serveur_co), Message_cl.btok_co);
                }
            }
        }
    }
}
