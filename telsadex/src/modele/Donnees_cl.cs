/*
 * Holds the application's shared state: version, user, selected salon, salon list, current message
 * and debug flag. Each of these sits behind a setter that raises PropertyChanged, so bound views
 * refresh when a value is replaced. The constructor gives every object property a fresh instance,
 * so none starts null. A static instance, Current, is built when the type loads, and
 * Recuperer_infos_salon looks salons up in that instance's list and returns a copy.
 */
using telsadex.configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace telsadex.modele
{
    public class Donnees_cl : INotifyPropertyChanged
    {
        Version_appli_cl _version_appli_obj;
        public Version_appli_cl Version_appli_obj
        {
            set
            {
                _version_appli_obj = value;
                OnPropertyChanged("Version_appli_obj");
            }
            get
            {
                return _version_appli_obj;
            }
        }

        User_cl _user_obj;
        public User_cl User_obj
        {
            set
            {
                _user_obj = value;
                OnPropertyChanged("User_obj");
            }
            get
            {
                return _user_obj;
            }
        }

        Salon_cl _salon_obj;
        public Salon_cl Salon_obj
        {
            set
            {
                _salon_obj = value;
                OnPropertyChanged("Salon_obj");
            }
            get
            {
                return _salon_obj;
            }
        }

        /// <summary>
        /// Only assigning a new list raises PropertyChanged; adding or removing salons does not,
        /// because List&lt;T&gt; sends no change events.
        /// </summary>
        List<Salon_cl> _salons_li;
        public List<Salon_cl> Salons_li
        {
            set
            {
                _salons_li = value;
                OnPropertyChanged("Salons_li");
            }
            get
            {
                return _salons_li;
            }
        }

        Message_cl _message_obj;
        public Message_cl Message_obj
        {
            set
            {
                _message_obj = value;
                OnPropertyChanged("Message_obj");
            }
            get
            {
                return _message_obj;
            }
        }

        public bool Debug_bo { set; get; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns early when nothing has subscribed, since invoking a null event would throw.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public Donnees_cl()
        {
            Message_obj = new Message_cl();
            // The debug flag is copied once from the configuration at construction.
            Debug_bo = Configuration_cl.debug_co;
            Version_appli_obj = new Version_appli_cl();
            User_obj = new User_cl();
            Salon_obj = new Salon_cl();
            Salons_li = new List<Salon_cl>();
            
        }


        // -------------------- singleton pattern UNIQUEMNENT POUR STOCKER ET RESTAURER

        static public Donnees_cl Current = new Donnees_cl();

        /// <summary>
        /// Searches Current's list, not this instance's, and compares ids as strings, so an int 5
        /// and a string "5" match. A null argument, or a listed salon with a null id, makes
        /// ToString throw, and the exception is rewrapped keeping only its message.
        /// </summary>
        public Salon_cl Recuperer_infos_salon(object salonid_i_st)
        {
            try
            {
                Salon_cl salon_obj = Donnees_cl.Current.Salons_li.Find(salon => salon.Id_i_st.ToString() == salonid_i_st.ToString());
                if (salon_obj == null)
                {
                    salon_obj = new Salon_cl();
                    salon_obj.Nom_st = Message_cl.saloninconnu_co;
                }
                // Returns a shallow copy: renaming it leaves the list entry unchanged, but its
                // Horaires_li is still shared with that entry.
                return (Salon_cl)salon_obj.Dupliquer();
            }
            catch (Exception e)
            {
                throw new Exception("Donnees_cl.Recuperer_infos_salon : " + e.Message);
            }
        }
    }
}
