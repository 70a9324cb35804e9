using System.Text;

namespace telsadex.outils.barcode128
{
    /// <summary>
    /// Texte d'un code-barres Code 128 (jeu B) tel que la police code128zebu le dessine : départ B,
    /// données, clé modulo 103, arrêt ; chaque valeur devient le caractère de la police.
    /// </summary>
    public class Code128
    {
        private const int depart_b_co = 104;
        private const int arret_co = 106;

        public string Encode(string texte_st)
        {
            StringBuilder code_sb = new StringBuilder();
            code_sb.Append(Caractere_police(depart_b_co));

            // La clé commence à la valeur de départ ; chaque valeur compte autant que sa position.
            int cle_i = depart_b_co;
            for (int i = 0; i < texte_st.Length; i++)
            {
                int valeur_i = texte_st[i] - 32;
                cle_i += (i + 1) * valeur_i;
                code_sb.Append(Caractere_police(valeur_i));
            }

            code_sb.Append(Caractere_police(cle_i % 103));
            code_sb.Append(Caractere_police(arret_co));
            return code_sb.ToString();
        }

        // 0 à 94 : valeur + 32 ; 95 à 106 : valeur + 100
        private static char Caractere_police(int valeur_i)
        {
            return (char)(valeur_i <= 94 ? valeur_i + 32 : valeur_i + 100);
        }
    }
}
