/*
 * Represents one salon: contact fields, opening hours and a validation label shown where the name
 * would go. A new instance is cleared to empty strings and a prompt label. Mise_a_jour_salon then
 * fills it from a response record, converting each opening-hours entry, and Dupliquer gives
 * callers shallow copies. Only Nom_st and ValidationSalon_st raise PropertyChanged; the other
 * properties change silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static telsadex.modele.Reponse_salons_salon_cl;

namespace telsadex.modele
{
    public class Salon_cl : INotifyPropertyChanged
    {
        /// <summary>
        /// Prompt placed in ValidationSalon_st while no salon is set; the leading space is part of
        /// the value.
        /// </summary>
        public const string choixsalon_co = " choisir un salon";
        public const string url_map_co = "https://www.google.fr/maps/place/";
        public const string url_rdv_co = "https://rendezvous.salon-booking.example/?ukey=";
        public const string url_actus_co = "https://www.hairsalon-site.example/actualites-coiffure-salon";
        public const string url_avis_co = "https://www.hairsalon-site.example/contact";
        public const string url_faq_co = "https://www.hairsalon-site.example/application-mobile-coiffeur/";


        private string _nom_st;
        private string _validationsalon_st;
        /// <summary>
        /// Typed as object so it can take the response record's id as is; lookups compare it
        /// through ToString.
        /// </summary>
        public object Id_i_st { get; set; }

        public string Nom_st
        {
            get { return _nom_st; }
            set
            {
                _nom_st = value;
                OnPropertyChanged();
            }
        }

        public string Adresse_st { get; set; }
        public string Cp_st { get; set; }
        public string Ville_st { get; set; }
        public string Facebook_st { get; set; }
        public string Site_st { get; set; }
        public string Tel_st { get; set; }
        public List<Horaires_cl> Horaires_li { get; set; }

        public string ValidationSalon_st
        {
            set
            {
                _validationsalon_st = value;
                OnPropertyChanged("ValidationSalon_st");
            }
            get
            {
                return _validationsalon_st;
            }
        }

        public int? Userid_i { get; set; }


        public Salon_cl()
        {
            Effacer_salon();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Effacer_salon()
        {
            Id_i_st = null;
            Nom_st = "";
            Adresse_st = "";
            Cp_st = "";
            Ville_st = "";
            Facebook_st = "";
            Site_st = "";
            Tel_st = "";
            // Hours are reset to null rather than to an empty list, so readers must check for null
            // before iterating.
            Horaires_li = null;
            ValidationSalon_st = choixsalon_co;
            Userid_i = null;
        }

        public object Dupliquer()
        {
            try
            {
                // Shallow copy: Horaires_li and the PropertyChanged handlers are shared with the
                // original, so setting Nom_st on the copy also notifies the original's
                // subscribers, with the copy as sender.
                return MemberwiseClone();
            }
            catch (Exception e)
            {

                throw new Exception("Salon_cl.Dupliquer : " + e.Message);
            }
        }

        public void Mise_a_jour_salon(RSalon_cl salon_obj)
        {
            Id_i_st = salon_obj.id;
            Nom_st = salon_obj.nom;
            Adresse_st = salon_obj.adresse;
            Cp_st = salon_obj.cp;
            Ville_st = salon_obj.ville;
            Facebook_st = salon_obj.facebook;
            Site_st = salon_obj.site;
            Tel_st = salon_obj.tel;
            // The label takes the salon's name here, replacing the prompt set by Effacer_salon.
            ValidationSalon_st = salon_obj.nom;
            // A new list is built on every update, so copies made earlier keep their old hours. A
            // null horaires in the record makes the loop throw.
            Horaires_li = new List<Horaires_cl>();
            foreach (RHoraires_cl h in salon_obj.horaires)
            {
                Horaires_li.Add(new Horaires_cl { Nom_jour_st = h.nom_jour, Statut_int = h.statut,Debut_matin_st=h.debut_matin,Fin_matin_st=h.fin_matin,Debut_apres_midi_st = h.debut_apres_midi, Fin_apres_midi_st = h.fin_apres_midi });
            }
        }
    }
}
