// Stand-in : le système Android qui lance l'application. Il crée l'activité MainLauncher de la tête,
// appelle son OnCreate et fait tourner le fil de l'interface jusqu'à la fin de l'entrée standard.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.OS;
using Xamarin.Forms;

namespace Android.App
{
    public static class Telephone_cl
    {
        internal static Fil_ui_cl Fil_ui;

        /// <summary>
        /// Lance l'activité principale de la tête sur le fil courant, qui devient le fil de
        /// l'interface. Rend 0 à la fin de l'entrée, 1 si l'application s'est arrêtée sur une erreur.
        /// </summary>
        public static int Demarrer(Assembly tete_asm)
        {
            Type activite_type = tete_asm.GetTypes().First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity activite_obj = (Activity)Activator.CreateInstance(activite_type);

            Fil_ui = new Fil_ui_cl();
            Ecran_cl.Courant = null;
            SynchronizationContext.SetSynchronizationContext(Fil_ui);
            Fil_ui.Post(_ => activite_obj.Creer(new Bundle()), null);
            return Fil_ui.Boucler();
        }
    }

    /// <summary>
    /// Le fil unique de l'interface : il exécute les tâches postées (suites des gestionnaires
    /// async, BeginInvokeOnMainThread) et, quand l'application n'attend plus rien, affiche l'écran
    /// et lit la commande suivante.
    /// </summary>
    class Fil_ui_cl : SynchronizationContext
    {
        readonly BlockingCollection<Action> _taches = new BlockingCollection<Action>();
        readonly Thread _fil = Thread.CurrentThread;
        // gestionnaires async void en cours (comptés par le SynchronizationContext)
        int _operations_i;

        public bool Est_fil_ui() => Thread.CurrentThread == _fil;

        public override void Post(SendOrPostCallback d, object state) => _taches.Add(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations_i);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations_i);
            Post(_ => { }, null);
        }

        internal int Boucler()
        {
            while (true)
            {
                Action tache;
                if (!_taches.TryTake(out tache))
                {
                    Ecran_cl ecran = Ecran_cl.Courant;
                    bool alerte_bo = ecran != null && ecran.Alerte_en_attente;
                    if (alerte_bo || (Volatile.Read(ref _operations_i) == 0 && ecran != null))
                    {
                        if (alerte_bo) ecran.Afficher_alerte(); else ecran.Afficher();
                        string ligne_st = Console.ReadLine();
                        if (ligne_st == null) return 0;
                        Console.WriteLine("> " + ligne_st);
                        tache = alerte_bo ? () => ecran.Repondre_alerte(ligne_st) : () => ecran.Executer(ligne_st);
                    }
                    else if (!_taches.TryTake(out tache, 100))
                        continue;
                }

                try
                {
                    tache();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("*** L'application s'est arrêtée : " + ex);
                    return 1;
                }
            }
        }
    }
}
