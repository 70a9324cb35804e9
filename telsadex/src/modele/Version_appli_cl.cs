/*
 * Checks whether the server advertises a newer build of the app for the current platform, and
 * records the verdict for display. Verifier_version_application_a_jour fetches the version list
 * through Appel_route_version and passes it to Mise_a_jour_info_derniere_version, which fills one
 * Version_cl per platform. It then compares that platform's numbers with the dotted label in
 * Configuration_cl. The verdict goes into Mise_a_jour_st and Message_st on this object and, in
 * parallel, into the shared Donnees_cl.Current.Message_obj. Init_verif_version_appli must run
 * first, as the constructor does, because it creates both Version_cl objects and sets the platform
 * code.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace telsadex.modele
{
    public class Version_appli_cl
    {
        #region proprietes
        /// <summary>
        /// Holds "and", "ios" or an empty string. Any other Device.RuntimePlatform value leaves it
        /// empty, and the check then ends in "echec".
        /// </summary>
        private string _plateforme_st;
        public string Plateforme_st
        {
            get { return _plateforme_st; }
            set { _plateforme_st = value; }
        }

        /// <summary>
        /// Latest Android numbers from the server. Each call to Init_verif_version_appli replaces
        /// this with a fresh object.
        /// </summary>
        private Version_cl _version_and_obj;
        public Version_cl Version_and_obj
        {
            get { return _version_and_obj; }
            set { _version_and_obj = value; }
        }

        private Version_cl _version_ios_obj;
        public Version_cl Version_ios_obj
        {
            get { return _version_ios_obj; }
            set { _version_ios_obj = value; }
        }

        /// <summary>
        /// Verdict of the last check: "aucune", "mineure", "majeure" or "echec". It is an empty
        /// string before any check.
        /// </summary>
        private string _mise_a_jour_st = "";
        public string Mise_a_jour_st
        {
            get { return _mise_a_jour_st; }
            set { _mise_a_jour_st = value; }
        }

        /// <summary>
        /// Text for the verdict. A major update or a failure sets it; a minor update or no update
        /// leaves whatever value it already had.
        /// </summary>
        private string _message_st = "";
        public string Message_st
        {
            get { return _message_st; }
            set { _message_st = value; }
        }
        #endregion

        #region initialisation
        public Version_appli_cl()
        {
            Init_verif_version_appli();
        }

        /// <summary>
        /// Can be called again to reset the object. Doing so discards previously parsed server
        /// numbers along with the verdict.
        /// </summary>
        public void Init_verif_version_appli()
        {
            Plateforme_st = "";
            if (Device.RuntimePlatform == Device.Android)
            {
                Plateforme_st = "and";
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                Plateforme_st = "ios";
            }
            Version_and_obj = new Version_cl();
            Version_ios_obj = new Version_cl();
            Mise_a_jour_st = "";
            Message_st = "";
        }

        /// <summary>
        /// Splits each entry's Version on '.': segment 0 names the platform and segments 1 to 3 are
        /// the major, minor and debug numbers. For example, "ios.3.1.2" sets Version_ios_obj to 3,
        /// 1 and 2 and copies Niveau. Entries with any other prefix are skipped, and a later entry
        /// for the same platform overwrites an earlier one. An empty list returns true and leaves
        /// the objects as Init_verif_version_appli created them.
        /// </summary>
        public bool Mise_a_jour_info_derniere_version(Reponse_version_cl reponse_version_obj)
        {
            try
            {
                // If Versions_li is null, the loop throws here and follows the catch path, just
                // like a malformed entry.
                foreach (Reponse_version_cl.RVersion_cl version_obj in reponse_version_obj.Versions_li)
                {
                    string[] ligne_version_ar = version_obj.Version.Split('.');
                    if (ligne_version_ar[0] == "and")
                    {
                        // For a recognised prefix, a Version with fewer than four segments throws
                        // IndexOutOfRangeException, and a non-numeric segment makes int.Parse
                        // throw FormatException.
                        Version_and_obj.version_majeure_i = int.Parse(ligne_version_ar[1]);
                        Version_and_obj.version_mineure_i = int.Parse(ligne_version_ar[2]);
                        Version_and_obj.version_debug_i = int.Parse(ligne_version_ar[3]);
                        Version_and_obj.niveau_st = version_obj.Niveau;
                    }
                    else if (ligne_version_ar[0] == "ios")
                    {
                        Version_ios_obj.version_majeure_i = int.Parse(ligne_version_ar[1]);
                        Version_ios_obj.version_mineure_i = int.Parse(ligne_version_ar[2]);
                        Version_ios_obj.version_debug_i = int.Parse(ligne_version_ar[3]);
                        Version_ios_obj.niveau_st = version_obj.Niveau;
                    }
                }
                return true;
            }
            catch (Exception except_obj)
            {
                // The state is marked as failed before rethrowing, so Mise_a_jour_st stays "echec"
                // even though the caller receives an exception.
                Mise_a_jour_st = "echec";
                Message_st = telsadex.configuration.Message_cl.erreurverifversionappli_co;
                // Only the message text of the caught exception is kept. The caller's own catch
                // wraps it again, so the final message starts with both method names.
                throw new Exception("Version_appli_cl.Mise_a_jour_info_derniere_version : " + except_obj.Message);
            }
        }

        /// <summary>
        /// Returns true whenever no exception escapes, including every "echec" outcome. Callers
        /// must therefore read Mise_a_jour_st rather than the return value.
        /// </summary>
        public async Task<bool> Verifier_version_application_a_jour()
        {
            // Cleared first so that the shared message holds only what this check records. The
            // "aucune" branches record nothing, so the message stays empty in those cases.
            Donnees_cl.Current.Message_obj.Effacer_message();
            try
            {
                #region récupération de la liste des versions
                Reponse_version_cl reponse_versions_obj = await telsadex.concepteur.Appel_api_hairnet_cl.Appeler_route_version();
                // A null response records the generic failure text with no extra detail appended.
                if (reponse_versions_obj == null)
                {
                    Mise_a_jour_st = "echec";
                    Message_st = telsadex.configuration.Message_cl.erreurverifversionappli_co;
                    Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                        telsadex.configuration.Message_cl.erreurverifversionappli_co, telsadex.configuration.Message_cl.btok_co);
                }
                else if (!reponse_versions_obj.Success_bo)
                {
                    #region echec récupération
                    // Error text supplied by the server takes priority and is stored as is, both
                    // in Message_st and in the shared message.
                    if ((reponse_versions_obj.Error_st != null) && (reponse_versions_obj.Error_st != ""))
                    {
                        Mise_a_jour_st = "echec";
                        Message_st = reponse_versions_obj.Error_st;
                        Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co, reponse_versions_obj.Error_st,
                            telsadex.configuration.Message_cl.btok_co);
                    }
                    else if ((reponse_versions_obj.Message_st != null) && (reponse_versions_obj.Message_st != ""))
                    {
                        // In this branch only the shared message gets the extra status detail;
                        // Message_st keeps the plain generic text.
                        Mise_a_jour_st = "echec";
                        Message_st = telsadex.configuration.Message_cl.erreurverifversionappli_co;
                        Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                            telsadex.configuration.Message_cl.erreurverifversionappli_co +
                                telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_versions_obj.Delstatus_st + " (" + reponse_versions_obj.Message_st + ")"),
                            telsadex.configuration.Message_cl.btok_co);
                    }
                    else
                    {
                        Mise_a_jour_st = "echec";
                        Message_st = telsadex.configuration.Message_cl.erreurverifversionappli_co;
                        Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                            telsadex.configuration.Message_cl.erreurverifversionappli_co +
                                telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_versions_obj.Delstatus_st),
                            telsadex.configuration.Message_cl.btok_co);
                    }
                    #endregion
                }
                else if (!Mise_a_jour_info_derniere_version(reponse_versions_obj))
                {
                    Mise_a_jour_st = "echec";
                    Message_st = telsadex.configuration.Message_cl.erreurverifversionappli_co;
                    Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                        telsadex.configuration.Message_cl.erreurverifversionappli_co +
                            telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_versions_obj.Delstatus_st),
                        telsadex.configuration.Message_cl.btok_co);
                }
                else
                {
                    #region comparaison version
                    // Only the major and then the minor numbers are compared; the debug number
                    // parsed earlier is never used. For example, server 3.0.5 against local 3.0.0
                    // gives "aucune".
                    if (Plateforme_st == "and")
                    {
                        // Splitting "and.3.0.0" gives "and", "3", "0" and "0". Index 1 is the
                        // local major number and index 2 the local minor number.
                        string[] version_ar = telsadex.configuration.Configuration_cl.version_android_technique_co.Split('.');
                        // A higher server major number decides on its own: server 4.0 against
                        // local 3.9 gives "majeure" whatever the minor numbers are.
                        if (Version_and_obj.version_majeure_i > int.Parse(version_ar[1]))
                        {
                            Mise_a_jour_st = "majeure";
                            Message_st = telsadex.configuration.Message_cl.version_and_maj_majeure_reboot_co;
                            Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                                telsadex.configuration.Message_cl.version_and_maj_majeure_co, telsadex.configuration.Message_cl.btok_co);
                        }
                        else if (Version_and_obj.version_majeure_i == int.Parse(version_ar[1]))
                        {
                            if (Version_and_obj.version_mineure_i > int.Parse(version_ar[2]))
                            {
                                Mise_a_jour_st = "mineure";
                                Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                                    telsadex.configuration.Message_cl.version_and_maj_mineure_co, telsadex.configuration.Message_cl.btok_co);
                            }
                            else
                            {
                                Mise_a_jour_st = "aucune";
                            }
                        }
                        else
                        {
                            // A server major number below the local one, for example 2 against 3,
                            // counts as no update rather than an error.
                            Mise_a_jour_st = "aucune";
                        }
                    }
                    else if (Plateforme_st == "ios")
                    {
                        // Same logic as the Android branch, using version_ios_technique_co and
                        // Version_ios_obj.
                        string[] version_ar = telsadex.configuration.Configuration_cl.version_ios_technique_co.Split('.');
                        if (Version_ios_obj.version_majeure_i > int.Parse(version_ar[1]))
                        {
                            Mise_a_jour_st = "majeure";
                            Message_st = telsadex.configuration.Message_cl.version_ios_maj_majeure_reboot_co;
                            Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                                telsadex.configuration.Message_cl.version_ios_maj_majeure_co, telsadex.configuration.Message_cl.btok_co);
                        }
                        else if (Version_ios_obj.version_majeure_i == int.Parse(version_ar[1]))
                        {
                            if (Version_ios_obj.version_mineure_i > int.Parse(version_ar[2]))
                            {
                                Mise_a_jour_st = "mineure";
                                Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                                    telsadex.configuration.Message_cl.version_ios_maj_mineure_co, telsadex.configuration.Message_cl.btok_co);
                            }
                            else
                            {
                                Mise_a_jour_st = "aucune";
                            }
                        }
                        else
                        {
                            Mise_a_jour_st = "aucune";
                        }
                    }
                    else
                    {
                        // Reached when Plateforme_st is empty, meaning the runtime was neither
                        // Android nor iOS.
                        Mise_a_jour_st = "echec";
                        Message_st = telsadex.configuration.Message_cl.erreurverifplateforme_co;
                        Donnees_cl.Current.Message_obj.Enregistrer_message(telsadex.configuration.Message_cl.titreversion_co,
                            telsadex.configuration.Message_cl.erreurverifplateforme_co, telsadex.configuration.Message_cl.btok_co);
                    }
                    #endregion
                }
                #endregion
                return true;
            }
            catch (Exception except_obj)
            {
                // Any exception lands here: from the API call, from
                // Mise_a_jour_info_derniere_version, or from int.Parse on the configured label. On
                // this path the shared message is not updated, so it keeps whatever was recorded
                // before the failure, normally nothing.
                Mise_a_jour_st = "echec";
                Message_st = telsadex.configuration.Message_cl.erreurverifversionappli_co;
                throw new Exception("Version_appli_cl.Verifier_version_application_a_jour : " + except_obj.Message);
            }
        }
        #endregion
    }
}
