// Stand-in : l'écran du téléphone, en texte. Il montre la page courante (titre, textes, boutons,
// saisies, listes...), numérote ce que l'utilisateur peut toucher, et joue ses commandes :
// "N" touche l'élément N, "N texte" tape le texte dans la saisie N ou choisit la valeur N d'une
// liste déroulante, "retour" revient à la page précédente, une ligne vide réaffiche l'écran. Les
// alertes attendent leur réponse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.App
{
    /// <summary>
    /// Renders the current Forms page as console text and turns typed commands into the matching
    /// control events. The constructor queues alert and action-sheet requests received through
    /// MessagingCenter and follows NavigationPage.CurrentPage, so a newly shown page gets
    /// Disappearing sent to the previous one, its web views wired to a history, and then Appearing.
    /// Afficher walks the title view and then the page content, numbering touchable items 1, 2, 3
    /// in display order. Executer looks those numbers up, so a command refers to the latest
    /// Afficher, which clears and rebuilds the table. Queued alerts are shown and answered oldest
    /// first through Afficher_alerte and Repondre_alerte.
    /// </summary>
    public class Ecran_cl
    {
        internal static Ecran_cl Courant;

        readonly Application _application;
        readonly Queue<object> _alertes_q = new Queue<object>();
        readonly Dictionary<int, Action<string>> _actions_dic = new Dictionary<int, Action<string>>();
        readonly ConditionalWeakTable<WebView, Historique_web_cl> _historiques = new ConditionalWeakTable<WebView, Historique_web_cl>();
        Page _page_affichee;

        internal Ecran_cl(Application application)
        {
            _application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alerte) => _alertes_q.Enqueue(alerte));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, choix) => _alertes_q.Enqueue(choix));

            NavigationPage navigation = (NavigationPage)application.MainPage;
            navigation.IsPlatformEnabled = true;
            navigation.PropertyChanged += (sender, e) => { if (e.PropertyName == NavigationPage.CurrentPageProperty.PropertyName) Montrer(navigation.CurrentPage); };
            Montrer(navigation.CurrentPage);
        }

        internal bool Alerte_en_attente => _alertes_q.Count > 0;

        // la page qui passe au premier plan apparaît, celle qu'elle recouvre ou remplace disparaît
        void Montrer(Page page)
        {
            if (page == _page_affichee) return;
            _page_affichee?.SendDisappearing();
            _page_affichee = page;
            page.IsPlatformEnabled = true;
            foreach (WebView web in Descendants(page).OfType<WebView>())
                Raccorder(web);
            page.SendAppearing();
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (Element enfant in ((IElementController)element).LogicalChildren)
            {
                yield return enfant;
                foreach (Element descendant in Descendants(enfant)) yield return descendant;
            }
        }

        //************************************************************************ affichage
        internal void Afficher()
        {
            _actions_dic.Clear();
            StringBuilder ecran_sb = new StringBuilder();
            ecran_sb.AppendLine();
            Parcourir(NavigationPage.GetTitleView(_page_affichee), ecran_sb, true);
            Parcourir(((ContentPage)_page_affichee).Content, ecran_sb, false);
            Console.Write(ecran_sb.ToString());
        }

        int Action(Action<string> action)
        {
            int numero_i = _actions_dic.Count + 1;
            _actions_dic[numero_i] = action;
            return numero_i;
        }

        void Parcourir(Element element, StringBuilder ecran_sb, bool titre_bo, Action avant_action = null)
        {
            // A Button with InputTransparent set is left off the screen here, whereas on Android
            // it stays drawn and just lets touches pass through.
            if (element == null || (element is VisualElement visuel && (!visuel.IsVisible || visuel.InputTransparent && element is Button))) return;

            switch (element)
            {
                case Label label:
                    string texte_st = Texte(label);
                    TapGestureRecognizer tape = label.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (titre_bo) ecran_sb.AppendLine("==== " + texte_st + " ====");
                    else if (tape != null) ecran_sb.AppendLine("[" + Action(_ => tape.SendTapped(label)) + "] " + texte_st);
                    else if (!string.IsNullOrEmpty(texte_st)) ecran_sb.AppendLine(texte_st);
                    return;
                case Button bouton:
                    ecran_sb.AppendLine("[" + Action(_ => { avant_action?.Invoke(); ((IButtonController)bouton).SendClicked(); }) + "] (" + bouton.Text + ")");
                    return;
                case ImageButton image:
                    ecran_sb.AppendLine("[" + Action(_ => ((IButtonController)image).SendClicked()) + "] [image " + (image.Source as FileImageSource)?.File + "]");
                    return;
                case Entry saisie:
                    string valeur_st = saisie.IsPassword && !string.IsNullOrEmpty(saisie.Text) ? new string('*', saisie.Text.Length) : saisie.Text;
                    if (saisie.IsReadOnly) ecran_sb.AppendLine(saisie.Placeholder + " : " + valeur_st);
                    else ecran_sb.AppendLine("[" + Action(texte => saisie.Text = texte ?? "") + "] " + saisie.Placeholder + " : " + valeur_st);
                    return;
                case SearchBar recherche:
                    ecran_sb.AppendLine("[" + Action(texte => recherche.Text = texte ?? "") + "] " + recherche.Placeholder + " : " + recherche.Text);
                    return;
                case CheckBox coche:
                    ecran_sb.AppendLine("[" + Action(_ => coche.IsChecked = !coche.IsChecked) + "] " + (coche.IsChecked ? "[x]" : "[ ]"));
                    return;
                case Picker choix:
                    string valeurs_st = string.Join(", ", choix.Items.Select((item, i) => i + " " + item));
                    ecran_sb.AppendLine("[" + Action(texte => { if (int.TryParse(texte, out int index_i)) choix.SelectedIndex = index_i; }) + "] " + choix.Title + " : " + choix.SelectedItem + " (" + valeurs_st + ")");
                    return;
                case ListView liste:
                    foreach (object item in liste.ItemsSource ?? new object[0])
                    {
                        Cell cellule = (Cell)liste.ItemTemplate.CreateContent();
                        cellule.BindingContext = item;
                        string choisi_st = item == liste.SelectedItem ? " (sélectionné)" : "";
                        ecran_sb.AppendLine("[" + Action(_ => liste.SelectedItem = item) + "] - " + Texte((cellule as ViewCell)?.View) + choisi_st);
                    }
                    return;
                case CarouselView carrousel:
                    List<object> items = (carrousel.ItemsSource ?? new object[0]).Cast<object>().ToList();
                    foreach (object item in items)
                    {
                        ecran_sb.AppendLine("---- " + (items.IndexOf(item) + 1) + "/" + items.Count + " ----");
                        View vue = (View)carrousel.ItemTemplate.CreateContent();
                        vue.BindingContext = item;
                        Parcourir(vue, ecran_sb, false, () => carrousel.CurrentItem = item);
                    }
                    return;
                case WebView web:
                    ecran_sb.AppendLine("page web : " + (web.Source as UrlWebViewSource)?.Url);
                    return;
                case ActivityIndicator sablier:
                    if (sablier.IsRunning) ecran_sb.AppendLine("... chargement en cours ...");
                    return;
            }

            foreach (Element enfant in ((IElementController)element).LogicalChildren)
                Parcourir(enfant, ecran_sb, titre_bo, avant_action);
        }

        // texte d'un label, ou des labels d'une vue, tel qu'il s'affiche
        static string Texte(Element element)
        {
            if (element is Label label)
                return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;
            if (element == null) return "";
            return string.Join(" ", ((IElementController)element).LogicalChildren.Select(Texte).Where(texte => !string.IsNullOrEmpty(texte)));
        }

        //************************************************************************ commandes
        internal void Executer(string commande_st)
        {
            string[] mots_ar = commande_st.Trim().Split(new[] { ' ' }, 2);
            if (mots_ar[0] == "")
                return;
            else if (mots_ar[0] == "retour")
                _application.MainPage.SendBackButtonPressed();
            else if (int.TryParse(mots_ar[0], out int numero_i) && _actions_dic.TryGetValue(numero_i, out Action<string> action))
                action(mots_ar.Length > 1 ? mots_ar[1] : null);
            else
                Console.WriteLine("commande inconnue : " + commande_st);
        }

        //************************************************************************ alertes
        internal void Afficher_alerte()
        {
            StringBuilder alerte_sb = new StringBuilder();
            alerte_sb.AppendLine();
            if (_alertes_q.Peek() is AlertArguments alerte)
            {
                alerte_sb.AppendLine("**** " + alerte.Title + " ****");
                alerte_sb.AppendLine(alerte.Message);
                alerte_sb.AppendLine(alerte.Accept == null ? "[1] " + alerte.Cancel : "[1] " + alerte.Accept + "   [2] " + alerte.Cancel);
            }
            else
            {
                ActionSheetArguments choix = (ActionSheetArguments)_alertes_q.Peek();
                alerte_sb.AppendLine("**** " + choix.Title + " ****");
                string[] boutons_ar = Boutons(choix);
                for (int i = 0; i < boutons_ar.Length; i++)
                    alerte_sb.AppendLine("[" + (i + 1) + "] " + boutons_ar[i]);
            }
            Console.Write(alerte_sb.ToString());
        }

        static string[] Boutons(ActionSheetArguments choix)
        {
            return choix.Buttons.Concat(new[] { choix.Destruction, choix.Cancel }).Where(bouton => bouton != null).ToArray();
        }

        // une réponse qui ne correspond à aucun bouton laisse l'alerte ouverte
        internal void Repondre_alerte(string reponse_st)
        {
            int.TryParse(reponse_st.Trim(), out int numero_i);
            if (_alertes_q.Peek() is AlertArguments alerte)
            {
                if (alerte.Accept == null || numero_i == 2) { _alertes_q.Dequeue(); alerte.SetResult(false); }
                else if (numero_i == 1) { _alertes_q.Dequeue(); alerte.SetResult(true); }
            }
            else
            {
                ActionSheetArguments choix = (ActionSheetArguments)_alertes_q.Peek();
                string[] boutons_ar = Boutons(choix);
                if (numero_i >= 1 && numero_i <= boutons_ar.Length) { _alertes_q.Dequeue(); choix.SetResult(boutons_ar[numero_i - 1]); }
            }
        }

        //************************************************************************ navigateur web
        // l'adresse donnée au navigateur déclenche Navigating puis Navigated ; précédent, suivant
        // et recharger parcourent les adresses déjà visitées
        void Raccorder(WebView web)
        {
            if (_historiques.TryGetValue(web, out _)) return;
            Historique_web_cl historique = new Historique_web_cl();
            _historiques.Add(web, historique);
            web.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != WebView.SourceProperty.PropertyName || historique.Interne_bo) return;
                historique.Adresses_li.RemoveRange(historique.Position_i + 1, historique.Adresses_li.Count - historique.Position_i - 1);
                historique.Adresses_li.Add((web.Source as UrlWebViewSource)?.Url);
                Naviguer(web, historique, historique.Adresses_li.Count - 1, WebNavigationEvent.NewPage);
            };
            web.GoBackRequested += (sender, e) => { if (historique.Position_i > 0) Naviguer(web, historique, historique.Position_i - 1, WebNavigationEvent.Back); };
            web.GoForwardRequested += (sender, e) => { if (historique.Position_i < historique.Adresses_li.Count - 1) Naviguer(web, historique, historique.Position_i + 1, WebNavigationEvent.Forward); };
            web.ReloadRequested += (sender, e) => { if (historique.Position_i >= 0) Naviguer(web, historique, historique.Position_i, WebNavigationEvent.Refresh); };
            string adresse_st = (web.Source as UrlWebViewSource)?.Url;
            if (!string.IsNullOrEmpty(adresse_st))
            {
                historique.Adresses_li.Add(adresse_st);
                Naviguer(web, historique, 0, WebNavigationEvent.NewPage);
            }
        }

        void Naviguer(WebView web, Historique_web_cl historique, int position_i, WebNavigationEvent evenement)
        {
            string adresse_st = historique.Adresses_li[position_i];
            if (evenement == WebNavigationEvent.Back || evenement == WebNavigationEvent.Forward)
            {
                historique.Interne_bo = true;
                web.Source = adresse_st;
                historique.Interne_bo = false;
            }
            historique.Position_i = position_i;
            IWebViewController controleur = web;
            controleur.CanGoBack = position_i > 0;
            controleur.CanGoForward = position_i < historique.Adresses_li.Count - 1;
            // Navigating and Navigated are raised back to back with Success and no page is loaded,
            // so setting Cancel in a Navigating handler changes nothing here, whereas an Android
            // WebView raises them around a real load that the handler can cancel or that can fail.
            controleur.SendNavigating(new WebNavigatingEventArgs(evenement, web.Source, adresse_st));
            controleur.SendNavigated(new WebNavigatedEventArgs(evenement, web.Source, adresse_st, WebNavigationResult.Success));
        }

        class Historique_web_cl
        {
            public List<string> Adresses_li = new List<string>();
            public int Position_i = -1;
            public bool Interne_bo;
        }
    }
}
