/*
 * Starts one phone and closes any alerts on its first screen. It then pushes each listed page in
 * turn through Ouvrir and closes the alerts that page raises, gathering all screen text along the
 * way. The gathered text must hold the title banner of each expected page and must never hold the
 * stopped-application message.
 */
using telsadex.modele;
using Xunit;

namespace telsadex.Tests
{
    public class Tests_demarrage
    {
        // une ressource manquante (couleur, style) arrêterait l'application à la construction de la page ;
        // les pages qui demandent une connexion l'annoncent puis ouvrent la page de connexion
        [Fact]
        public void Chaque_page_se_construit_et_s_affiche()
        {
            using (Telephone_test telephone = new Telephone_test())
            {
                string ecrans_st = Fermer_alertes(telephone, telephone.Ecran);
                foreach (System.Func<Xamarin.Forms.Page> page in new System.Func<Xamarin.Forms.Page>[] {
                    () => new PageConnexion(), () => new PageConnexionEnregistrement("enregistrement"), () => new PageSalonsListe(),
                    () => new PageRdvHistorique(), () => new PageRdvListe("rdv_passe"), () => new PageRdvDetail(new Rdv_cl { Salonid_i_st = 1 }, "rdv_futur"),
                    () => new PageRemises(), () => new PageWeb("FAQ"), () => new PageParametres(),
                    () => new PageParametreCompte("Gestion de mon compte"), () => new PageParametreVersion("A propos") })
                    ecrans_st += Fermer_alertes(telephone, telephone.Ouvrir(page));

                foreach (string titre_st in new[] { "Accueil", "Connexion", "Je m'enregistre", "Choisir un salon", "Historique des RDV", "détail du RDV futur",
                    "FAQ", "Paramètres de l'application", "Gestion de mon compte", "A propos" })
                    Assert.Contains("==== " + titre_st + " ====", ecrans_st);
                Assert.DoesNotContain("s'est arrêtée", ecrans_st);
            }
        }

        static string Fermer_alertes(Telephone_test telephone, string ecran_st)
        {
            string ecrans_st = ecran_st;
            while (ecran_st.Contains("\n**** ")) ecrans_st += ecran_st = telephone.Taper("1");
            return ecrans_st;
        }
    }
}
