using System;
using Xamarin.Forms;
using telsadex.configuration;

namespace telsadex.composants
{
    /// <summary>
    /// Cadre qui redemande le mot de passe de l'utilisateur avant la suppression de son compte.
    /// </summary>
    public class MyPopupVerifPwd : ContentView
    {
        // page qui a ouvert le cadre
        private PageParametreCompte _pageparametrecompte_obj;
        private readonly Entry motpasse_en;

        public MyPopupVerifPwd()
        {
            motpasse_en = new Entry { Placeholder = "Votre mot de passe", IsPassword = true };
            Button valider_bt = new Button { Text = "Valider" };
            valider_bt.Clicked += Clic_valider_mot_passe;
            Button annuler_bt = new Button { Text = Message_cl.btannuler_co };
            annuler_bt.Clicked += Clic_annuler;

            Content = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = "Veuillez saisir votre mot de passe pour supprimer votre compte", HorizontalTextAlignment = TextAlignment.Center },
                        motpasse_en,
                        valider_bt,
                        annuler_bt
                    }
                }
            };
        }

        /// <summary>
        /// Garde la page appelante et place le curseur dans la saisie du mot de passe.
        /// </summary>
        public void Focus(PageParametreCompte pageparametrecompte_obj)
        {
            _pageparametrecompte_obj = pageparametrecompte_obj;
            motpasse_en.Focus();
        }

        // vérifie le mot de passe, puis lance la suppression du compte
        private async void Clic_valider_mot_passe(object sender, EventArgs e)
        {
            string motpasse_st = motpasse_en.Text;
            if (await _pageparametrecompte_obj.Verifier_mdp_compte_user(motpasse_st))
            {
                IsVisible = false;
                motpasse_en.Text = "";
                _pageparametrecompte_obj.Supprimer_compte_user(motpasse_st);
            }
        }

        // ferme le cadre sans rien supprimer
        private void Clic_annuler(object sender, EventArgs e)
        {
            IsVisible = false;
            motpasse_en.Text = "";
        }
    }
}
