using telsadex.concepteur;
using telsadex.modele;
using telsadex.outils;
using telsadex.configuration;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSalonsListe : ContentPage
    {
        //*************************************************************************************************
        //PROPRIETES
        //*************************************************************************************************
        /// <summary>
        /// indique qu'un chargement est en cours, un indicator s'affiche à l'écran durant la sync
        /// </summary>
        public bool Chargementencours_bo
        {
            // Like the other properties on this page, the setter notifies even when the value is
            // unchanged. Bindings depend on the exact property name string.
            set { _chargementencours_bo = value; OnPropertyChanged("Chargementencours_bo"); }
            get { return _chargementencours_bo; }
        }

        /// <summary>
        /// la hauteur de la liste mes salons est dépendante du nombre de lignes à afficher
        /// </summary>
        double _hauteurlistemessalons_do= 150;
        public double Hauteurlistemessalons_do
        {
            set { _hauteurlistemessalons_do = value; OnPropertyChanged("Hauteurlistemessalons_do"); }
            get { return _hauteurlistemessalons_do; }
        }

        /// <summary>
        /// la hauteur de la liste salons est dépendante du nombre de lignes à afficher
        /// </summary>
        double _hauteurlistesalons_do = 150;
        public double Hauteurlistesalons_do
        {
            set { _hauteurlistesalons_do = value; OnPropertyChanged("Hauteurlistesalons_do"); }
            get { return _hauteurlistesalons_do; }
        }

        /// <summary>
        /// définit si l'utilisateur est connecté pour afficher ou pas la liste "mes salons
        /// </summary>
        bool _userconnecte_bo = false;
        public bool Userconnecte_bo
        {
            set { _userconnecte_bo = value; OnPropertyChanged("Userconnecte_bo"); }
            get { return _userconnecte_bo; }
        }
        

        /// <summary>
        /// libellé mon salon versus mes salons
        /// </summary>
        string _mon_mes_salons_st = "Mon salon";
        public string Mon_mes_salons_st
        {
            set { _mon_mes_salons_st = value; OnPropertyChanged("Mon_mes_salons_st"); }
            get { return _mon_mes_salons_st; }
        }

        /// <summary>
        /// variable liée au form de présentation de la liste
        /// il s'agit obligatoirement d'un objet observable collection, le list en ligne simple ne sera pas reconnu par le binding qui a besoin des notifypropertychanged
        /// on utiliser le setter/getter pour assurer l'actionnement de notify
        /// </summary>
        ObservableCollection<Salon_cl> _messalons_obscol = new ObservableCollection<Salon_cl>();
        public ObservableCollection<Salon_cl> Messalons_obscol
        {
            set { _messalons_obscol = value; OnPropertyChanged("Messalons_obscol"); }
            get { return _messalons_obscol; }
        }
        ObservableCollection<Salon_cl> _messalonsrecherches_obscol= new ObservableCollection<Salon_cl>();
        public ObservableCollection<Salon_cl> MessalonsRecherches_obscol
        {
            set { _messalonsrecherches_obscol = value; OnPropertyChanged("MessalonsRecherches_obscol"); }
            get { return _messalonsrecherches_obscol; }
        }
        ObservableCollection<Salon_cl> _salons_obscol = new ObservableCollection<Salon_cl>();
        public ObservableCollection<Salon_cl> Salons_obscol
        {
            set { _salons_obscol = value; OnPropertyChanged("Salons_obscol"); }
            get { return _salons_obscol; }
        }
        ObservableCollection<Salon_cl> _salonsrecherches_obscol = new ObservableCollection<Salon_cl>();
        public ObservableCollection<Salon_cl> SalonsRecherches_obscol
        {
            set { _salonsrecherches_obscol = value; OnPropertyChanged("SalonsRecherches_obscol"); }
            get { return _salonsrecherches_obscol; }
        }


        //*************************************************************************************************
        //VARIABLES
        //*************************************************************************************************
        //état de la page
        bool _chargementencours_bo = false;       


        //*************************************************************************************************
        //INITIALISATION
        //*************************************************************************************************
        public PageSalonsListe()
        {
            // InitializeComponent must run first so the named list views exist.
            // Afficher_liste_salons is async void and runs synchronously only up to its first
            // await, so BindingContext is set while loading is still pending. Property setters
            // notify, so values assigned later still reach the bindings.
            InitializeComponent();

            //on charge les infos de la liste
            Afficher_liste_salons();

            //liaison du bindigcontext avec la page pour permettre le afficher des std binding
            BindingContext = this;
        }

        /// <summary>
        /// afficher les informations du flux de communication avec l'API address
        /// </summary>
        async private void Afficher_liste_salons()
        {
            try
            {
                //on teste le statut de connexion de l'utilisateur
                if (Donnees_cl.Current.User_obj.Bonjour_st== User_cl.connexion_co)
                    Userconnecte_bo =false;
                else
                    Userconnecte_bo = true;

                //on checke d'abord la liste de l'ensemble des salons nécessaire pour faire la comparaison avec la liste mes salons
                //on vérifie que la liste salons n'a pas encore été chargée
                if (Donnees_cl.Current.Salons_li.Count == 0)
                {
                    // The indicator is shown only when the salon list has to be fetched. If
                    // Salons_li is already filled, nothing is downloaded and no indicator appears.
                    Chargementencours_bo = true;

                    //on peut lancer le chargement des donnees issues de l'API
                    bool success_bo = await Appel_api_hairnet_cl.Charger_liste_salons();

                    //fin du chargement
                    Chargementencours_bo = false;

                    // The alert only appears when the API call failed and left a non-empty title
                    // in Message_obj. A failure with no title stays silent.
                    if ((!success_bo) && (Donnees_cl.Current.Message_obj.Titre_st != null) && (Donnees_cl.Current.Message_obj.Titre_st != ""))
                        await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                }

                //on fait des checks de synchro sur l'état du modele
                if (Donnees_cl.Current.Salons_li.Count > 0)
                {
                    //je switch la donnée du modèle depuis la donnée qui remonte de l'API et charge le flux dans le modèle directement, on doit ajouter les salons ensuite
                    //si user connecté
                    if (Donnees_cl.Current.User_obj.Bonjour_st != User_cl.connexion_co)
                    {
                        // The salons are appended to the current collection without clearing it
                        // first. The sort below only runs when the update reports success.
                        if (await Mise_a_jour_liste_mes_salons_obscol())
                        {
                            // The sort builds a new collection from the backing field, and the
                            // setter replaces it and raises the change notice. Sorting in place
                            // would not notify the ListView.
                            Messalons_obscol = new ObservableCollection<Salon_cl>(from monsalon in _messalons_obscol orderby monsalon.Nom_st select monsalon);
                            // Both properties now point to the same collection instance. The
                            // search later replaces MessalonsRecherches_obscol with a filtered
                            // copy and leaves the full list untouched.
                            MessalonsRecherches_obscol = Messalons_obscol; //onalimente au premier appel l'outil de recherche aussi
                        }
                    }

                    //on order la liste impérativement pour assurer la synchro avec la liste messalons ensuite, les binding pourraient etre perturbés
                    if (await Mise_a_jour_liste_salons_obscol())
                    {
                        // This is sorted by Nom_st like the "my salons" list, so search results in
                        // both lists follow the same order.
                        Salons_obscol = new ObservableCollection<Salon_cl>(from salon in _salons_obscol orderby salon.Nom_st select salon);
                        SalonsRecherches_obscol = Salons_obscol; //onalimente au premier appel l'outil de recherche aussi
                    }

                    //on corrige la hauteur des listes pour afficher les éléments de manière propre
                    if (Messalons_obscol != null)
                    {
                        // Each row is budgeted 32 units plus 1, so 33 per salon. For example, 5
                        // salons give 5 * 32 + 5 = 165. With an empty list the height is 0, which
                        // hides the list area.
                        Hauteurlistemessalons_do = MessalonsRecherches_obscol.Count * 32 + MessalonsRecherches_obscol.Count;
                        // The network list uses the same 33-per-row rule, so both lists grow with
                        // their content inside the shared ScrollView.
                        Hauteurlistesalons_do = SalonsRecherches_obscol.Count * 32 + SalonsRecherches_obscol.Count;

                        // The heading reads "Mes salons" only for more than one salon. Zero or one
                        // salon gives "Mon salon".
                        if (Messalons_obscol.Count > 1)
                            Mon_mes_salons_st = "Mes salons";
                        else
                            Mon_mes_salons_st = "Mon salon";
                    }
                }
            }
            catch (Exception ex)
            {
                // The loading flag is reset here as well, otherwise an exception thrown during the
                // API call would leave the indicator spinning over the page.
                Chargementencours_bo = false;
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurrecuplistesalonspbnet_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// actualiser mes salons
        /// </summary>
        async Task<bool> Mise_a_jour_liste_mes_salons_obscol()
        {
            try
            {
                //on nettoie le flux précédent
                Donnees_cl.Current.Message_obj.Effacer_message();

                //on parcourt les salons auxquels l'utilisateur a accès
                foreach (User_cl.Usersalon_cl usersalon_obj in Donnees_cl.Current.User_obj.Users_li)
                {
                    //on commence par récupérer un duplicata de l'objet salon
                    Salon_cl salon_obj = Donnees_cl.Current.Salons_li.Find(salon => salon.Id_i_st.ToString() == usersalon_obj.Salonid_i_st.ToString());
                    // A user entry whose salon id is not in Salons_li is skipped silently. Ids are
                    // compared as strings, whatever their declared types.
                    if (salon_obj != null)
                    {
                        //on ajoute un nouveau salon à la liste mes salons
                        Messalons_obscol.Add(new Salon_cl());
                        // The placeholder added above is replaced at the last index by a
                        // duplicate. This keeps the model object in Salons_li separate from the
                        // one shown and edited here.
                        Messalons_obscol[Messalons_obscol.Count - 1] = (Salon_cl)salon_obj.Dupliquer();

                        //et on ajoute son userid dans le nouvelle objet local pour connaitre le userid à utiliser dans le cas de la synchro
                        Messalons_obscol[Messalons_obscol.Count - 1].Userid_i = usersalon_obj.Userid_i;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurmajlistemessalons_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                return false;
            }
        }

        /// <summary>
        /// actualiser la liste des salons
        /// </summary>
        async Task<bool> Mise_a_jour_liste_salons_obscol()
        {
            try
            {
                //on nettoie le flux précédent
                Donnees_cl.Current.Message_obj.Effacer_message();

                //on parcourt l'ensemble des salons du modèle
                foreach (Salon_cl salon_iter in Donnees_cl.Current.Salons_li)
                {
                    //on commence par récupérer un duplicata de l'objet salon
                    Salons_obscol.Add(new Salon_cl());
                    // Each network salon is duplicated the same way, so the page never holds the
                    // model's own instances.
                    Salons_obscol[Salons_obscol.Count - 1]= (Salon_cl)salon_iter.Dupliquer();
                }

                return true;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurmajlistesalons_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                return false;
            }
        }


        //*************************************************************************************************
        //PROCEDURES EVENEMENTIELLES
        //*************************************************************************************************
        /// <summary>
        /// rechercher salon dans liste salon
        /// </summary>
        async private void TextChanged_rechercher_salon(object sender, TextChangedEventArgs e)
        {
            try
            {
                //si le recharge la liste car l'utilisateur s'es arrêté d'écrire dans la barre des recherches && et qu'un salon été précédemment sélectionné
                if ((e.NewTextValue == null) || (e.NewTextValue == ""))
                {
                    //on nettoie la liste
                    if (Donnees_cl.Current.User_obj.Bonjour_st != User_cl.connexion_co)
                        listemessalons_lv.SelectedItem = null;
                    listesalons_lv.SelectedItem = null;
                }

                //on lance la recherche
                string recherche_normalise_st = e.NewTextValue?.ToLowerInvariant() ?? "";
                // Signed-out users have no "my salons" list, so only the network list is filtered
                // for them.
                if (Donnees_cl.Current.User_obj.Bonjour_st != User_cl.connexion_co)
                {
                    // Filtering always starts from the backing field, which holds the full sorted
                    // list, so results never narrow cumulatively. An empty search text matches
                    // every name, because Contains("") is true.
                    MessalonsRecherches_obscol = new ObservableCollection<Salon_cl>(from monsalon in _messalons_obscol where monsalon.Nom_st.ToLowerInvariant().Contains(recherche_normalise_st) orderby monsalon.Nom_st select monsalon);
                    Hauteurlistemessalons_do = MessalonsRecherches_obscol.Count * 32 + MessalonsRecherches_obscol.Count;
                }
                // Names and the search text are both lower-cased with the invariant culture.
                SalonsRecherches_obscol = new ObservableCollection<Salon_cl>(from salon in _salons_obscol where salon.Nom_st.ToLowerInvariant().Contains(recherche_normalise_st) orderby salon.Nom_st select salon);

                //en conséquence je corriger la hauteur de la liste salont
                Hauteurlistesalons_do = SalonsRecherches_obscol.Count * 32 + SalonsRecherches_obscol.Count;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurrecherchesalonpbnet_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// mettre en surbrillance ls salon de coiffure cliqué
        /// </summary>
        private void Select_voir_detail_salon(object sender, SelectedItemChangedEventArgs e)
        {
            //il faut tester l'état de la listview pour éviter une boucle sans fin quand ter cherche à désélectionner les autres éléments non liés à celui sur lquel l'utilisateur a cliqué
            if ((!_selectlistitemencours_bo) && (Donnees_cl.Current.User_obj.Bonjour_st != User_cl.connexion_co))
            {
                // Clearing SelectedItem on the other list raises ItemSelected again on that list.
                // The flag makes that nested call do nothing, which keeps a selection in only one
                // list at a time.
                if ((sender as ListView) == listemessalons_lv)
                {
                    _selectlistitemencours_bo = true;
                    listesalons_lv.SelectedItem = null;
                }
                else if ((sender as ListView) == listesalons_lv)
                {
                    _selectlistitemencours_bo = true;
                    listemessalons_lv.SelectedItem = null;
                }

                // The flag is released only after the other list has been cleared, so the next
                // user tap is handled normally.
                _selectlistitemencours_bo = false;
            }
        }
        /// <summary>
        /// This is the re-entry guard for Select_voir_detail_salon. It is set and cleared within
        /// one synchronous call.
        /// </summary>
        bool _selectlistitemencours_bo = false;

        /// <summary>
        /// valider la selection du salon
        /// </summary>
        async private void Clic_valider_selection_salon(object sender, EventArgs e)
        {
            try
            {
                //on vérifie d'abord qu'un salon a bien été sélectionné
                if ((listemessalons_lv.SelectedItem == null) && (listesalons_lv.SelectedItem == null))
                    await DisplayAlert(Message_cl.titresalons_co, Message_cl.selectsalon_co, Message_cl.btok_co);
                else
                {
                    //on demande confirmation si on change de salon
                    bool valide_selection_salon_bo = true;
                    // Signed-out users skip both the account refresh and the confirmation, and go
                    // straight to switching the global salon.
                    if (Donnees_cl.Current.User_obj.Bonjour_st != User_cl.connexion_co)
                    {
                        // A salon picked in the "my salons" list refreshes the user info only.
                        // Donnees_cl.Current.Salon_obj is replaced only for a selection in the
                        // network list.
                        if (listemessalons_lv.SelectedItem != null)
                        {
                            // The indicator covers the wait for Recuperer_info_user and is cleared
                            // on both the success path and the catch path.
                            Chargementencours_bo = true;

                            //on lance la récupération des informations utilisateur sur ce salon
                            int? userid_i = (listemessalons_lv.SelectedItem as Salon_cl).Userid_i;
                            // The token is looked up through the Userid_i stored on the duplicate.
                            // If no entry in Users_li matches, Find returns null and the
                            // dereference throws, which lands in the catch below.
                            string token_st = Donnees_cl.Current.User_obj.Users_li.Find(user => user.Userid_i == (listemessalons_lv.SelectedItem as Salon_cl).Userid_i).Token_st;
                            bool success_bo = await Donnees_cl.Current.User_obj.Recuperer_info_user(userid_i, token_st, (listemessalons_lv.SelectedItem as Salon_cl).Id_i_st);

                            //fin du chargement
                            Chargementencours_bo = false;
                            valide_selection_salon_bo = success_bo;

                            // As with loading, the alert is shown only on failure with a non-empty
                            // message title. The page then stays open.
                            if ((!success_bo) && (Donnees_cl.Current.Message_obj.Titre_st != null) && (Donnees_cl.Current.Message_obj.Titre_st != ""))
                                await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st);
                        }
                        else if ((listesalons_lv.SelectedItem != null) && ((listesalons_lv.SelectedItem as Salon_cl).Nom_st != Donnees_cl.Current.Salon_obj.Nom_st))
                        {
                            //si l'utilisateur veut se connecter sur un salon extérieur, on lui demande le changement de compte
                            valide_selection_salon_bo = await DisplayAlert(Message_cl.titresalons_co, $"Le salon \"{Donnees_cl.Current.Salon_obj.Nom_st}\" est rattaché à votre compte actuel : Souhaitez-vous vous déconnecter pour pouvoir accèder au salon \"{(listesalons_lv.SelectedItem as Salon_cl).Nom_st}\" ?", Message_cl.btok_co, Message_cl.btannuler_co);

                            //on efface les infos de compte si confirmation
                            if (valide_selection_salon_bo)
                                Donnees_cl.Current.User_obj.Effacer_user();
                        }
                    }

                    //fin de selection univoque d'un salon si information utilisateur mise à jour, sinon on repasse sur la page
                    if (valide_selection_salon_bo)
                    {

                        //on peut switcher le salon sélectionné dans la mémoire globale
                        if (listesalons_lv.SelectedItem != null)
                            Donnees_cl.Current.Salon_obj = (Salon_cl)(listesalons_lv.SelectedItem as Salon_cl).Dupliquer(); 

                        //et je repasse à la page précédente
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reset the indicator here so a failure during Recuperer_info_user does not leave
                // the page blocked.
                Chargementencours_bo = false;
                await DisplayAlert(Message_cl.titresalons_co, Message_cl.erreurmajsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }

        /// <summary>
        /// retour au main (si demande d'info est OK)
        /// </summary>
        async private void Clic_afficher_MainPage(object sender, EventArgs e)
        {
            // This returns straight to the root page, however deep this page sits in the stack.
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// appeler le salon sélectionné
        /// </summary>
        async private void Clic_appeler_salon(object sender, EventArgs e)
        {
            //on vérifie d'abord qu'un salon a bien été choisi dans la liste car dabs le cas contraire, le clic sur le bouton va planter l'application
            if ((listemessalons_lv.SelectedItem == null) && (listesalons_lv.SelectedItem == null))
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co);
            else
            {
                //je copie le salon dans une var locale car l'utilisation du message "Launch" risque de modifier indirectement l'objet du modèle
                object salon_obj = new object();
                // "My salons" takes priority when both lists have a selection, although the
                // selection handler normally keeps only one.
                if (listemessalons_lv.SelectedItem != null)
                    salon_obj = listemessalons_lv.SelectedItem;
                else
                    salon_obj = listesalons_lv.SelectedItem;

                // An empty or null number is handled here before PhoneDialer.Open, which would
                // otherwise raise ArgumentNullException (caught separately below).
                if (((salon_obj as Salon_cl).Tel_st == null) || ((salon_obj as Salon_cl).Tel_st == ""))
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co, Message_cl.btok_co);
                    salon_obj = null;
                }
                else
                {
                    try
                    {
                        // The call is made with the number as stored, with no reformatting.
                        Xamarin.Essentials.PhoneDialer.Open((salon_obj as Salon_cl).Tel_st);
                    }
                    catch (System.ArgumentNullException ex)
                    {
                        await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                        salon_obj = null;
                    }
                    catch (FeatureNotSupportedException ex)
                    {
                        // Phone Dialer is not supported on this device.
                        await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);

                    }
                    catch (Exception ex)
                    {
                        // Other error has occurred.
                        await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                        salon_obj = null;
                    }
                }
            }
        }

        /// <summary>
        /// afficher le site web sous forme de site embarqué
        /// </summary>
        async private void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            // Both footer buttons share this handler and are told apart by sender. Any other
            // sender does nothing.
            if ((sender as Button) == pp_rdv_bt)
            {
                // Booking opens without a salon, since null is passed. Pages are pushed with
                // animation disabled.
                await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false);
            }
            else if ((sender as Button) == localisation_bt)
            {
                //on vérifie d'abord qu'un salon a bien été choisi dans la liste car dabs le cas contraire, le clic sur le bouton va planter l'application
                if ((listemessalons_lv.SelectedItem == null) && (listesalons_lv.SelectedItem == null))
                    await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co, Message_cl.btok_co);
                else
                {
                    //je copie le salon dans une var locale car l'utilisation du message "Launch" risque de modifier indirectement l'objet du modèle
                    object salon_obj= new object();
                    // The same priority as for calling applies here: the "my salons" selection
                    // wins over the network list.
                    if (listemessalons_lv.SelectedItem != null)
                        salon_obj = listemessalons_lv.SelectedItem;
                    else
                        salon_obj = listesalons_lv.SelectedItem;

                    // The selected list item is passed to PageWeb as is, with no duplicate taken
                    // here.
                    await Navigation.PushAsync(new PageWeb(Message_cl.titreweblocalisation_co, salon_obj as Salon_cl), false);
                }
            }
        }
    }
}
