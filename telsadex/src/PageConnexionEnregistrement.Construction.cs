/*
 * Builds the login and registration page in code: two tab buttons, two forms stacked in one grid
 * cell, a footer bar and a loading overlay. Styles and colors come from application resources, and
 * theme colors switch with light or dark mode.
 */
using System;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;
using telsadex.modele;

namespace telsadex
{
public partial class PageConnexionEnregistrement : ContentPage
{
	/// <summary>
	/// Shared instance, also used as the page's binding context.
	/// </summary>
	Donnees_cl _donnees = Donnees_cl.Current;

	// éléments de la page
	private Label labelnavigationpage_lb;
	private Button connexion_bt;
	private BoxView connexion_bord;
	private Button enregistrement_bt;
	private BoxView enregistrement_bord;
	/// <summary>
	/// Both forms sit in the same grid cell, so visibility decides which one shows; registration
	/// starts hidden.
	/// </summary>
	private StackLayout connexion_ong;
	private Entry identifiant_en;
	private Entry motpasse_en;
	private CheckBox sesouvenirdemoiconnexion_ch;
	private StackLayout enregistrement_ong;
	private Entry codesalon_en;
	private Entry nom_en;
	private Entry prenom_en;
	private Entry mobile_en;
	private Picker genre_pk;
	private Entry email_en;
	private Entry nvmotpasse_en;
	private CheckBox sesouvenirdemoienregistrement_ch;
	private Button pp_rdv_bt;
	private Button localisation_bt;
	/// <summary>
	/// Added last to the page grid, so it covers the page while Chargementencours_bo is true.
	/// </summary>
	private Grid sablier_ai;

	// Constructeur : chargé automatiquement à la création de la page 
	public PageConnexionEnregistrement()
	{
		InitializeComponent();
		this.BindingContext = _donnees;
	}

	//CONSTRUCTION DE LA PAGE ----------------------------------------------------------------
	private void InitializeComponent()
	{
		// page
		this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
		CouleurTheme(this, VisualElement.BackgroundColorProperty, "CCouleurContentPageFond", "SCouleurContentPageFond");

		// titre de la barre de navigation
		this.labelnavigationpage_lb = new Label
		{
			Text = "J'ai déjà un compte",
			Style = (Style)Ressource("LabelNavigationPage")
		};
		NavigationPage.SetTitleView(this, this.labelnavigationpage_lb);

		// onglets connexion / enregistrement
		this.connexion_bt = new Button { Text = "JE ME CONNECTE", Style = (Style)Ressource("ButtonTabControlSelection") };
		this.connexion_bt.Clicked += Clic_afficher_onglet_connexion_enregistrement;
		this.connexion_bord = new BoxView { Style = (Style)Ressource("BoxViewTabControlSelection") };
		this.enregistrement_bt = new Button { Text = "JE M'ENREGISTRE", Style = (Style)Ressource("ButtonTabControlGrise") };
		this.enregistrement_bt.Clicked += Clic_afficher_onglet_connexion_enregistrement;
		this.enregistrement_bord = new BoxView { Style = (Style)Ressource("BoxViewTabControlGrise") };

		Grid oGrilleOnglets = new Grid { Style = (Style)Ressource("GridTabControl"), ColumnSpacing = 0 };
		oGrilleOnglets.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
		oGrilleOnglets.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
		oGrilleOnglets.Children.Add(this.connexion_bt, 0, 0);
		oGrilleOnglets.Children.Add(this.connexion_bord, 0, 0);
		oGrilleOnglets.Children.Add(this.enregistrement_bt, 1, 0);
		oGrilleOnglets.Children.Add(this.enregistrement_bord, 1, 0);

		// onglet connexion
		Label oConnexionTexte = new Label
		{
			Text = "Entrez votre identifiant et votre mot de passe pour vous connecter",
			HorizontalTextAlignment = TextAlignment.Center
		};
		this.identifiant_en = new Entry { Keyboard = Keyboard.Email, Text = "", Placeholder = "Votre téléphone mobile ou email" };

		this.motpasse_en = new Entry
		{
			Text = "",
			Placeholder = "Votre mot de passe",
			HorizontalOptions = LayoutOptions.FillAndExpand,
			IsPassword = true
		};
		Button oMotPasseBouton = new Button
		{
			Text = "l ",
			BackgroundColor = Color.Transparent,
			FontFamily = "icone_del",
			FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)),
			HorizontalOptions = LayoutOptions.End,
			Padding = new Thickness(10, 0)
		};
		CouleurTheme(oMotPasseBouton, Button.TextColorProperty, "CCouleurTouche1", "SCouleurTouche1");
		oMotPasseBouton.Clicked += Clic_afficher_mot_passe;
		StackLayout oPileMotPasse = new StackLayout { Orientation = StackOrientation.Horizontal };
		oPileMotPasse.Children.Add(this.motpasse_en);
		oPileMotPasse.Children.Add(oMotPasseBouton);

		TapGestureRecognizer oMotPasseOublieTap = new TapGestureRecognizer();
		oMotPasseOublieTap.SetBinding(TapGestureRecognizer.CommandProperty, "Cmd_MotPasseOublie");
		Label oMotPasseOublie = new Label { Text = "Mot de passe oublié ?", TextDecorations = TextDecorations.Underline };
		oMotPasseOublie.GestureRecognizers.Add(oMotPasseOublieTap);

		this.sesouvenirdemoiconnexion_ch = new CheckBox { IsChecked = true };
		StackLayout oPileSouvenirConnexion = new StackLayout { Orientation = StackOrientation.Horizontal };
		oPileSouvenirConnexion.Children.Add(this.sesouvenirdemoiconnexion_ch);
		oPileSouvenirConnexion.Children.Add(new Label { Text = "Se souvenir de moi", VerticalTextAlignment = TextAlignment.Center });

		Button oConnexionBouton = new Button { Text = "Me connecter", VerticalOptions = LayoutOptions.EndAndExpand };
		oConnexionBouton.Clicked += Clic_connexion_utilisateur;

		StackLayout oPileConnexion = new StackLayout();
		oPileConnexion.Children.Add(oConnexionTexte);
		oPileConnexion.Children.Add(this.identifiant_en);
		oPileConnexion.Children.Add(oPileMotPasse);
		oPileConnexion.Children.Add(oMotPasseOublie);
		oPileConnexion.Children.Add(oPileSouvenirConnexion);
		oPileConnexion.Children.Add(oConnexionBouton);

		this.connexion_ong = new StackLayout { VerticalOptions = LayoutOptions.Fill, Margin = new Thickness(20, 15, 20, 0) };
		this.connexion_ong.Children.Add(new ScrollView { Content = oPileConnexion });

		// onglet enregistrement
		Label oEnregistrementTexte = new Label
		{
			Text = "Entrez vos informations personnelles pour la création du compte",
			HorizontalTextAlignment = TextAlignment.Center
		};

		this.codesalon_en = new Entry
		{
			Placeholder = "Veuillez choisir votre salon",
			IsReadOnly = true,
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Entry)),
			HorizontalOptions = LayoutOptions.FillAndExpand
		};
		this.codesalon_en.SetBinding(Entry.TextProperty, new Binding("Salon_obj.Nom_st", source: Donnees_cl.Current));
		CouleurTheme(this.codesalon_en, Entry.PlaceholderColorProperty, "CCouleurTouche1", "SCouleurTouche1");
		Button oSalonBouton = new Button
		{
			Text = "...",
			FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)),
			Padding = new Thickness(0),
			HeightRequest = 30,
			WidthRequest = 30,
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.Center
		};
		CouleurTheme(oSalonBouton, VisualElement.BackgroundColorProperty, "CCouleurTouche1", "SCouleurTouche1");
		CouleurTheme(oSalonBouton, Button.TextColorProperty, "CCouleurBoutonTexte", "SCouleurBoutonTexte");
		oSalonBouton.Clicked += Clic_afficher_PageSalonsListe;
		Grid oGrilleSalon = new Grid();
		oGrilleSalon.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
		oGrilleSalon.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		oGrilleSalon.Children.Add(this.codesalon_en, 0, 0);
		oGrilleSalon.Children.Add(oSalonBouton, 1, 0);

		this.nom_en = new Entry
		{
			Keyboard = Keyboard.Text,
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Entry)),
			Placeholder = "Votre nom",
			ReturnType = ReturnType.Next
		};
		this.nom_en.TextChanged += TextChanged_verif_saisie_nom_prenom;

		this.prenom_en = new Entry
		{
			Keyboard = Keyboard.Text,
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Entry)),
			Placeholder = "Votre prénom",
			ReturnType = ReturnType.Next
		};
		this.prenom_en.TextChanged += TextChanged_verif_saisie_nom_prenom;

		this.mobile_en = new Entry
		{
			Keyboard = Keyboard.Telephone,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Entry)),
			Placeholder = "Votre téléphone mobile",
			ReturnType = ReturnType.Next
		};
		this.mobile_en.TextChanged += TextChanged_verif_saisie_telephone;

		this.genre_pk = new Picker
		{
			BackgroundColor = Color.Transparent,
			Title = "Genre",
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Picker)),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			ItemsSource = new string[] { "Féminin", "Masculin" },
			SelectedIndex = 0
		};

		Grid oGrilleMobileGenre = new Grid();
		oGrilleMobileGenre.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) });
		oGrilleMobileGenre.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) });
		oGrilleMobileGenre.Children.Add(this.mobile_en, 0, 0);
		oGrilleMobileGenre.Children.Add(this.genre_pk, 1, 0);

		this.email_en = new Entry
		{
			Keyboard = Keyboard.Email,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Entry)),
			Placeholder = "Votre email",
			ReturnType = ReturnType.Next
		};
		this.email_en.TextChanged += TextChanged_verif_saisie_email;

		this.nvmotpasse_en = new Entry
		{
			Placeholder = "Votre mot de passe",
			HorizontalOptions = LayoutOptions.FillAndExpand,
			IsPassword = true,
			FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Entry)),
			ReturnType = ReturnType.Next
		};
		this.nvmotpasse_en.TextChanged += TextChanged_verif_saisie_motpasse;
		Button oNvMotPasseBouton = new Button
		{
			Text = "l ",
			BackgroundColor = Color.Transparent,
			FontFamily = "icone_del",
			FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)),
			HorizontalOptions = LayoutOptions.Center
		};
		CouleurTheme(oNvMotPasseBouton, Button.TextColorProperty, "CCouleurTouche1", "SCouleurTouche1");
		oNvMotPasseBouton.Clicked += Clic_afficher_nv_mot_passe;
		StackLayout oPileNvMotPasse = new StackLayout { Orientation = StackOrientation.Horizontal };
		oPileNvMotPasse.Children.Add(this.nvmotpasse_en);
		oPileNvMotPasse.Children.Add(oNvMotPasseBouton);

		Label oRegleMotPasse = new Label
		{
			Text = "(votre mot de passe doit contenir au moins 8 caractères dont 2 chiffres)",
			VerticalTextAlignment = TextAlignment.Center
		};

		this.sesouvenirdemoienregistrement_ch = new CheckBox { IsChecked = true };
		StackLayout oPileSouvenirEnregistrement = new StackLayout { Orientation = StackOrientation.Horizontal };
		oPileSouvenirEnregistrement.Children.Add(this.sesouvenirdemoienregistrement_ch);
		oPileSouvenirEnregistrement.Children.Add(new Label { Text = "Se souvenir de moi", VerticalTextAlignment = TextAlignment.Center });

		Button oCreerCompteBouton = new Button { Text = "Créer mon compte", VerticalOptions = LayoutOptions.EndAndExpand };
		oCreerCompteBouton.Clicked += Clic_appeler_route_enregistrement;

		StackLayout oPileEnregistrement = new StackLayout();
		oPileEnregistrement.Children.Add(oEnregistrementTexte);
		oPileEnregistrement.Children.Add(oGrilleSalon);
		oPileEnregistrement.Children.Add(this.nom_en);
		oPileEnregistrement.Children.Add(this.prenom_en);
		oPileEnregistrement.Children.Add(oGrilleMobileGenre);
		oPileEnregistrement.Children.Add(this.email_en);
		oPileEnregistrement.Children.Add(oPileNvMotPasse);
		oPileEnregistrement.Children.Add(oRegleMotPasse);
		oPileEnregistrement.Children.Add(oPileSouvenirEnregistrement);
		oPileEnregistrement.Children.Add(oCreerCompteBouton);

		this.enregistrement_ong = new StackLayout
		{
			IsVisible = false,
			VerticalOptions = LayoutOptions.Fill,
			Margin = new Thickness(20, 15, 20, 0)
		};
		this.enregistrement_ong.Children.Add(new ScrollView { Content = oPileEnregistrement });

		// contenu : onglets + formulaires
		Grid oGrilleContenu = new Grid();
		oGrilleContenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		oGrilleContenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
		oGrilleContenu.Children.Add(oGrilleOnglets, 0, 0);
		oGrilleContenu.Children.Add(this.connexion_ong, 0, 1);
		oGrilleContenu.Children.Add(this.enregistrement_ong, 0, 1);

		// pied de page
		Button oAccueilBouton = new Button { Text = "d", Style = (Style)Ressource("ButtonPiedPage") };
		oAccueilBouton.Clicked += Clic_afficher_MainPage;
		Button oAppelBouton = new Button { Text = "e", Style = (Style)Ressource("ButtonPiedPage") };
		oAppelBouton.Clicked += Clic_appeler_salon;
		this.pp_rdv_bt = new Button { Text = "f", Style = (Style)Ressource("ButtonPiedPage") };
		this.pp_rdv_bt.Clicked += Clic_afficher_PageWeb;
		this.localisation_bt = new Button { Text = "h", Style = (Style)Ressource("ButtonPiedPage") };
		this.localisation_bt.Clicked += Clic_afficher_PageWeb;

		Grid oGrillePiedPage = new Grid { Style = (Style)Ressource("GridPiedPage") };
		for (int i = 0; i < 4; i++)
			oGrillePiedPage.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
		oGrillePiedPage.Children.Add(oAccueilBouton, 0, 0);
		oGrillePiedPage.Children.Add(oAppelBouton, 1, 0);
		oGrillePiedPage.Children.Add(this.pp_rdv_bt, 2, 0);
		oGrillePiedPage.Children.Add(this.localisation_bt, 3, 0);

		// grille principale
		Grid oGrillePrincipale = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
		oGrillePrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
		oGrillePrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		oGrillePrincipale.Children.Add(oGrilleContenu, 0, 0);
		oGrillePrincipale.Children.Add(oGrillePiedPage, 0, 1);

		StackLayout oPilePage = new StackLayout();
		oPilePage.Children.Add(oGrillePrincipale);

		// sablier de chargement
		ActivityIndicator oSablier = new ActivityIndicator
		{
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			VerticalOptions = LayoutOptions.CenterAndExpand
		};
		oSablier.SetBinding(ActivityIndicator.IsRunningProperty, "Chargementencours_bo");
		CouleurTheme(oSablier, ActivityIndicator.ColorProperty, "CCouleurTouche1", "SCouleurTouche1");
		this.sablier_ai = new Grid();
		this.sablier_ai.SetBinding(VisualElement.IsVisibleProperty, "Chargementencours_bo");
		this.sablier_ai.Children.Add(oSablier);

		Grid oGrillePage = new Grid();
		oGrillePage.Children.Add(oPilePage);
		oGrillePage.Children.Add(this.sablier_ai);
		this.Content = oGrillePage;
	}

	// lecture d'une ressource de l'application
	private static object Ressource(string sCle)
	{
		// Stays null when there is no running application or the key is absent.
		object oValeur = null;
		if (Application.Current != null)
			Application.Current.Resources.TryGetValue(sCle, out oValeur);
		return oValeur;
	}

	// couleur selon le thème clair ou sombre
	private static void CouleurTheme(BindableObject oElement, BindableProperty oPropriete, string sCleClair, string sCleSombre)
	{
		// A missing key makes Ressource return null, and unboxing null to Color throws.
		oElement.SetAppThemeColor(oPropriete, (Color)Ressource(sCleClair), (Color)Ressource(sCleSombre));
	}
}
}
