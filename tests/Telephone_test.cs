using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using ApiSalons;
using telsadex.modele;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace telsadex.Tests
{
    /// <summary>
    /// Le téléphone d'un test : l'application démarrée par MainActivity sur la console du stand-in,
    /// dont le test tient l'entrée et la sortie, face à l'API des salons (stand-in) partie de
    /// donnees.json. Chaque instance repart comme un nouveau processus, avec son coffre sécurisé.
    /// </summary>
    sealed class Telephone_test : TextReader
    {
        readonly BlockingCollection<string> _lignes_bc = new BlockingCollection<string>();
        readonly SemaphoreSlim _lecture = new SemaphoreSlim(0);
        readonly StringWriter _sortie = new StringWriter();
        readonly Thread _fil;
        Serveur_api_cl _serveur;
        static bool _deja_demarre_bo;
        static readonly int _port_i = Port_libre();

        static Telephone_test()
        {
            Environment.SetEnvironmentVariable("TELSADEX_URL_API", "http://127.0.0.1:" + _port_i);
            Environment.SetEnvironmentVariable("TELSADEX_URL_VERSION", "http://127.0.0.1:" + _port_i);
        }

        /// <summary>Fichier du coffre sécurisé (identifiants gardés pour la connexion automatique).</summary>
        public string Coffre_st { get; }

        /// <summary>Ce que le téléphone a écrit depuis la dernière commande.</summary>
        public string Ecran { get; private set; }

        /// <param name="donnees">changements des données de l'API pour ce test</param>
        /// <param name="coffre_st">coffre d'un démarrage précédent, sinon un coffre vide</param>
        public Telephone_test(Action<JsonObject> donnees = null, string coffre_st = null)
        {
            Demarrer_api(donnees);

            Coffre_st = coffre_st ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            Environment.SetEnvironmentVariable("TELSADEX_SECURESTORAGE", Coffre_st);

            // un nouveau processus repartirait de données vides (le premier démarrage les crée)
            if (_deja_demarre_bo) Donnees_cl.Current = new Donnees_cl();
            _deja_demarre_bo = true;
            Console.SetIn(this);
            Console.SetOut(_sortie);
            _fil = new Thread(() => { Telephone_cl.Demarrer(typeof(telsadex.Droid.MainActivity).Assembly); _lecture.Release(); });
            _fil.Start();
            Attendre();
        }

        /// <summary>Redémarre l'API des salons à partir de donnees.json changé (ce que le serveur aurait changé de son côté).</summary>
        public void Demarrer_api(Action<JsonObject> donnees)
        {
            _serveur?.Arreter();
            JsonObject donnees_obj = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "donnees.json"))).AsObject();
            donnees?.Invoke(donnees_obj);
            string fichier_st = Path.GetTempFileName();
            File.WriteAllText(fichier_st, donnees_obj.ToJsonString());
            _serveur = new Serveur_api_cl(fichier_st);
            File.Delete(fichier_st);
            _serveur.Demarrer(_port_i);
        }

        public override string ReadLine()
        {
            _lecture.Release();
            return _lignes_bc.TryTake(out string ligne_st, Timeout.Infinite) ? ligne_st : null;
        }

        public string Taper(string commande_st)
        {
            _sortie.GetStringBuilder().Clear();
            _lignes_bc.Add(commande_st);
            Attendre();
            return Ecran;
        }

        /// <summary>Touche l'élément dont le texte suit le numéro à l'écran (le dernier s'il y en a plusieurs).</summary>
        public string Toucher(string texte_st) => Taper(Numero(texte_st));

        /// <summary>Tape la valeur dans la saisie (ou la liste déroulante) dont le texte est donné.</summary>
        public string Saisir(string texte_st, string valeur_st) => Taper(Numero(texte_st) + " " + valeur_st);

        /// <summary>Ouvre une page sur le fil de l'interface, comme une navigation de l'application.</summary>
        public string Ouvrir(Func<Page> page)
        {
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushAsync(page(), false));
            return Taper("");
        }

        string Numero(string texte_st)
        {
            MatchCollection trouves = Regex.Matches(Ecran, @"\[(\d+)\] (?:[^\n\[]*?|\[)" + Regex.Escape(texte_st));
            Assert.True(trouves.Count > 0, "« " + texte_st + " » n'est pas à l'écran :\n" + Ecran);
            return trouves[trouves.Count - 1].Groups[1].Value;
        }

        void Attendre()
        {
            Assert.True(_lecture.Wait(TimeSpan.FromSeconds(60)), "le téléphone ne répond plus :\n" + _sortie);
            Ecran = _sortie.ToString();
        }

        static int Port_libre()
        {
            TcpListener ecoute = new TcpListener(IPAddress.Loopback, 0);
            ecoute.Start();
            int port_i = ((IPEndPoint)ecoute.LocalEndpoint).Port;
            ecoute.Stop();
            return port_i;
        }

        protected override void Dispose(bool disposing)
        {
            _lignes_bc.CompleteAdding();
            _fil.Join(TimeSpan.FromSeconds(10));
            _serveur.Arreter();
            Console.SetIn(new StreamReader(Console.OpenStandardInput()));
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
    }
}
