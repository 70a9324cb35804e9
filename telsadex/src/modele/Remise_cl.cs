/*
 * Plain data holder for one remise: salon id, name and phone, wording, value, titles, optional
 * activation and end dates, and two barcode strings.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace telsadex.modele
{
    public class Remise_cl
    {
        /// <summary>
        /// Typed object like RRemise_cl.salon, so a numeric or string id fits.
        /// </summary>
        public Object Salonid_i_st { get; set; }
        public string SalonNom_st { get; set; }
        public string SalonTel_st { get; set; }
        public string Libelle_st { get; set; }
        public string Valeur_st { get; set; }
        /// <summary>
        /// String here, where RRemise_cl.type_valeur is int?.
        /// </summary>
        public string TypeValeur_st { get; set; }
        public string TitrePrincipal_st { get; set; }
        public string TitreSecondaire_st { get; set; }
        public string TexteComplementaire_st { get; set; }
        public DateTime? DateActivation_dt { get; set; }
        public DateTime? DateFin_dt { get; set; }
        public string CodeBarre_st { get; set; }
        public string CodeBarre_im_st { get; set; }
    }
}
