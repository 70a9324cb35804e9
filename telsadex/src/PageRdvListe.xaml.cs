using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using telsadex.concepteur;
using telsadex.modele;
using telsadex.outils;
using telsadex.configuration;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRdvListe : ContentPage
    {
        // Chargement pas encore terminé
        private bool _chargementencours_bo;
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

        // Rdvs observable
        private ObservableCollection<Rdv_cl> _rdvs_obscol = new ObservableCollection<Rdv_cl>();
        public ObservableCollection<Rdv_cl> Rdvs_obscol
        {
            set
            {
                _rdvs_obscol = value;
                OnPropertyChanged("Rdvs_obscol");
            }
            get
            {
                return _rdvs_obscol;
            }
        }

        // Type rdv
        public string typerdv_st;


        // CONSTRUCTEUR ---------------------------------------------------------------------------------------
        public PageRdvListe(string rdvpassefutur_st)
        {
            InitializeComponent();
            typerdv_st = rdvpassefutur_st;

            // Titre de la page
            if (typerdv_st == Message_cl.accesrdvpasse_co)
            {
                labelnavigationpage_lb.Text = Message_cl.titrepagerdvlistepasse_co;
            }
            else
            {
                labelnavigationpage_lb.Text = Message_cl.titrepagerdvlistefutur_co;
            }

            // Afficher la liste des rdv
            Afficher_liste_rdv();

            // BindingContext
            BindingContext = this;
        }


        // fonction pour afficher la liste des rdv
        // --------------------------------------------------------------------------------
        private async void Afficher_liste_rdv()
        {
            // Vérifier si il y a un user en cours
            if (Donnees_cl.Current.User_obj == null || Donnees_cl.Current.User_obj.Useridselect_i == null || Donnees_cl.Current.User_obj.Useridselect_i == 0)
            {
                await DisplayAlert(Message_cl.titreconnexion_co, Message_cl.connexionlisterdv_co, Message_cl.btok_co);
                // Without a selected user the list is never fetched; the login page is pushed on
                // top of this page, which stays empty underneath.
                await Navigation.PushAsync(new PageConnexion(), false);

                // Arrêt de la fonction
                return;
            }

            try
            {
                // Chargementencours_bo drives both IsVisible and IsRunning of the indicator
                // overlay. It must be reset on every exit path, including the catch below.
                Chargementencours_bo = true;   // On signale que le chargement est en cours (pour l'affichage du logo sablier)

                // Déclarations
                Reponse_rdv_cl reponse_rdv_obj = null;

                // Appeler la route pour récupérer la liste des rdv
                reponse_rdv_obj = await Appel_api_hairnet_cl.Appeler_route_rdv();

                // Reset straight after the call returns, before any alert, so the overlay never
                // sits on top of a dialog.
                Chargementencours_bo = false;  // On signale que le chargement est terminé (pour l'affichage du logo sablier)

                // Si reponse_rdv_obj est null, c'est que la cnx au serveur n'a pas fonctionné
                if (reponse_rdv_obj == null)
                {
                    await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurrecuplisterdvpbnet_co, Message_cl.btok_co);
                    // When the fetch fails the page pops itself, so the user never sees an empty
                    // list.
                    await Navigation.PopAsync(false);  // retour à la page précédente
                    return;  // Arrêt de la fonction
                }

                // Vérifier le statut du retour
                if (!reponse_rdv_obj.Success_bo)
                {
                    // The order is Error_st, then Message_st, then Delstatus_st alone. The
                    // technical detail only appears through Afficher_exceptionmsg_si_debug.
                    if (reponse_rdv_obj.Error_st != null && reponse_rdv_obj.Error_st != "")
                    {
                        await DisplayAlert(Message_cl.titrehistorique_co, reponse_rdv_obj.Error_st, Message_cl.btok_co);
                    }
                    else if (reponse_rdv_obj.Message_st != null && reponse_rdv_obj.Message_st != "")
                    {
                        await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurrecuplisterdv_co + Outils_cl.Afficher_exceptionmsg_si_debug(reponse_rdv_obj.Delstatus_st + " (" + reponse_rdv_obj.Message_st + ")"), Message_cl.btok_co);
                    }
                    else
                    {
                        await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurrecuplisterdv_co + Outils_cl.Afficher_exceptionmsg_si_debug(reponse_rdv_obj.Delstatus_st), Message_cl.btok_co);
                    }

                    await Navigation.PopAsync(false);
                    return;   // Arrêt de la fonction
                }

                // On met la liste à jour
                else if (await Mise_a_jour_liste_rdv(reponse_rdv_obj) == true)
                {
                    // Selon le type, on récupère le bon rdv
                    if (typerdv_st == Message_cl.accesrdvpasse_co)
                    {
                        // On récupère uniquement les rdv passés
                        Rdvs_obscol = new ObservableCollection<Rdv_cl>(from Rdv_cl rdv in _rdvs_obscol where rdv.DateHeure_dt < DateTime.Now orderby rdv.DateHeure_dt descending select rdv);

                        // An empty result is shown as an alert followed by a pop, never as an
                        // empty page.
                        if (Rdvs_obscol.Count == 0)
                        {
                            await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.aucunrdvpasse_co, Message_cl.btok_co);
                            await Navigation.PopAsync(false);
                            return;   // Arrêt de la fonction
                        }
                    }
                    else if (typerdv_st == Message_cl.accesrdvfutur_co)
                    {
                        // On récupère uniquement les rdv futurs
                        Rdvs_obscol = new ObservableCollection<Rdv_cl>(from Rdv_cl rdv in _rdvs_obscol where rdv.DateHeure_dt >= DateTime.Now orderby rdv.DateHeure_dt descending select rdv);

                        // Message si aucun rdv récupéré dans la liste
                        if (Rdvs_obscol.Count == 0)
                        {
                            await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.aucunrdvfutur_co, Message_cl.btok_co);
                            await Navigation.PopAsync(false);
                            return;   // Arrêt de la fonction
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the fetch and the filtering reach this point. Mise_a_jour_liste_rdv shows
                // its own alert and returns false, so in that case nothing is filtered and no pop
                // happens.
                Chargementencours_bo = false;  // on signale que le chargement est terminé (pour l'affichage du logo sablier)

                await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurrecuplisterdvpbnet_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }


        // fonction pour mettre la liste des rdv à jour
        // --------------------------------------------------------------------------------
        private async Task<Boolean> Mise_a_jour_liste_rdv(Reponse_rdv_cl reponse_rdv_obj)
        {
            try
            {
                // Effacer les messages du label du footer
                Donnees_cl.Current.Message_obj.Effacer_message();

                // On recrée les rdvs
                foreach (Reponse_rdv_cl.RRdv_cl reponserdv_obj in reponse_rdv_obj.Rdv_li)
                {
                    // Pour oublier les heures, minutes, seconds, on récupère une date sans heures minutes seconds
                    DateTime? datesansheure_dtn = reponserdv_obj.date;
                    // A null date falls back to 1 Jan 1900, so such a rendezvous always counts as
                    // past and never as future.
                    DateTime date_dt = datesansheure_dtn ?? new DateTime(1900, 1, 1);

                    // Ajouter un rdv
                    Rdvs_obscol.Add(new Rdv_cl()
                    {
                        Salonid_i_st = reponserdv_obj.salon,
                        Rdvid_st = Convert.ToString(reponserdv_obj.id),
                        Rdvids_li = reponserdv_obj.ids,
                        Date_dt = reponserdv_obj.date,
                        Heure_st = reponserdv_obj.heure,  // Ex : 14:00
                        DateHeure_dt = new DateTime(date_dt.Year, date_dt.Month, date_dt.Day, Int32.Parse(reponserdv_obj.heure.Substring(0, 2)), Int32.Parse(reponserdv_obj.heure.Substring(3, 2)), 0),  // Utile pour le filtre. Heure obtenue : heures rdv (ex 14), minutes rdv (ex 10) --> 14h10 en datetime
                        Services_li = new System.Collections.Generic.List<Services_cl>()
                    });

                    // Boucle sur les services du rdv
                    foreach (Reponse_rdv_cl.RServices_cl reponseservice_obj in reponserdv_obj.services)
                    {
                        // Services go onto the rendezvous just added, which is always the last
                        // item of the collection at this point.
                        Rdvs_obscol[Rdvs_obscol.Count - 1].Services_li.Add(new Services_cl()
                        {
                            Libelle_st = reponseservice_obj.libelle,
                            Coiffeur_st = reponseservice_obj.coiffeur
                        });
                    }
                }

                // Retour
                return true;

            }
            catch (Exception ex)
            {
                // Rendezvous added before the failure stay in Rdvs_obscol; the caller then skips
                // filtering, so that partial list stays on screen.
                await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurmajlisterdv_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);

                // Retour
                return false;
            }
        }


        // Fonction pour afficher le détail d'un rendez-vous
        // --------------------------------------------------------------------------------
        private async void Select_voir_detail_rdv(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem to null below fires ItemSelected again; this check makes
                // that second call do nothing.
                if (listerdv_lv.SelectedItem != null)
                {
                    // Indexing uses SelectedItemIndex on Rdvs_obscol, so this only picks the
                    // tapped item while the collection is the same list the ListView shows.
                    Rdv_cl rdv_obj = Rdvs_obscol[e.SelectedItemIndex];

                    // typerdv_st is passed on, so the detail page knows whether the rendezvous is
                    // past or future.
                    await Navigation.PushAsync(new PageRdvDetail(rdv_obj, typerdv_st), false);

                    // Désélect de l'item sinon impossible de ressélectionner
                    listerdv_lv.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurrecuprdvdetail_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
            }
        }


        // Evenement lorsque l'on clique sur le button footer : afficher la famillepages
        // --------------------------------------------------------------------------------
        private async void Clic_afficher_MainPage(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }


        // Evenement lorsque l'on clique sur le button footer : appeler le salon
        // --------------------------------------------------------------------------------
        private async void Clic_appeler_salon(object sender, EventArgs e)
        {
            // Si le numéro de téléphone du salon n'est pas chargé, on l'indique à l'utilisateur qu'il doit d'abord choisir un salon
            if (Donnees_cl.Current.Salon_obj.Id_i_st == null)
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co);
                await Navigation.PushAsync(new PageSalonsListe(), false);
            }

            // Si le numéro de téléphone du salon est vierge, on l'indique à l'utilisateur
            else if (Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "")
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co, Message_cl.btok_co);
            }

            else
            {
                try
                {
                    // Tel_st is handed to the platform dialer as stored; PhoneDialer.Open only
                    // opens the dialer and does not place the call.
                    PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
                }
                catch (ArgumentNullException ex)
                {
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                }
                catch (FeatureNotSupportedException ex)
                {
                    // Feature not supported on device
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                }
                catch (Exception ex)
                {
                    // Other error 
                    await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(ex.Message), Message_cl.btok_co);
                }

            }

        }


        // Evenement lorsque l'on clique sur le button footer : afficher PageWeb
        // --------------------------------------------------------------------------------
        private async void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            // Page Prendre RDV
            if (sender as Button == pp_rdv_bt)
            {
                // Booking passes no salon, so it is available even when no salon is selected.
                await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false);
            }

            // Page localisation
            else if (sender as Button == localisation_bt)
            {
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
