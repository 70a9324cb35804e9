/*
 * Loads the signed-in user's discounts from the API when the page is built and shows the ones that
 * have not yet expired, nearest end date first. Each API entry becomes a Remise_cl that carries
 * its salon's name and phone from Donnees_cl.Current and a Code128 encoding of its barcode. On an
 * empty or failed load, an alert is shown and the page is popped. The button handlers read the
 * shared Donnees_cl.Current user and salon to go home, phone the selected salon, open a web page
 * or share the discount shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using telsadex.modele;
using telsadex.concepteur;
using telsadex.outils.barcode128;
using telsadex.outils;
using telsadex.configuration;
using Xamarin.Essentials;
using System.Collections.ObjectModel;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRemises : ContentPage
    {
        /// <summary>
        /// Backing field for the loading flag; every exit path of the load below sets it back to
        /// false.
        /// </summary>
        bool _chargementencours_bo;
        /// <summary>
        /// Raises PropertyChanged so bound views update each time the flag changes.
        /// </summary>
        public bool Chargementencours_bo { set { _chargementencours_bo = value; OnPropertyChanged("Chargementencours_bo"); } get { return _chargementencours_bo; } }

        /// <summary>
        /// Starts empty and non-null, so Mise_a_jour_liste_remises can call Add on it without
        /// creating it first.
        /// </summary>
        ObservableCollection<Remise_cl> _remises_obscol = new ObservableCollection<Remise_cl>();
        /// <summary>
        /// Assigning a new collection through this setter, as the load does after filtering,
        /// notifies bindings that the whole list was replaced.
        /// </summary>
        public ObservableCollection<Remise_cl> Remises_obscol { set { _remises_obscol = value; OnPropertyChanged("Remises_obscol"); } get { return _remises_obscol; } }


        public PageRemises()
        {
            InitializeComponent();
            // Set before the load starts so the page shows as loading from its first display.
            Chargementencours_bo = true;
            // Not awaited, so the constructor goes on and sets BindingContext while the API call
            // is still running; the load then updates the bound properties when it finishes.
            Afficher_liste_remises();
            BindingContext = this;
        }

        /// <summary>
        /// Checks the login, calls the discounts route, turns the response into the list and
        /// filters it. Every failure shows an alert and then leaves the page, to PageConnexion when
        /// not logged in, or back with PopAsync otherwise.
        /// </summary>
        async void Afficher_liste_remises()
        {
            // A user counts as not logged in when there is no user object or when Useridselect_i
            // is null or 0.
            if ((Donnees_cl.Current.User_obj == null)
                 || (Donnees_cl.Current.User_obj.Useridselect_i == null)
                 || (Donnees_cl.Current.User_obj.Useridselect_i == 0))
            {
                await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionlisteremises_co, Message_cl.btok_co);
                await Navigation.PushAsync(new PageConnexion(), false);
            }
            else
            {
                try
                {
                    Reponse_remises_cl reponse_remises_obj = null;

                    Chargementencours_bo = true;

                    reponse_remises_obj =
                        await Appel_api_hairnet_cl.Appeler_route_remises();

                    // A null response is treated as a call failure. The shared message object is
                    // shown only when it has a non-empty title; the page is popped in either case.
                    if (reponse_remises_obj == null)
                    {
                        Chargementencours_bo = false;
                        if ((Donnees_cl.Current.Message_obj.Titre_st != null)
                             && (Donnees_cl.Current.Message_obj.Titre_st != ""))
                        {
                            await DisplayAlert
                                    (Donnees_cl.Current.Message_obj.Titre_st,
                                     Donnees_cl.Current.Message_obj.Message_st,
                                     Donnees_cl.Current.Message_obj.Validation_st);
                        }
                        await Navigation.PopAsync(false);
                    }
                    else
                    {
                        // The API can report failure in three ways, tried in this order: Error_st
                        // on its own, then Message_st joined to Delstatus_st, then Delstatus_st
                        // alone.
                        if (!reponse_remises_obj.Success_bo)
                        {
                            if ((reponse_remises_obj.Error_st != null)
                                 && (reponse_remises_obj.Error_st != ""))
                            {
                                Chargementencours_bo = false;
                                await DisplayAlert
                                        (Message_cl.titreremises_co,
                                         reponse_remises_obj.Error_st,
                                         Message_cl.btok_co);
                                await Navigation.PopAsync(false);
                            }
                            else
                            {
                                if ((reponse_remises_obj.Message_st != null)
                                     && (reponse_remises_obj.Message_st != ""))
                                {
                                    await DisplayAlert
                                        (Message_cl.titreremises_co,
                                         Message_cl.erreurrecupremises_co
                                        + Outils_cl.Afficher_exceptionmsg_si_debug
                                            (reponse_remises_obj.Delstatus_st + " ("
                                            + reponse_remises_obj.Message_st + ")"),
                                         Message_cl.btok_co);
                                    await Navigation.PopAsync(false);
                                }
                                else
                                {
                                    Chargementencours_bo = false;
                                    await DisplayAlert
                                        (Message_cl.titreremises_co,
                                         Message_cl.erreurrecupremises_co
                                        + Outils_cl.Afficher_exceptionmsg_si_debug
                                            (reponse_remises_obj.Delstatus_st),
                                         Message_cl.btok_co);
                                    await Navigation.PopAsync(false);
                                }
                            }
                        }
                        else
                        {
                            // A false result means the mapping already showed its own alert, so
                            // only the loading flag is reset here.
                            if (!await Mise_a_jour_liste_remises
                                    (reponse_remises_obj))
                            {
                                Chargementencours_bo = false;
                            }
                            else
                            {
                                Chargementencours_bo = false;
                                // Keeps discounts whose end time is now or later and sorts them by
                                // end date ascending. For example, one that ended yesterday is
                                // dropped, and one ending in 3 days comes before one ending in 10.
                                // The filter and sort run on the full list that
                                // Mise_a_jour_liste_remises filled.
                                Remises_obscol = new ObservableCollection<Remise_cl>
                                    (_remises_obscol.Where(remise => remise.DateFin_dt >= DateTime.Now).OrderBy(remise => remise.DateFin_dt));

                                // When every discount has expired, or the API returned none, the
                                // user is told and the page is closed instead of showing an empty
                                // list.
                                if (Remises_obscol.Count == 0)
                                {
                                    await DisplayAlert
                                        (Message_cl.titreremises_co,
                                         Message_cl.aucuneremise_co,
                                         Message_cl.btok_co);
                                    await Navigation.PopAsync(false);
                                }
                                else
                                {
                                    BindingContext = this;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Chargementencours_bo = false;
                    await DisplayAlert(Message_cl.titreremises_co,
                            Message_cl.erreurrecupremises_co + Outils_cl.Afficher_exceptionmsg_si_debug
                            (ex.Message),
                            Message_cl.btok_co);
                    await Navigation.PopAsync(false);
                }
            }
        }

        /// <summary>
        /// Appends one Remise_cl to Remises_obscol for each API entry and returns true. On any
        /// exception it shows an alert and returns false, and entries added before the failure stay
        /// in the collection.
        /// </summary>
        async Task<bool> Mise_a_jour_liste_remises(Reponse_remises_cl reponse_remises_obj)
        {
            try
            {
                // Clears the shared message object before mapping.
                Donnees_cl.Current.Message_obj.Effacer_message();
                foreach (Reponse_remises_cl.RRemise_cl rremise_obj in reponse_remises_obj.Remises_li)
                {
                    string typeremise_st = "";

                    // Maps the numeric value type to a unit sign: 0 gives "%" and 1 gives "€", so
                    // a valeur of "20" with type 0 displays as "20%". Any other type leaves the
                    // sign empty.
                    if (rremise_obj.type_valeur == 0)
                    {
                        typeremise_st = "%";
                    }
                    else if (rremise_obj.type_valeur == 1)
                    {
                        typeremise_st = "€";
                    }

                    // Looks up the salon by the id in the discount, so each discount shows its own
                    // salon's name and phone rather than the currently selected salon.
                    Salon_cl salon_obj = Donnees_cl.Current
                                        .Recuperer_infos_salon(rremise_obj.salon);

                    // A new encoder is created for each discount; its Encode output is stored in
                    // CodeBarre_im_st next to the raw code in CodeBarre_st.
                    Code128 code128_obj = new Code128();
                    Remises_obscol.Add(new Remise_cl
                    {
                        Salonid_i_st = rremise_obj.salon,
                        SalonNom_st = salon_obj.Nom_st,
                        SalonTel_st = salon_obj.Tel_st,
                        Libelle_st = rremise_obj.libelle,
                        Valeur_st = rremise_obj.valeur,
                        TypeValeur_st = typeremise_st,
                        TitrePrincipal_st = rremise_obj.titre_principal,
                        TitreSecondaire_st = rremise_obj.titre_secondaire,
                        TexteComplementaire_st = rremise_obj.texte_complementaire,
                        DateActivation_dt = rremise_obj.date_activation,
                        DateFin_dt = rremise_obj.date_fin,
                        CodeBarre_st = rremise_obj.codebarre,
                        CodeBarre_im_st = code128_obj.Encode(rremise_obj.codebarre)
                    });
                }

                return true;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titreremises_co,
                    Message_cl.erreurmajremises_co
                    + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message),
                    Message_cl.btok_co);
                return false;
            }
        }


        async void Clic_afficher_MainPage(object sender, EventArgs e)
        {
            // Returns to the first page of the navigation stack, dropping every page pushed above
            // it.
            await Navigation.PopToRootAsync();
        }


        /// <summary>
        /// Calls the salon selected in Donnees_cl.Current.Salon_obj, not the salon of the discount
        /// on screen. With no salon selected, it sends the user to the salon list; with an empty
        /// phone number, it only shows an alert.
        /// </summary>
        async void Clic_appeler_salon(object sender, EventArgs e)
        {
            if (Donnees_cl.Current.Salon_obj.Id_i_st == null)
            {
                await DisplayAlert(Message_cl.titreappelsalon_co,
                           Message_cl.telaucunsalonselect_co,
                           Message_cl.btok_co);
                await Navigation.PushAsync(new PageSalonsListe(), false);
            }
            else if (Donnees_cl.Current.Salon_obj.Tel_st == null
                  || Donnees_cl.Current.Salon_obj.Tel_st == "")
            {
                await DisplayAlert(Message_cl.titreappelsalon_co,
                        Message_cl.aucuntelsalon_co,
                        Message_cl.btok_co);
            }
            else
            {
                try
                {
                    // PhoneDialer.Open throws ArgumentNullException for a missing number and
                    // FeatureNotSupportedException on devices without phone support; each
                    // exception type gets its own message below.
                    PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
                }
                catch (ArgumentNullException ex)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co,
                            Message_cl.aucuntelsalon_co
                            + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message),
                            Message_cl.btok_co);
                }
                catch (FeatureNotSupportedException ex)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co,
                            Message_cl.fcttelnonsupporte_co
                            + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message),
                            Message_cl.btok_co);
                }
                catch (Exception ex)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co,
                            Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message),
                            Message_cl.btok_co);
                }
            }
        }


        /// <summary>
        /// One handler serves two buttons and tells them apart by reference; a click from any other
        /// sender does nothing.
        /// </summary>
        async void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            if ((sender as Button) == pp_rdv_bt)
            {
                // The appointment page needs no salon, so null is passed in place of one.
                await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false);
            }
            else if ((sender as Button) == localisation_bt)
            {
                // The map page needs a selected salon; without one, the user is sent to the salon
                // list to choose it.
                if (Donnees_cl.Current.Salon_obj == null
                    || Donnees_cl.Current.Salon_obj.Id_i_st == null)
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


        /// <summary>
        /// Shares a French invitation text for the discount shown in remises_cv. It includes the
        /// salon name, the value with its unit sign, the main title and the user's first and last
        /// name. Nothing happens when no item is shown.
        /// </summary>
        async void Clic_envoyer_ticket_remise(object sender, EventArgs e)
        {
            try
            {
                if (remises_cv.CurrentItem as Remise_cl != null)
                {
                    await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
                    {
                        Text = "Si tu n'es jamais venu(e) au salon "
                               + "\"" + (remises_cv.CurrentItem as Remise_cl).SalonNom_st + "\", tu peux "
                               + "profiter d'une remise 1ère visite de "
                               + (remises_cv.CurrentItem as Remise_cl).Valeur_st + (remises_cv.CurrentItem as Remise_cl).TypeValeur_st + " "
                               + "\"" + (remises_cv.CurrentItem as Remise_cl).TitrePrincipal_st + "\" "
                               + "en réservant un rdv sur www.reservation-salon.example "
                               + "(offre non cumulable). A bientôt. "
                               + Donnees_cl.Current.User_obj.Prenom_st + " " + Donnees_cl.Current.User_obj.Nom_st + ".",
                        Title = Message_cl.titreenvoiticket_co
                    });
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titreremises_co, Message_cl.erreurenvoiticket_co
                                                  + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }
    }
}
