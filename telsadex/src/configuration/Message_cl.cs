/*
 * Supplies the app's French user-facing texts as compile-time constants, and each instance carries
 * one pending message for display. Callers choose a title, a body and a button label from the
 * constants and store the three together with Enregistrer_message. Effacer_message resets all
 * three to empty strings. Version_appli_cl clears the shared instance before its update check and
 * records one message per outcome, so whatever is stored afterwards describes the latest check.
 * Several texts are composite-format templates whose numbered placeholders must be filled before
 * display.
 */
namespace telsadex.configuration
{
    /// <summary>
    /// Because these texts are const, each one is copied into any assembly that references it at
    /// compile time. An edited wording therefore reaches other assemblies only after they are
    /// rebuilt.
    /// </summary>
    public class Message_cl
    {
        /// <summary>
        /// Titles such as this one go into the first argument of Enregistrer_message, as
        /// titreversion_co does in the update check. Button labels go into the third argument and
        /// end up in Validation_st.
        /// </summary>
        public const string titreattention_co = "Attention";
        public const string titrevalidation_co = "Validation";
        /// <summary>
        /// This is the only button label used by every message Version_appli_cl records, including
        /// failures.
        /// </summary>
        public const string btok_co = "OK";
        public const string btannuler_co = "Annuler";
        public const string btcontinuer_co = "Continuer";
        public const string btensavoirplus_co = "En savoir plus...";

        /// <summary>
        /// Every outcome of the update check is recorded under this one title, whether it reports
        /// an update or a failure.
        /// </summary>
        public const string titreversion_co = "Mise à jour";
        /// <summary>
        /// This text goes into the shared message when the server's Android major number is higher
        /// than the local one. For the same case, the reboot variant on the next line goes into
        /// Version_appli_cl.Message_st instead, so the two stores hold different texts.
        /// </summary>
        public const string version_and_maj_majeure_co = "Une nouvelle mise à jour est disponible sur le Play Store. Cette mise à jour est nécessaire pour profiter de l'évolution de l'application.";
        public const string version_and_maj_majeure_reboot_co = "Une nouvelle mise à jour est disponible sur le Play Store. Elle est nécessaire pour profiter de l'évolution de l'application. Veuillez relancer l'application si ce message persiste une fois la mise à jour effectuée.";
        /// <summary>
        /// Recorded only when the major numbers are equal and the server's minor number is higher,
        /// for example server 3.1 against local 3.0. Unlike the major case,
        /// Version_appli_cl.Message_st is not changed for this case.
        /// </summary>
        public const string version_and_maj_mineure_co = "Une nouvelle mise à jour est disponible sur le Play Store.";
        /// <summary>
        /// These three texts are the iOS counterparts of the Android texts above. They are chosen
        /// by the same major and minor comparison, this time against version_ios_technique_co.
        /// </summary>
        public const string version_ios_maj_majeure_co = "Une nouvelle mise à jour est disponible sur l'App Store. Cette mise à jour est nécessaire pour profiter de l'évolution de l'application.";
        public const string version_ios_maj_majeure_reboot_co = "Une nouvelle mise à jour est disponible sur l'App Store. Elle est nécessaire pour profiter de l'évolution de l'application. Veuillez relancer l'application si ce message persiste une fois la mise à jour effectuée.";
        public const string version_ios_maj_mineure_co = "Une nouvelle mise à jour est disponible sur l'App Store.";
        /// <summary>
        /// Generic failure text for the update check. It is used for a null response, for a failed
        /// response without Error_st, and in the catch blocks. In two of the failure branches,
        /// extra status text is appended to it in the shared message only.
        /// </summary>
        public const string erreurverifversionappli_co = "La vérification de la mise à jour de l'application semble ne pas avoir fonctionné correctement. Veuillez relancer l'application en vérifiant votre connexion internet, sinon merci de contacter le salon concerné.";
        public const string absence_reponse_serveur_co = "Absence réponse serveur.";
        /// <summary>
        /// Recorded when Device.RuntimePlatform is neither Android nor iOS, which leaves
        /// Plateforme_st empty.
        /// </summary>
        public const string erreurverifplateforme_co = "La plateforme sur laquelle fonctionne l'application n'a pas pu être determinée. Veuillez relancer l'application en vérifiant votre connexion internet, sinon merci de contacter le salon concerné.";

        public const string renseignerlogin_co = "Veuillez renseigner votre identifiant (email ou mobile).";
        public const string renseignermdp_co = "Veuillez renseigner votre mot de passe.";
        public const string renseigneridentifiantprmdp_co = "Veuillez renseigner votre identifiant afin de réinitialiser votre mot de passe.";
        public const string selectionnersalon_co = "Veuillez sélectionner votre salon de coiffure.";
        public const string renseignernom_co = "Veuillez renseigner votre nom.";
        /// <summary>
        /// The allowed characters listed here (letters, apostrophe, period, hyphen) are only text.
        /// If the accepted characters ever change, this wording and the first-name text two lines
        /// below must change with them.
        /// </summary>
        public const string renseignernomvalide_co = "Veuillez renseigner un nom valide (seuls les caractères alphabétiques, l'apostrophe, le point et le tiret sont acceptés).";
        public const string renseignerprenom_co = "Veuillez renseigner votre prénom.";
        public const string renseignerprenomvalide_co = "Veuillez renseigner un prénom valide (seuls les caractères alphabétiques, l'apostrophe, le point et le tiret sont acceptés).";
        public const string renseignermobile_co = "Veuillez renseigner votre numéro de téléphone mobile.";
        /// <summary>
        /// The two sample numbers show the accepted shapes. One is a +33 prefix followed by nine
        /// digits. The other is a leading 0 followed by nine digits, ten digits in all.
        /// </summary>
        public const string renseignermobilevalide_co = "Veuillez renseigner un numéro de téléphone mobile valide (2 formats autorisés : +33600000000 ou 0600000000).";
        public const string renseigneremail_co = "Veuillez renseigner votre adresse mail.";
        public const string renseigneremailvalide_co = "Veuillez renseigner un email valide.";
        /// <summary>
        /// States a minimum of 8 characters, including 2 digits. Keep this text in step with any
        /// rule that enforces it.
        /// </summary>
        public const string renseignermdpvalide_co = "Veuillez renseigner un mot de passe contenant minimum 8 caractères dont 2 chiffres.";
        public const string renseignertouschamps_co = "Veuillez renseigner l'ensemble des champs sous un format valide.";
        public const string verificationechec_co = "La vérification de saisie des champs ne semble ne pas avoir fonctionné correctement.";
        public const string titredeconnexion_co = "Déconnexion";
        public const string deconnexion_co = "Souhaitez-vous vous déconnecter ?";
        public const string titredeconnexionauto_co = "Connexion automatique";
        public const string deconnexionauto_co = "Souhaitez-vous conserver la connexion automatique au prochain lancement de l'application ?";
        public const string titreconnexion_co = "Connexion";
        public const string saloninconnu_co = "salon inconnu";
        public const string usersvide_co = "Impossible d'identifier le salon à rattacher à votre compte. Si cela persiste, merci de prévenir le salon.";
        public const string salonuserinconnu_co = "Le salon ne semble plus proposer l'application mobile : veuillez le contacter pour plus d'informations.";
        public const string doublonssalon_co = "Pour information, vous avez créé plusieurs comptes dans un même salon.";
        public const string choixsalon_co = "Me connecter sur le salon :";
        public const string connexionauto_co = "La connexion automatique semble ne pas avoir fonctionné correctement. Si cela persiste, merci de prévenir le salon.";
        public const string connexionechec_co = "La connexion semble ne pas avoir fonctionné correctement.";
        public const string sesouvenirdemoi_co = "L'option \"se souvenir de moi\" n'a pas fonctionné. Si cela persiste, merci de prévenir le salon.";
        public const string connexionrdvsalon_co = "Veuillez vous connecter ou vous enregistrer afin d'identifier votre salon pour la prise de rendez-vous.";
        public const string connexionlisterdv_co = "Veuillez vous connecter ou vous enregistrer afin de visualiser la liste de vos rendez-vous.";
        public const string connexionlisteremises_co = "Veuillez vous connecter ou vous enregistrer afin de visualiser la liste de vos remises.";
        public const string titremdp_co = "Réinitialisation du mot de passe";
        public const string reinitialisermdp_co = "Souhaitez-vous réinitialiser votre mot de passe ?";
        public const string reinitialisationmdpsucces_co = "Votre mot de passe va être réinitialisé. Vous allez recevoir un email pour créer votre nouveau mot de passe.";
        public const string titreenregistrement_co = "Enregistrement";
        public const string enregistrementechec_co = "L'enregistrement de votre compte semble ne pas avoir fonctionné correctement.";
        public const string enregistrementsucces_co = "Compte créé avec succès. L'historique de vos rendez-vous et remises sera accessible dès que vous aurez pris votre 1er rdv en ligne et que le salon aura finalisé votre enregistrement.";
        /// <summary>
        /// Unlike most error texts here, this one asks the user to log in again rather than to
        /// check the internet connection.
        /// </summary>
        public const string erreurtokenexpire_co = "Votre session a expiré. Veuillez vous reconnecter.";
        public const string erreurrecupuserid_co = "Impossible de récupérer les informations de l'utilisateur (identifiant user non renseigné). Veuillez vérifier votre connexion internet, sinon merci de contacter le salon.";
        public const string erreurconnexioninternet_co = "Connexion impossible. Veuillez vérifier votre connexion internet.";
        public const string erreurrecupinfouserpbnet_co = "Impossible de récupérer les informations de l'utilisateur. Veuillez vérifier votre connexion internet.";
        public const string erreurrecupinfouser_co = "Impossible de récupérer les informations de l'utilisateur.";
        public const string erreurrecupinfosalonpbnet_co = "Impossible de récupérer les informations du salon. Veuillez vérifier votre connexion internet.";
        public const string erreurrecupinfosalon_co = "Impossible de récupérer les informations du salon.";
        public const string erreurreinitialisationmdp_co = "Impossible de réinitialiser le mot de passe. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon.";
        public const string erreurenregistrementinternet_co = "Enregistrement impossible. Veuillez vérifier votre connexion internet.";
        public const string erreurenregistrement_co = "Impossible d'enregistrer votre nouveau compte. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon.";
        public const string titresalons_co = "Liste des salons de coiffure";
        public const string erreurrecuplistesalonspbnet_co = "Impossible de récupérer la liste des salons. Veuillez vérifier votre connexion internet.";
        public const string erreurrecuplistesalons_co = "Impossible de récupérer la liste des salons.";
        public const string erreurrecherchesalonpbnet_co = "Recherche impossible. Veuillez vérifier votre connexion internet.";
        /// <summary>
        /// These two texts are nearly identical. The first refers to the user's own salons, the
        /// second to the full salon list.
        /// </summary>
        public const string erreurmajlistemessalons_co = "Impossible de mettre à jour la liste de vos salons.";
        public const string erreurmajlistesalons_co = "Impossible de mettre à jour la liste des salons.";
        public const string aucunsalon_co = "Aucun salon enregistré. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon.";
        public const string selectsalon_co = "Veuillez au préalable sélectionner dans la liste un salon de coiffure.";
        /// <summary>
        /// Composite-format template. {0} is the salon already attached to the account and {1} is
        /// the salon being chosen, so it needs two arguments before display; left unformatted, the
        /// braces would appear literally.
        /// </summary>
        public const string salonrattache_co = "Le salon \"{0}\" est rattaché à votre compte actuel : Souhaitez-vous vous déconnecter pour pouvoir accèder au salon \"{1}\" ?";
        public const string erreurmajsalon_co = "Le changement de salon semble ne pas avoir fonctionné correctement. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon concerné.";
        public const string titrerdv_co = "Prendre RDV";
        public const string erreurrecupclerdvpbnet_co = "Impossible de récupérer la clé rdv. Veuillez vérifier votre connexion internet.";
        public const string erreurrecupclerdv_co = "Impossible de récupérer la clé rdv.";
        public const string titrehistorique_co = "RDV";
        /// <summary>
        /// Unlike the neighbouring entries, these two hold short underscore tokens rather than
        /// sentences.
        /// </summary>
        public const string accesrdvpasse_co = "rdv_passe";
        public const string accesrdvfutur_co = "rdv_futur";
        public const string titrepagerdvlistepasse_co = "RDV passés dans mon salon";
        public const string titrepagerdvlistefutur_co = "RDV futurs dans mon salon";
        public const string erreurrecuplisterdv_co = "Impossible de récupérer la liste des rdv.";
        public const string erreurrecuplisterdvpbnet_co = "Impossible de récupérer la liste des rdv. Veuillez vérifier votre connexion internet.";
        public const string erreurmajlisterdv_co = "Impossible de mettre à jour la liste des rdv.";
        public const string erreurrecuprdvdetail_co = "Impossible d'afficher le détail du rdv. Si le problème persiste, merci de contacter le salon.";
        /// <summary>
        /// Text for an empty list of past appointments. It repeats the explanation already given at
        /// account creation in enregistrementsucces_co.
        /// </summary>
        public const string aucunrdvpasse_co = "L'historique de vos rendez-vous sera accessible dès que vous aurez pris votre 1er rdv en ligne et que le salon aura finalisé votre enregistrement.";
        public const string aucunrdvfutur_co = "Aucun rdv futur enregistré pour ce compte. S'il s'agit d'une 1ère inscription, celui ci sera disponible dès que le salon aura finalisé votre enregistrement.";
        public const string titrepagerdvdetailpasse_co = "détail du RDV passé";
        public const string titrepagerdvdetailfutur_co = "détail du RDV futur";
        public const string annulerrdv_co = "Souhaitez-vous annuler le rendez-vous ?";
        public const string pbannulationrdv_co = "L'annulation du rdv semble ne pas avoir fonctionné correctement. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon concerné.";
        public const string erreurannulationrdv_co = "Impossible d'annuler le rdv. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon.";
        public const string annulationrdvsucces_co = "Rendez-vous annulé avec succès.";
        public const string titreremises_co = "Mes remises";
        public const string erreurrecupremises_co = "Impossible de récupérer les remises. Veuillez vérifier votre connexion internet, sinon merci de contacter le salon.";
        public const string erreurmajremises_co = "Impossible de mettre à jour la liste des remises.";
        public const string aucuneremise_co = "Vos remises fidélités apparaîtront au prochain encaissement.";
        public const string titreenvoiticket_co = "Ticket remise TelsaDex";
        /// <summary>
        /// Template with six placeholders, {0} to {5}. {0} names the salon, and {1}{2} sit side by
        /// side with no space, so the two values that fill them are joined directly. A composite
        /// format call given fewer than six arguments throws a FormatException.
        /// </summary>
        public const string msgenvoiticket_co = "Si tu n'es jamais venu(e) au salon \"{0}\", tu peux profiter d'une remise 1ère visite de {1}{2} \"{3}\" en réservant un rdv sur www.telsadex.example (offre non cumulable). A bientôt. {4} {5}.";
        public const string erreurenvoiticket_co = "Impossible d'envoyer le ticket à un proche. Si cela persiste, merci de prévenir le salon.";
        public const string titrefacebook_co = "Page Facebook";
        public const string facebookaucunsalonselect_co = "Veuillez sélectionner un salon avant d'accéder à sa page facebook.";
        public const string facebookconstruction_co = "La page Facebook de votre salon est en cours de construction...";
        public const string titrepageweb_co = "Page web";
        public const string localisationaucunsalonselect_co = "Veuillez sélectionner un salon avant d'accéder à sa localisation.";
        public const string pagewebinconnue_co = "Cette page web est introuvable. Merci d'en informer le salon.";
        public const string titreappelsalon_co = "Appel téléphonique";
        public const string telaucunsalonselect_co = "Veuillez sélectionner un salon avant d'accéder à son numéro de téléphone.";
        public const string aucuntelsalon_co = "Le numéro de téléphone du salon n'a pas encore été enregistré au dossier. Si cette information manquante persiste, merci de prévenir le salon.";
        public const string fcttelnonsupporte_co = "Appel impossible : fonctionnalité non supportée.";
        public const string erreurtelsalon_co = "Appel impossible : merci de prévenir le salon si ce dysfonctionnement persiste.";
        public const string titrewebrdv_co = "Prendre RDV";
        public const string titrewebactus_co = "Actus";
        public const string titrewebfacebook_co = "Facebook";
        public const string titrewebavis_co = "Votre avis";
        public const string titreweblocalisation_co = "Localisation du salon";
        public const string titrewebfaq_co = "FAQ";
        public const string titreparametres_co = "Gestion des paramètres";
        public const string titreparametrecompte_co = "Gestion du compte";
        public const string erreurparametre_co = "Impossible d'afficher le paramètre sélectionné. Merci de prévenir le salon si ce dysfonctionnement persiste.";
        public const string connexioninfocompte_co = "Veuillez vous connecter ou vous enregistrer afin de visualiser les informations de votre compte.";
        public const string titresuppressioncompte_co = "Suppression du compte";
        public const string suppression_compte_doublon_co = "Si vous souhaitez supprimer un compte doublon, l'application ne vous permettra pas de l'identifier. Veuillez consulter la FAQ pour gérer cette suppression.";
        public const string choixsalon_deluser_co = "Choix du salon où supprimer le compte ?";
        /// <summary>
        /// {0} receives the salon name, shown inside quotes. successuppcompte_co below uses the
        /// same single placeholder.
        /// </summary>
        public const string confirmation_deluser_co = "Etes-vous sûr(e) de vouloir supprimer votre compte pour le salon \"{0}\" ? L'ensemble de vos données (coordonnées, rdv, historique, fiches techniques, remises...) sera définitivement supprimé.";
        public const string erreursuppcompte_co = "La suppression de votre compte semble ne pas avoir fonctionné correctement. Veuillez vérifier votre connexion internet.";
        public const string successuppcompte_co = "Votre compte pour le salon \"{0}\" a été supprimé avec succès.";

        /// <summary>
        /// Title of the pending message. Together with Message_st and Validation_st it forms one
        /// message, which Enregistrer_message sets as a whole.
        /// </summary>
        public string Titre_st { get; set; }
        public string Message_st { get; set; }
        /// <summary>
        /// Holds the button label, for example btok_co in every message that Version_appli_cl
        /// records.
        /// </summary>
        public string Validation_st { get; set; }

        /// <summary>
        /// Starts all three properties as empty strings, so they never hold null unless a caller
        /// stores null.
        /// </summary>
        public Message_cl()
        {
            Effacer_message();
        }

        /// <summary>
        /// Resets all three to empty strings rather than null. Verifier_version_application_a_jour
        /// calls this first, so a message left over from an earlier operation cannot be mistaken
        /// for its own.
        /// </summary>
        public void Effacer_message()
        {
            Titre_st = "";
            Message_st = "";
            Validation_st = "";
        }

        /// <summary>
        /// Overwrites all three values together without merging, so the last call wins. A second
        /// message recorded before the first is read replaces it completely.
        /// </summary>
        public void Enregistrer_message(string titre_st, string message_st, string validation_st)
        {
            Titre_st = titre_st;
            Message_st = message_st;
            Validation_st = validation_st;
        }
    }
}
