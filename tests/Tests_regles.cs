/*
 * Drives the phone through the application's rules and error paths: update checks, login and
 * registration refusals, session expiry, salon switching, appointments, duplicate accounts,
 * account removal and logout. Each test gets its own phone and its own API data. Tests change that
 * data through a callback on donnees.json before the phone starts, or restart the API mid-test to
 * stand for a change on the server side. Field rules are checked directly on Outils_cl without a
 * phone. Screens are read as text, so items are found by label rather than by a fixed number,
 * except where a list position is itself what is checked.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using telsadex.outils;
using Xunit;

namespace telsadex.Tests
{
    /// <summary>
    /// Les règles, branches et cas d'erreur sur lesquels les travaux reposent.
    /// </summary>
    public class Tests_regles
    {
        /// <summary>
        /// Only the first entry of the versions array is changed; the rest of the API data stays as
        /// in donnees.json.
        /// </summary>
        static void Version(JsonObject donnees, string version_st) => donnees["versions"][0]["Version"] = version_st;

        [Fact]
        public void Mise_a_jour_mineure_prevenue_sans_rien_bloquer()
        {
            // This version gives only a notice: after OK, the connect button still reaches the
            // Connexion page.
            using (Telephone_test telephone = new Telephone_test(donnees => Version(donnees, "and.3.2.0")))
            {
                Assert.Contains("Une nouvelle mise à jour est disponible sur le Play Store.\n", telephone.Ecran);
                telephone.Toucher("OK");
                Assert.Contains("==== Connexion ====", telephone.Toucher(" me connecter"));
            }
        }

        // mise à jour majeure ou vérification impossible : seuls les paramètres restent ouverts
        [Theory]
        [InlineData("and.4.0.0", "API_TOKEN_PLACEHOLDER", "Une nouvelle mise à jour est disponible sur le Play Store. Elle est nécessaire")]
        [InlineData("and.3.0.0", "autre-groupe", "Accès refusé : clé du groupe inconnue.")]
        public void Mise_a_jour_majeure_ou_echec_bloque_tout_sauf_les_parametres(string version_st, string token_groupe_st, string message_st)
        {
            // The first case changes only the major version, and the second keeps a lower version
            // but swaps the group token. Both cases are expected to block with their own message.
            using (Telephone_test telephone = new Telephone_test(donnees => { Version(donnees, version_st); donnees["token_groupe"] = token_groupe_st; }))
            {
                // Closes the alert shown at startup.
                telephone.Toucher("OK");
                // "e" selects the last numbered item whose line holds an e before any other
                // bracket, since Numero keeps the last regex match.
                foreach (string bouton_st in new[] { " me connecter", "Mes RDV", "Mes remises", "Les salons", "Actus", "e" })
                {
                    Assert.Contains(message_st, telephone.Toucher(bouton_st));
                    // Each refusal alert must be closed before the next home button can be
                    // touched.
                    telephone.Toucher("OK");
                }
                // Paramètres and A propos stay open, while Gestion de mon compte, reached from
                // Paramètres, is refused with the same message.
                Assert.Contains("==== Paramètres de l'application ====", telephone.Toucher("Paramètres"));
                Assert.Contains(message_st, telephone.Toucher("Gestion de mon compte"));
                telephone.Toucher("OK");
                Assert.Contains("==== A propos ====", telephone.Toucher("A propos"));
            }
        }

        [Fact]
        public void Connexion_refusee_mot_de_passe_faux_ou_champ_vide()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher(" me connecter");
                telephone.Toucher("J'ai déjà un compte");
                // Checks run in order: the empty identifier first, then the empty password once
                // the identifier is filled, and only then the refusal from the API.
                Assert.Contains("Veuillez renseigner votre identifiant (email ou mobile).", telephone.Toucher("Me connecter"));
                telephone.Toucher("OK");
                telephone.Saisir("Votre téléphone mobile ou email", "0698765432");
                Assert.Contains("Veuillez renseigner votre mot de passe.", telephone.Toucher("Me connecter"));
                telephone.Toucher("OK");
                telephone.Saisir("Votre mot de passe", "mauvais99");
                Assert.Contains("Identifiant ou mot de passe incorrect.", telephone.Toucher("Me connecter"));

                // Closing the refusal leaves the user on the login page.
                Assert.Contains("==== J'ai déjà un compte ====", telephone.Toucher("OK"));
                // The stub writes the vault file only in SetAsync or Remove, so its absence shows
                // that a failed login stored nothing.
                Assert.False(File.Exists(telephone.Coffre_st));
            }
        }

        // nom et prénom, mobile, email (70 caractères au plus), mot de passe
        [Theory]
        [InlineData("nom", "Dupont", true)]
        [InlineData("nom", "Le Goff-d'Arc", true)]
        [InlineData("nom", "Hélène", true)]
        [InlineData("nom", "D", false)]
        [InlineData("nom", "Dupont2", false)]
        [InlineData("nom", "Du--pont", false)]
        [InlineData("nom", "a- -b", false)]
        [InlineData("mobile", "0612345678", true)]
        [InlineData("mobile", "+33712345678", true)]
        [InlineData("mobile", "0032471234567", true)]
        [InlineData("mobile", "+41791234567", true)]
        [InlineData("mobile", "0145000001", false)]
        [InlineData("mobile", "061234567", false)]
        [InlineData("mobile", "06 12 34 56 78", false)]
        [InlineData("email", "leon.petit@example.com", true)]
        [InlineData("email", "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa@example.com", true)]
        [InlineData("email", "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa@example.com", false)]
        [InlineData("email", ".leon@example.com", false)]
        [InlineData("email", "leon..petit@example.com", false)]
        [InlineData("email", "leon@example", false)]
        [InlineData("motpasse", "abcdef12", true)]
        [InlineData("motpasse", "1abcdef2", true)]
        [InlineData("motpasse", "abcdefg1", false)]
        [InlineData("motpasse", "abcde12", false)]
        public void Regles_des_champs_d_enregistrement(string champ_st, string valeur_st, bool valide_bo)
        {
            // The motpasse cases fall to default. For example, abcdef12 passes with 8 characters
            // and 2 digits, abcdefg1 fails with one digit, and abcde12 fails with 7 characters.
            // The two long emails differ by one a, which puts the length limit between them.
            switch (champ_st)
            {
                case "nom": Assert.Equal(valide_bo, Outils_cl.verifier_nom_prenom_valide(valeur_st)); break;
                case "mobile": Assert.Equal(valide_bo, Outils_cl.verifier_telephone_valide(valeur_st)); break;
                case "email": Assert.Equal(valide_bo, Outils_cl.verifier_email_valide(valeur_st)); break;
                default: Assert.Equal(valide_bo, Outils_cl.verifier_motpasse_valide(valeur_st)); break;
            }
        }

        // salon d'abord, puis un champ manquant seul, puis plusieurs erreurs de format listées
        [Fact]
        public void Enregistrement_refuse_avant_tout_appel()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher(" me connecter");
                telephone.Toucher("M'enregistrer");
                // The salon is checked before any field: with everything empty, only the salon
                // message appears.
                Assert.Contains("Veuillez sélectionner votre salon de coiffure.", telephone.Toucher("Créer mon compte"));
                telephone.Toucher("OK");
                telephone.Toucher("...");
                telephone.Toucher("Salon Lumière");
                telephone.Toucher("Valider");
                telephone.Saisir("Votre nom", "Petit");
                telephone.Saisir("Votre prénom", "Léon");
                telephone.Saisir("Votre téléphone mobile", "0755443322");
                telephone.Saisir("Votre email", "leon.petit@example.com");
                // With every other field filled, the missing password is reported alone.
                Assert.Contains("Veuillez renseigner votre mot de passe.", telephone.Toucher("Créer mon compte"));
                telephone.Toucher("OK");
                telephone.Saisir("Votre mot de passe", "court1");
                telephone.Saisir("Votre email", "leon@example");

                // A short password and an email with no domain suffix give both format messages in
                // one alert, joined by the separator shown in the expected text.
                string ecran_st = telephone.Toucher("Créer mon compte");
                Assert.Contains("- Veuillez renseigner un email valide.\r\n\n- Veuillez renseigner un mot de passe contenant minimum 8 caractères dont 2 chiffres.", ecran_st);
            }
        }

        [Fact]
        public void Jeton_refuse_par_l_api_annonce_la_session_expiree()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                // Restarting the API with a new token for the first account makes the token the
                // phone already holds unknown, as a renewal on the server would.
                telephone.Demarrer_api(donnees => donnees["comptes"][0]["token"] = "tok-101-renouvele");

                Assert.Contains("Votre session a expiré. Veuillez vous reconnecter.", telephone.Toucher("Mes remises"));
                // After OK the user is back on Accueil.
                Assert.Contains("==== Accueil ====", telephone.Toucher("OK"));
            }
        }

        // connecté : la recherche filtre aussi « mes salons » ; un salon hors de ses comptes déconnecte
        [Fact]
        public void Salons_connecte_recherche_puis_changement_de_salon_hors_compte()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                string ecran_st = telephone.Toucher("Les salons");
                // Once logged in, a Mes salons section comes before the network list, and item
                // numbers run across both sections.
                Assert.Contains("Mes salons\n[2] - Coiff'Élégance\n[3] - Salon Lumière\n", ecran_st);
                ecran_st = telephone.Saisir("Rechercher un salon", "LUMI");
                // LUMI matches Salon Lumière in both sections regardless of case, and the items
                // are renumbered.
                Assert.Contains("Mes salons\n[2] - Salon Lumière\nLes salons du réseau\n[3] - Salon Lumière\n", ecran_st);
                ecran_st = telephone.Saisir("Rechercher un salon", "");
                Assert.Contains("Les salons du réseau\n[4] - Atelier Ciseaux\n", ecran_st);

                // Choosing a salon where this user has no account asks for confirmation naming the
                // current salon. After OK the home screen shows the connect button again, and e
                // dials the new salon's number.
                telephone.Toucher("Atelier Ciseaux");
                Assert.Contains("Le salon \"Salon Lumière\" est rattaché à votre compte actuel", telephone.Toucher("Valider"));
                ecran_st = telephone.Toucher("OK");

                Assert.Contains("] ( me connecter)", ecran_st);
                Assert.Contains("[téléphone] appel du 0556000003", telephone.Toucher("e"));
            }
        }

        [Fact]
        public void Salons_connecte_passe_sur_son_compte_d_un_autre_salon()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                string ecran_st = telephone.Toucher("Les salons");
                // Coiff'Élégance may appear in both sections and Toucher takes the last match, so
                // the number is read from the Mes salons line itself.
                telephone.Taper(Regex.Match(ecran_st, @"Mes salons\n\[(\d+)\] - Coiff'Élégance").Groups[1].Value);
                ecran_st = telephone.Toucher("Valider");

                // Moving to a salon where the user has an account keeps the session and greets the
                // account holder, and e now dials that salon.
                Assert.Contains("] ( Bonjour Marie Dupont)", ecran_st);
                Assert.Contains("[téléphone] appel du 0478000002", telephone.Toucher("e"));
            }
        }

        // futurs : du plus lointain au plus proche ; un rendez-vous regroupé s'annule en entier
        [Fact]
        public void Rendez_vous_futurs_ordonnes_et_rendez_vous_regroupe_annule()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                telephone.Toucher("Mes RDV");
                string ecran_st = telephone.Toucher("RDV futurs");
                // Future appointments are listed farthest first, and those from 2025 are left out.
                Assert.Contains("[1] - 03/02/2031 14:00\n[2] - 12/06/2030 09:15\n", ecran_st);
                Assert.DoesNotContain("2025", ecran_st);

                // The 2031 appointment lists a second service, and one cancellation removes the
                // whole appointment from the list.
                Assert.Contains("- Sophie Soin", telephone.Toucher("03/02/2031 14:00"));
                telephone.Toucher("Annuler mon rendez-vous");
                telephone.Toucher("Oui");
                telephone.Toucher("OK");
                Assert.DoesNotContain("03/02/2031", telephone.Toucher("RDV futurs"));
            }
        }

        [Fact]
        public void Sans_rendez_vous_futur_ni_remise_la_page_previent_et_se_ferme()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                // This account has no future appointment and no discount: each page shows its
                // notice and closes after OK, back to Historique and then Accueil.
                Tests_travaux.Connecter(telephone, "0698765432", "coupe2024");
                telephone.Toucher("Mes RDV");
                Assert.Contains("Aucun rdv futur enregistré pour ce compte.", telephone.Toucher("RDV futurs"));
                Assert.Contains("==== Historique des RDV ====", telephone.Toucher("OK"));
                telephone.Toucher("d");
                Assert.Contains("Vos remises fidélités apparaîtront au prochain encaissement.", telephone.Toucher("Mes remises"));
                Assert.Contains("==== Accueil ====", telephone.Toucher("OK"));
            }
        }

        [Fact]
        public void Choix_du_salon_annule_la_connexion_ne_se_fait_pas()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                // Passing Annuler as the salon choice cancels the prompt. The user stays on the
                // login page and, once back home, is still logged out.
                Tests_travaux.Connecter(telephone, "0612345678", "secret12", "Annuler");

                Assert.Contains("==== J'ai déjà un compte ====", telephone.Ecran);
                Assert.Contains("] ( me connecter)", telephone.Toucher("d"));
            }
        }

        [Fact]
        public void Comptes_en_double_dans_un_salon_annonces_avec_la_FAQ()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0711223344", "brushing99");
                // The duplicate accounts show as two items with the same salon label, and choosing
                // one raises a notice linking to the FAQ page.
                Assert.Equal(2, Telephone_ecran_lignes(telephone.Ecran, "Atelier Ciseaux"));
                Assert.Contains("Pour information, vous avez créé plusieurs comptes dans un même salon.", telephone.Toucher("Atelier Ciseaux"));

                string ecran_st = telephone.Toucher("En savoir plus...");
                Assert.Contains("==== FAQ ====", ecran_st);
                Assert.Contains("page web : https://www.salon-site.example/application-mobile-coiffeur/", ecran_st);
            }
        }

        /// <summary>
        /// Counts lines ending with "] " followed by the text, so only numbered items whose label
        /// ends the line with exactly that text are counted.
        /// </summary>
        static int Telephone_ecran_lignes(string ecran_st, string texte_st) => ecran_st.Split('\n').Count(ligne => ligne.EndsWith("] " + texte_st));

        [Fact]
        public void Suppression_du_dernier_compte_deconnecte_et_oublie_les_identifiants()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0698765432", "coupe2024");
                telephone.Toucher("Paramètres");
                telephone.Toucher("Gestion de mon compte");
                telephone.Toucher("Supprimer mon compte");
                telephone.Saisir("Votre mot de passe", "mauvais99");
                // In the removal frame a wrong password is refused, and the frame stays open for
                // another try, since it hides only after a successful check.
                Assert.Contains("Identifiant ou mot de passe incorrect.", telephone.Toucher("Valider"));
                telephone.Toucher("OK");
                telephone.Saisir("Votre mot de passe", "coupe2024");
                // The right password leads to a confirmation naming the account's salon.
                Assert.Contains("pour le salon \"Salon Lumière\"", telephone.Toucher("Valider"));
                telephone.Toucher("Oui");

                Assert.Contains("] ( me connecter)", telephone.Toucher("OK"));
                // The stub's Remove rewrites the vault with what remains, so {} means every stored
                // key was removed.
                Assert.Equal("{}", File.ReadAllText(telephone.Coffre_st));
                // Logging in again fails, which shows that the account is gone on the API side
                // too.
                Tests_travaux.Connecter(telephone, "0698765432", "coupe2024");
                Assert.Contains("Identifiant ou mot de passe incorrect.", telephone.Ecran);
            }
        }

        [Fact]
        public void Deconnexion_depuis_le_compte_garde_la_connexion_automatique()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Tests_travaux.Connecter(telephone, "0698765432", "coupe2024");
                telephone.Toucher("Paramètres");
                telephone.Toucher("Gestion de mon compte");
                telephone.Toucher("Me déconnecter");
                telephone.Toucher("Oui");

                // After two Oui answers the home screen shows the user logged out, yet the
                // identifier stays in the vault for automatic login.
                Assert.Contains("] ( me connecter)", telephone.Toucher("Oui"));
                Assert.Contains("\"identifiant\":\"0698765432\"", File.ReadAllText(telephone.Coffre_st));
            }
        }

        [Fact]
        public void Gestion_du_compte_demande_d_abord_la_connexion()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher("Paramètres");
                // Without a session, Gestion de mon compte asks the user to log in, and OK opens
                // Connexion.
                Assert.Contains("Veuillez vous connecter ou vous enregistrer afin de visualiser les informations de votre compte.", telephone.Toucher("Gestion de mon compte"));
                Assert.Contains("==== Connexion ====", telephone.Toucher("OK"));
            }
        }

        [Fact]
        public void Mot_de_passe_oublie_refuse_sans_identifiant_ou_identifiant_inconnu()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher(" me connecter");
                telephone.Toucher("J'ai déjà un compte");
                // A forgotten password needs an identifier first. With an unknown identifier,
                // confirming gives the no-account message.
                Assert.Contains("Veuillez renseigner votre identifiant afin de réinitialiser votre mot de passe.", telephone.Toucher("Mot de passe oublié ?"));
                telephone.Toucher("OK");
                telephone.Saisir("Votre téléphone mobile ou email", "inconnu@example.com");
                telephone.Toucher("Mot de passe oublié ?");
                Assert.Contains("Aucun compte ne correspond à cet identifiant.", telephone.Toucher("Oui"));
            }
        }

        [Fact]
        public void Localisation_d_un_salon_sans_code_postal()
        {
            using (Telephone_test telephone = new Telephone_test(donnees => donnees["salons"][0]["cp"] = null))
            {
                telephone.Toucher("Les salons");
                telephone.Toucher("Salon Lumière");
                telephone.Toucher("Valider");

                // With cp set to null, the map URL has nothing between the two plus signs before
                // the city. "h" touches the last item whose line holds an h.
                Assert.Contains("page web : https://www.google.fr/maps/place/12+rue+de+la+Paix++Paris", telephone.Toucher("h"));
            }
        }

        [Fact]
        public void Appel_d_un_salon_sans_numero()
        {
            using (Telephone_test telephone = new Telephone_test(donnees => donnees["salons"][0]["tel"] = ""))
            {
                Tests_travaux.Connecter(telephone, "0698765432", "coupe2024");
                // An empty salon number gives a notice instead of reaching the dialer.
                Assert.Contains("Le numéro de téléphone du salon n'a pas encore été enregistré au dossier.", telephone.Toucher("e"));
            }
        }
    }
}
