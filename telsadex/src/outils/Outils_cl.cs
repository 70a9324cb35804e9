/*
 * Static helpers: a debug-only suffix for exception text, accent removal, and regex checks for
 * names, phone numbers, emails and passwords. Each regex is built once into a static field when
 * the class is initialized and reused by its internal verifier method.
 */
using telsadex.modele;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace telsadex.outils
{
    public static class Outils_cl
    {
        /*********************************************************************************************************************/
        #region methode static Afficher_exceptionmsg_si_debug(exceptionmsg_st)
        public static string Afficher_exceptionmsg_si_debug(string exceptionmsg_st)
        {
            // Returns empty text outside debug mode, so callers can append the result
            // unconditionally; in debug, "timeout" gives " (timeout)".
            string exceptionmsg_debug_st = "";
            if (Donnees_cl.Current.Debug_bo)
            {
                exceptionmsg_debug_st = " (" + exceptionmsg_st + ")";
            }
            return exceptionmsg_debug_st;
        }
        #endregion
        /*********************************************************************************************************************/
        #region methode static Supprimer_accent(texte_st)
        public static string Supprimer_accent(string texte_st)
        {
            //normalize () en D noted form  
            var normalizedString = texte_st.Normalize(NormalizationForm.FormD);
            // Keep every character that is not a diacritic mark
            var stringBuilder = new StringBuilder();
            // FormD splits é into e plus a combining acute accent, which the category test drops,
            // so Élodie becomes Elodie. Letters with no decomposition, such as æ or œ, pass
            // through unchanged.
            foreach (var c in normalizedString)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }
            //Normalize() en C notation form  
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
        #endregion
        /*********************************************************************************************************************/
        #region methode creer_nom_prenom_valide_pattern
        public static Regex nom_prenom_valide_regex = creer_nom_prenom_valide_pattern();
        private static Regex creer_nom_prenom_valide_pattern()
        {
            // A letter from the list comes first, then 1 to 49 more characters, so 2 to 50 in all.
            // A whitespace may not follow another whitespace, and a quote, dot or hyphen may not
            // follow another of that set. IgnoreCase also admits upper-case letters.
            return new Regex(@"^[a-zàáâãäåèéêëìíîïòóôõöùúûüýÿæœçñ]([a-zàáâãäåèéêëìíîïòóôõöùúûüýÿæœçñ]|(?<![\s])[\s]|(?<!['‘’“”\.-])['‘’“”\.-]){1,49}$", RegexOptions.IgnoreCase);
        }
        internal static bool verifier_nom_prenom_valide(string nom_prenom_st)
        {
            bool bol = nom_prenom_valide_regex.IsMatch(nom_prenom_st);
            // The second match runs with spaces removed and only after the first one succeeds. It
            // rejects "A ", which leaves a single letter, and "Le - -x", where two hyphens end up
            // side by side.
            bol = bol ? nom_prenom_valide_regex.IsMatch(nom_prenom_st.Replace(" ", "")) : false;
            return bol;
        }
        #endregion
        /*********************************************************************************************************************/
        #region methode creer_telephone_valide_pattern
        public static Regex telephone_valide_regex = creer_telephone_valide_pattern();
        private static Regex creer_telephone_valide_pattern()
        {
            // Digits only, with no spaces or separators: a listed prefix followed by exactly 8
            // digits in the first alternative, or 7 digits in the other two. For example,
            // 0612345678 and +33612345678 match, while 06 12 34 56 78 does not.
            return new Regex(@"^(06|07|[\+]336|[\+]337|00336|00337|003526|[\+]3526)[0-9]{8}$|^(00324[5-9]|[\+]324[5-9])[0-9]{7}$|^(00417[5-9]|[\+]417[5-9])[0-9]{7}$", RegexOptions.IgnoreCase);
        }
        internal static bool verifier_telephone_valide(string telephone_st)
        {
            return telephone_valide_regex.IsMatch(telephone_st);
        }
        #endregion
        /*********************************************************************************************************************/
        #region methode creer_email_valide_regex()
        public static Regex email_valide_regex = creer_email_valide_regex();
        private static Regex creer_email_valide_regex()
        {
            // An unquoted local part may not be empty, start or end with a dot or contain two dots
            // in a row.
            // The domain must start and end with a letter or digit and finish with a dot and at
            // least two letters.
            return new Regex(@"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9_]|(?<!\.)\.)+)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$", RegexOptions.IgnoreCase);
        }
        internal static bool verifier_email_valide(string email_st)
        {
            bool bol = false;
            if (email_st.Count() <= 70)
            {
                bol = email_valide_regex.IsMatch(email_st);
            }
            return bol;
        }
        #endregion
        /*********************************************************************************************************************/
        #region methode creer_motpasse_valide_pattern()
        public static Regex motpasse_valide_regex = creer_motpasse_valide_pattern();
        private static Regex creer_motpasse_valide_pattern()
        {
            // Requires at least 8 characters with at least two digits anywhere, so abcdef12
            // matches and abcdefg1 does not; IgnoreCase changes nothing here.
            return new Regex(@"^(?=.*\d.*\d).{8,}$", RegexOptions.IgnoreCase);
        }
        internal static bool verifier_motpasse_valide(string motpasse_st)
        {
            return motpasse_valide_regex.IsMatch(motpasse_st);
        }
        #endregion
        /*********************************************************************************************************************/
    }
}
