/*
 * End-to-end tests that drive the app like a user on a simulated phone. Each test creates a fresh
 * Telephone_test inside a using block and acts on it by touching labels, filling fields and typing
 * words. It then asserts on the screen text that these calls return or on Ecran. Some tests also
 * read the credentials file whose path is Coffre_st, to check what the app keeps between launches.
 * Connecter is the shared login helper. Only the auto-login test spans two phone instances,
 * passing the file path from the first to the second.
 */
using System.IO;
using Xunit;

namespace telsadex.Tests
{
    /// <summary>
    /// Un test par travail de l'application, joué comme un utilisateur sur le téléphone du test.
    /// </summary>
    public class Tests_travaux
    {
        // connexion par la page de connexion ; un compte dans plusieurs salons fait choisir le salon
        internal static void Connecter(Telephone_test telephone, string identifiant_st, string motpasse_st, string salon_st = null)
        {
            // The steps must follow the screen order: open the login entry, pick the
            // existing-account path, fill both fields, then submit.
            telephone.Toucher(" me connecter");
            telephone.Toucher("J'ai déjà un compte");
            telephone.Saisir("Votre téléphone mobile ou email", identifiant_st);
            telephone.Saisir("Votre mot de passe", motpasse_st);
            telephone.Toucher("Me connecter");
            // A null salon means the account belongs to one salon, so no salon list appears and no
            // extra touch is made.
            if (salon_st != null) telephone.Toucher(salon_st);
        }

        [Fact]
        public void Demarrage_verifie_la_version_et_ouvre_la_page_principale()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                // Right after startup no dialog title should be on screen; the auto-login test
                // shows that such titles are wrapped in four asterisks.
                Assert.DoesNotContain("****", telephone.Ecran);
                Assert.Contains("] ( me connecter)", telephone.Ecran);
                Assert.Contains("Salon Lumière", telephone.Toucher("Les salons"));
            }
        }

        [Fact]
        public void Connexion_salue_l_utilisateur_et_garde_ses_identifiants()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "06 98 76 54 32", "coupe2024");

                Assert.Contains("==== Accueil ====", telephone.Ecran);
                Assert.Contains("] ( Bonjour Paul Martin)", telephone.Ecran);
                // The number is typed with spaces, for example "06 98 76 54 32", but the stored
                // identifier is the bare digits "0698765432", so the app normalises it before
                // saving.
                Assert.Equal("{\"identifiant\":\"0698765432\",\"motpasse\":\"coupe2024\"}", File.ReadAllText(telephone.Coffre_st));
            }
        }

        // deux comptes dans le même salon : le choix du salon, puis l'avertissement des doublons
        [Fact]
        public void Connexion_automatique_au_demarrage_suivant()
        {
            // The path is copied out before the first phone is disposed, so the second phone can
            // start from the same saved credentials.
            string coffre_st;
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "julie.bernard@example.com", "brushing99", "Atelier Ciseaux");
                // Dismisses the duplicate-account notice so the first session ends logged in, with
                // its credentials saved.
                telephone.Toucher("Continuer");
                coffre_st = telephone.Coffre_st;
            }
            // The second phone starts with the saved file and logs in by itself. Because the
            // account spans several salons, it stops on the salon choice before the duplicate
            // notice and the greeting.
            using (Telephone_test telephone = new Telephone_test(coffre_st: coffre_st))
            {
                Assert.Contains("**** Me connecter sur le salon : ****", telephone.Ecran);
                Assert.Contains("Pour information, vous avez créé plusieurs comptes dans un même salon.", telephone.Toucher("Atelier Ciseaux"));
                Assert.Contains("] ( Bonjour Julie Bernard)", telephone.Toucher("Continuer"));
            }
        }

        [Fact]
        public void Enregistrement_cree_le_compte_dans_le_salon_choisi()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher(" me connecter");
                telephone.Toucher("M'enregistrer");
                // Opens the salon picker. Nothing is selected until Valider, which shows the
                // chosen salon back on the registration form.
                telephone.Toucher("...");
                telephone.Toucher("Atelier Ciseaux");
                Assert.Contains("Veuillez choisir votre salon : Atelier Ciseaux", telephone.Toucher("Valider"));
                telephone.Saisir("Votre nom", "Petit");
                telephone.Saisir("Votre prénom", "Léon");
                telephone.Saisir("Votre téléphone mobile", "07 55 44 33 22");
                telephone.Saisir("Genre", "1");
                telephone.Saisir("Votre email", "leon.petit@example.com");
                telephone.Saisir("Votre mot de passe", "ciseaux42");

                // Account creation is confirmed in a dialog; the greeting only appears after OK.
                Assert.Contains("Compte créé avec succès.", telephone.Toucher("Créer mon compte"));
                Assert.Contains("] ( Bonjour Léon Petit)", telephone.Toucher("OK"));
                // The stored identifier is the mobile number without spaces, not the email typed
                // on the form.
                Assert.Contains("\"identifiant\":\"0755443322\"", File.ReadAllText(telephone.Coffre_st));
            }
        }

        [Fact]
        public void Mot_de_passe_oublie_demande_la_reinitialisation()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher(" me connecter");
                telephone.Toucher("J'ai déjà un compte");
                telephone.Saisir("Votre téléphone mobile ou email", "paul.martin@example.com");
                // Only the identifier has been entered, with no password, before the reset is
                // asked for.
                Assert.Contains("Souhaitez-vous réinitialiser votre mot de passe ?", telephone.Toucher("Mot de passe oublié ?"));

                Assert.Contains("Vous allez recevoir un email pour créer votre nouveau mot de passe.", telephone.Toucher("Oui"));
            }
        }

        [Fact]
        public void Deconnexion_efface_l_utilisateur_et_peut_oublier_la_connexion_automatique()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0698765432", "coupe2024");
                // Touching the greeting opens the account menu, where the logout entry lives.
                telephone.Toucher(" Bonjour Paul Martin");
                Assert.Contains("Souhaitez-vous vous déconnecter ?", telephone.Toucher("Me déconnecter"));
                Assert.Contains("Souhaitez-vous conserver la connexion automatique", telephone.Toucher("Oui"));
                // Declining to keep auto-login makes the app empty the credentials file, checked
                // below as "{}".
                telephone.Toucher("Non");

                Assert.DoesNotContain("Me déconnecter", telephone.Ecran);
                // After logout the home screen shows the login entry again instead of the
                // greeting.
                Assert.Contains("] ( me connecter)", telephone.Toucher("d"));
                Assert.Equal("{}", File.ReadAllText(telephone.Coffre_st));
            }
        }

        [Fact]
        public void Liste_des_salons_recherche_et_choisit_le_salon_courant()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher("Les salons");
                // The lowercase query "coiff" still matches a name starting with "Coiff", and a
                // salon whose name lacks the query is filtered out.
                string ecran_st = telephone.Saisir("Rechercher un salon", "coiff");
                Assert.Contains("- Coiff'Élégance", ecran_st);
                Assert.DoesNotContain("Salon Lumière", ecran_st);
                telephone.Toucher("Coiff'Élégance");
                telephone.Toucher("Valider");

                // A salon chosen without logging in is enough for the call key to dial that
                // salon's number.
                Assert.Contains("[téléphone] appel du 0478000002", telephone.Toucher("e"));
            }
        }

        [Fact]
        public void Rendez_vous_passes_et_futurs_avec_leur_detail()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                telephone.Toucher("Mes RDV");
                string ecran_st = telephone.Toucher("RDV passés");
                // Past appointments are numbered from 1 in newest-first order: 20/01/2025 comes
                // before 14/03/2024.
                Assert.Contains("[1] - 20/01/2025 15:30", ecran_st);
                Assert.Contains("[2] - 14/03/2024 10:00", ecran_st);

                // An appointment is opened by touching its date and time label.
                ecran_st = telephone.Toucher("20/01/2025 15:30");
                Assert.Contains("==== détail du RDV passé ====", ecran_st);
                Assert.Contains("Salon Lumière", ecran_st);
                Assert.Contains("- Sophie Couleur", ecran_st);
                // A past appointment offers no cancel action.
                Assert.DoesNotContain("Annuler mon rendez-vous", ecran_st);
            }
        }

        [Fact]
        public void Annulation_d_un_rendez_vous_futur()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                telephone.Toucher("Mes RDV");
                telephone.Toucher("RDV futurs");
                telephone.Toucher("12/06/2030 09:15");
                Assert.Contains("Souhaitez-vous annuler le rendez-vous ?", telephone.Toucher("Annuler mon rendez-vous"));
                Assert.Contains("Rendez-vous annulé avec succès.", telephone.Toucher("Oui"));
                // OK after the confirmation returns to the appointment history.
                Assert.Contains("==== Historique des RDV ====", telephone.Toucher("OK"));

                // Reopening the future list shows the removed appointment gone while the other
                // future one remains.
                string ecran_st = telephone.Toucher("RDV futurs");
                Assert.DoesNotContain("12/06/2030", ecran_st);
                Assert.Contains("03/02/2031 14:00", ecran_st);
            }
        }

        [Fact]
        public void Prise_de_rendez_vous_ouvre_la_page_du_salon_avec_une_cle()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0698765432", "coupe2024");
                string ecran_st = telephone.Toucher("Prendre RDV");

                Assert.Contains("==== Prendre RDV ====", ecran_st);
                // The booking address carries a key of exactly 32 lowercase hexadecimal
                // characters, so the assertion uses a pattern instead of a fixed value.
                Assert.Matches(@"page web : https://rendezvous\.salon-booking\.example/\?ukey=[0-9a-f]{32}", ecran_st);
                // Typing "retour" leaves the web page and returns to the home screen.
                Assert.Contains("] ( Bonjour Paul Martin)", telephone.Taper("retour"));
            }
        }

        [Fact]
        public void Pages_web_du_salon_avec_precedent_recharger_suivant()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0698765432", "coupe2024");
                Assert.Contains("page web : https://www.facebook.com/salon.lumiere.example", telephone.Toucher("Facebook"));
                // Each external page is left with "retour" before the next link is touched from
                // home.
                telephone.Taper("retour");
                Assert.Contains("page web : https://www.salon-site.example/contact", telephone.Toucher("Votre avis"));
                telephone.Taper("retour");
                string ecran_st = telephone.Toucher("Actus");
                Assert.Contains("page web : https://www.salon-site.example/actualites-coiffure-salon", ecran_st);

                // From the news page, "h" opens the salon location page. This gives a two-page
                // history for the next three keys.
                ecran_st = telephone.Toucher("h");
                Assert.Contains("==== Localisation du salon ====", ecran_st);
                Assert.Contains("page web : https://www.google.fr/maps/place/12+rue+de+la+Paix+75002+Paris", ecran_st);
                // "m" goes back to the news page, "o" keeps it displayed, and "n" moves forward to
                // the map page again.
                Assert.Contains("actualites-coiffure-salon", telephone.Toucher("m"));
                Assert.Contains("actualites-coiffure-salon", telephone.Toucher("o"));
                Assert.Contains("maps/place", telephone.Toucher("n"));
            }
        }

        [Fact]
        public void Remises_en_cours_la_plus_proche_d_abord_et_partage()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                string ecran_st = telephone.Toucher("Mes remises");

                // Two current discounts are shown, and the counter starts on the first.
                Assert.Contains("---- 1/2 ----", ecran_st);
                // The discount ending in 2029 is listed before the one ending in 2030, so the
                // nearest end date comes first. The screen text is passed as the failure message.
                Assert.True(ecran_st.IndexOf("Offre n°PV2029") < ecran_st.IndexOf("Offre n°RF2030"), ecran_st);
                // An offer coded with a past year is not shown, so expired discounts are filtered
                // out.
                Assert.DoesNotContain("ETE2024", ecran_st);
                Assert.Contains("Valable jusqu'au 30/06/2029", ecran_st);
                Assert.Contains("-5€", ecran_st);
                Assert.Contains("De la part de Marie Dupont", ecran_st);
                Assert.Contains("ÌPV2029", ecran_st);

                // Sharing goes to the phone's share feature with a fixed title. The shared text
                // also names the other discount.
                ecran_st = telephone.Toucher("Envoyer le ticket à un proche");
                Assert.Contains("[téléphone] partage \"Ticket remise TelsaDex\"", ecran_st);
                Assert.Contains("une remise 1ère visite de 10% \"Remise fidélité\"", ecran_st);
            }
        }

        [Fact]
        public void Appel_du_salon_depuis_le_pied_de_page()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                // With no salon chosen and no login, the call key shows a notice instead of
                // dialling.
                Assert.Contains("Veuillez sélectionner un salon avant d'accéder à son numéro de téléphone.", telephone.Toucher("e"));
                // OK on the notice leads straight to the salon chooser, which "retour" then
                // leaves.
                Assert.Contains("==== Choisir un salon ====", telephone.Toucher("OK"));
                telephone.Taper("retour");
                Connecter(telephone, "0698765432", "coupe2024");
                // After login the call key dials the logged-in account's salon.
                Assert.Contains("[téléphone] appel du 0145000001", telephone.Toucher("e"));
            }
        }

        [Fact]
        public void Suppression_du_compte_apres_verification_du_mot_de_passe()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                Connecter(telephone, "0612345678", "secret12", "Salon Lumière");
                telephone.Toucher("Paramètres");
                string ecran_st = telephone.Toucher("Gestion de mon compte");
                // The account page shows the user's name and email before any deletion.
                Assert.Contains("Dupont", ecran_st);
                Assert.Contains("marie.dupont@example.com", ecran_st);
                telephone.Toucher("Supprimer mon compte");
                // The password is checked first; only then does the app ask which salon account to
                // delete.
                telephone.Saisir("Votre mot de passe", "secret12");
                telephone.Toucher("Valider");
                telephone.Toucher("Coiff'Élégance");
                // Touching a salon brings up a confirmation naming that salon before anything is
                // deleted.
                Assert.Contains("Etes-vous sûr(e) de vouloir supprimer votre compte pour le salon \"Coiff'Élégance\"", telephone.Ecran);
                Assert.Contains("Votre compte pour le salon \"Coiff'Élégance\" a été supprimé avec succès.", telephone.Toucher("Oui"));
                ecran_st = telephone.Toucher("OK");

                // After deleting one salon's account, the user stays on the account page with the
                // same email, because an account remains in another salon.
                Assert.Contains("==== Gestion de mon compte ====", ecran_st);
                Assert.Contains("marie.dupont@example.com", ecran_st);
                telephone.Taper("retour");
                // Two "retour" steps climb from account management through settings back to the
                // home greeting.
                Assert.Contains("] ( Bonjour Marie Dupont)", telephone.Taper("retour"));
            }
        }

        [Fact]
        public void A_propos_affiche_les_versions()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                telephone.Toucher("Paramètres");
                string ecran_st = telephone.Toucher("A propos");

                // The about page lists the version for each of the two mobile platforms.
                Assert.Contains("3.0.0 (android 332100300.18)", ecran_st);
                Assert.Contains("3.0.0 (ios 80.164.300.101)", ecran_st);
            }
        }
    }
}
