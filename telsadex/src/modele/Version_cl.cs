/*
 * Holds an application version as nullable major, minor and debug numbers, plus a level string.
 */
namespace telsadex.modele
{
    public class Version_cl
    {
        #region constructeurs

        public Version_cl()
        {
        }

        #endregion

        #region propriétés

        public int? version_majeure_i { get; set; }
        public int? version_mineure_i { get; set; }
        public int? version_debug_i { get; set; }
        public string niveau_st { get; set; }

        #endregion
    }
}
