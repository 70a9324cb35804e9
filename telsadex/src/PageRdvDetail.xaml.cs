using telsadex.modele;
using telsadex.outils;
using telsadex.configuration;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace telsadex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageRdvDetail : ContentPage
    {        
        /// <summary>
        /// Kept from the constructor argument; "rdv_passe" marks a past appointment.
        /// </summary>
        public string typerdv_st;        
        private bool _chargementencours_bo = false;
        /// <summary>
        /// Bound to the overlay grid's visibility and the indicator, so setting it to true covers
        /// the page while work is running.
        /// </summary>
        public bool Chargementencours_bo { set { this._chargementencours_bo = value; OnPropertyChanged(); } get => this._chargementencours_bo; } // si true, affiche le sablier de traitement en cours de tâche par-dessus les infos de la page

        private Rdv_cl _rdvselect_obj = new Rdv_cl();
        public Rdv_cl Rdvselect_obj { set { this._rdvselect_obj = value; OnPropertyChanged(); } get => this._rdvselect_obj; }

        private Salon_cl _salonrdvselect_obj = new Salon_cl();
        public Salon_cl Salonrdvselect_obj { set { this._salonrdvselect_obj = value; OnPropertyChanged(); } get => this._salonrdvselect_obj; }

        /// <summary>
        /// The caller's appointment is duplicated below, so edits on this page never reach the
        /// already loaded list.
        /// </summary>
        public PageRdvDetail(Rdv_cl rdvselect_obj, string rdvpassefutur_st) // si rdvpassefutur_st = rdv_passe, masque le bouton d'annulation, sinon l'affiche
        {
            InitializeComponent();

            typerdv_st = rdvpassefutur_st;
            
            // Any value other than "rdv_passe", including null, is treated as a future appointment
            // and shows the cancel button.
            if (typerdv_st == Message_cl.accesrdvpasse_co)
            {
                this.labelnavigationpage_lb.Text = Message_cl.titrepagerdvdetailpasse_co;

                annulerrdv_bt.IsVisible = false;
            }                
            else
            {
                this.labelnavigationpage_lb.Text = Message_cl.titrepagerdvdetailfutur_co; 
                
                annulerrdv_bt.IsVisible = true;
            }                

            // charge le rdv dans l'objet bindé, en le recopiant pour pouvoir modifier l'heure du rdv sans la modifier dans la liste déjà chargée, ce qui ferait une confusion de type modif perso NON enregistrée serveur et l'heure réelle inchangée.
            Rdvselect_obj = (Rdv_cl)rdvselect_obj.Dupliquer();            

            // retrouve le nom du salon séléctionné
            Rdvselect_obj.NomSalon_st = Donnees_cl.Current.Recuperer_infos_salon(Rdvselect_obj.Salonid_i_st).Nom_st;

            // Set after the properties are filled so the first binding pass reads the copied
            // appointment and salon name.
            BindingContext = this;
        }
        
        private async void Clic_annuler_rdv(object sender, EventArgs e)
        {
            // efface un rdv déjà pris
            try
            {
                if (await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.annulerrdv_co, "Oui", "Non") == true)
                {
                    // The hourglass is raised only around the network call; the catch block lowers
                    // it too, because an exception here skips the reset on this line.
                    Chargementencours_bo = true; bool resultat_bo = await Rdvselect_obj.Annuler_rdv(); Chargementencours_bo = false;

                    // Annuler_rdv leaves its result text in the shared
                    // Donnees_cl.Current.Message_obj; an empty or null title means there is
                    // nothing to show, and the message appears whether or not the cancellation
                    // succeeded.
                    if (Donnees_cl.Current.Message_obj.Titre_st != null && Donnees_cl.Current.Message_obj.Titre_st != "") { await DisplayAlert(Donnees_cl.Current.Message_obj.Titre_st, Donnees_cl.Current.Message_obj.Message_st, Donnees_cl.Current.Message_obj.Validation_st); }

                    if (resultat_bo == true)
                    {
                        // On success the page below this one (index Count - 2) is removed first,
                        // then this page is popped, so the user lands on whatever preceded it
                        // rather than returning to a page that still lists the cancelled
                        // appointment. This needs at least two pages on the stack.
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]); await Navigation.PopAsync(false); // efface la page précédente (n-2) puis revient en arrière si annulation réussie ; IMPORTANT : le paramètre false est nécessaire, sinon erreur bizarre de main thread
                    }
                }
            }
            catch (Exception cp)
            {
                // Reset the hourglass before the alert so the overlay does not stay over the page
                // after a failure.
                Chargementencours_bo = false;

                await DisplayAlert(Message_cl.titrehistorique_co, Message_cl.erreurannulationrdv_co + Outils_cl.Afficher_exceptionmsg_si_debug(cp.Message), Message_cl.btok_co);                
            }            
        }

        /// <summary>
        /// Ignores the intermediate pages and returns to the root page.
        /// </summary>
        private async void Clic_afficher_MainPage(object sender, EventArgs e) // revient tout en haut de la pile des pages : la mainpage
        {            
            await Navigation.PopToRootAsync();
        }

        private async void Clic_appeler_salon(object sender, EventArgs e) // pop-up appelle salon, basé sur : https://learn.microsoft.com/en-us/xamarin/essentials/phone-dialer?tabs=android
        {            
            // The phone number comes from the globally selected salon in Donnees_cl, not from the
            // salon of this appointment.
            if (Donnees_cl.Current.Salon_obj.Id_i_st == null) { await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.telaucunsalonselect_co, Message_cl.btok_co); await Navigation.PushAsync(new PageSalonsListe(), false); return; }            // attention le false : sur pushasync est très important l'avoir ici, car l'animation double empêche l'affichage sur ios            
            else if (Donnees_cl.Current.Salon_obj.Tel_st == null || Donnees_cl.Current.Salon_obj.Tel_st == "") { await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co, Message_cl.btok_co); return; }
            
            try
            {
                PhoneDialer.Open(Donnees_cl.Current.Salon_obj.Tel_st);
            }
            catch (ArgumentNullException cp)
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.aucuntelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(cp.Message), Message_cl.btok_co);                               
            }
            catch (FeatureNotSupportedException cp)
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.fcttelnonsupporte_co + Outils_cl.Afficher_exceptionmsg_si_debug(cp.Message), Message_cl.btok_co);                
            }
            catch (Exception cp)
            {
                await DisplayAlert(Message_cl.titreappelsalon_co, Message_cl.erreurtelsalon_co + Outils_cl.Afficher_exceptionmsg_si_debug(cp.Message), Message_cl.btok_co);                
            }
        }

        private async void Clic_afficher_PageWeb(object sender, EventArgs e)
        {
            // Both footer web buttons share this handler and are told apart by the sender
            // reference; any other sender does nothing.
            if (sender as Button == pp_rdv_bt) { await Navigation.PushAsync(new PageWeb(Message_cl.titrewebrdv_co, null), false); return; }
            else if (sender as Button == localisation_bt){ if (Donnees_cl.Current.Salon_obj == null || Donnees_cl.Current.Salon_obj.Id_i_st == null) { await DisplayAlert(Message_cl.titrepageweb_co, Message_cl.localisationaucunsalonselect_co, Message_cl.btok_co); await Navigation.PushAsync(new PageSalonsListe(), false); return; } await Navigation.PushAsync(new PageWeb(Message_cl.titreweblocalisation_co, Donnees_cl.Current.Salon_obj), false); } // on utilise donc les coordonnées gps du salon choisi par l'utilisateur
        }
    }
}
