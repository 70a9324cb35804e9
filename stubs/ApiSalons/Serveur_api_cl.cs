// Stand-in : le serveur de l'API des salons, que l'on ne peut pas joindre d'ici. Il sert sur
// 127.0.0.1 chaque route que l'application appelle, à partir de donnees.json (salons, comptes,
// rendez-vous, remises, versions), et garde ses changements en mémoire tant qu'il tourne.
// Lancement : dotnet ApiSalons.dll [port]  (5080 par défaut).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace ApiSalons
{
    /// <summary>
    /// Serves the app's API routes over HttpListener from one JSON tree loaded from a file, keeping
    /// every change in memory only. Demarrer accepts requests in a background loop and hands each
    /// one to Repondre on the thread pool. Repondre reads the body as a JSON object, or uses an
    /// empty one when the body does not start with a brace. It then calls Traiter under a lock on
    /// the shared tree, so only one request reads or changes the data at a time. Traiter matches
    /// the method plus the path, with numeric segments written as #. Routes used before login check
    /// the group key, and /api/rdv/user/{id} routes check that account's token. Each reply is a
    /// JSON object with a success flag, and any exception thrown while handling a request becomes a
    /// failure reply.
    /// </summary>
    public class Serveur_api_cl
    {
        readonly JsonObject _donnees_obj;
        readonly HttpListener _ecoute_obj = new HttpListener();
        int _derniercompte_i;

        public Serveur_api_cl(string fichier_donnees_st)
        {
            _donnees_obj = JsonNode.Parse(File.ReadAllText(fichier_donnees_st)).AsObject();
            _derniercompte_i = Comptes().Max(compte => (int)compte["user_id"]);
        }

        public static void Main(string[] args)
        {
            int port_i = args.Length > 0 ? int.Parse(args[0]) : 5080;
            new Serveur_api_cl(Path.Combine(AppContext.BaseDirectory, "donnees.json")).Demarrer(port_i);
            Console.WriteLine("API des salons sur http://127.0.0.1:" + port_i);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Demarrer(int port_i)
        {
            _ecoute_obj.Prefixes.Add("http://127.0.0.1:" + port_i + "/");
            _ecoute_obj.Start();
            Task.Run(async () =>
            {
                while (_ecoute_obj.IsListening)
                {
                    HttpListenerContext contexte;
                    try { contexte = await _ecoute_obj.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Repondre(contexte));
                }
            });
        }

        public void Arreter()
        {
            _ecoute_obj.Close();
        }

        void Repondre(HttpListenerContext contexte)
        {
            JsonObject reponse_obj;
            try
            {
                string corps_st = new StreamReader(contexte.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JsonObject corps_obj = corps_st.Trim().StartsWith("{") ? JsonNode.Parse(corps_st).AsObject() : new JsonObject();
                lock (_donnees_obj)
                    reponse_obj = Traiter(contexte.Request.HttpMethod, contexte.Request.Url.AbsolutePath.Trim('/').Split('/'), contexte.Request.Headers["token"], corps_obj);
            }
            catch (Exception ex)
            {
                reponse_obj = Echec("Requête invalide : " + ex.Message);
            }
            byte[] octets_ar = Encoding.UTF8.GetBytes(reponse_obj.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            contexte.Response.ContentType = "application/json; charset=utf-8";
            contexte.Response.OutputStream.Write(octets_ar, 0, octets_ar.Length);
            contexte.Response.Close();
        }

        //************************************************************************ routes
        JsonObject Traiter(string methode_st, string[] chemin_ar, string token_st, JsonObject corps_obj)
        {
            string route_st = methode_st + " " + string.Join("/", chemin_ar.Select(segment => int.TryParse(segment, out _) ? "#" : segment));

            // routes appelées avant la connexion : clé du groupe des comptes mobiles
            if (route_st == "GET api/user/version" || route_st == "POST api/rdv/login" || route_st == "POST api/rdv/user"
                || route_st == "GET api/rdv/salons" || route_st == "POST api/rdv/forgotpassword")
            {
                if (token_st != (string)_donnees_obj["token_groupe"]) return Echec("Accès refusé : clé du groupe inconnue.");
                switch (route_st)
                {
                    case "GET api/user/version": return Succes("versions", _donnees_obj["versions"].DeepClone());
                    case "GET api/rdv/salons": return Succes("salons", _donnees_obj["salons"].DeepClone());
                    case "POST api/rdv/login": return Connecter(Texte(corps_obj, "login"), Texte(corps_obj, "password"));
                    case "POST api/rdv/user": return Creer_compte(corps_obj);
                    default:
                        return Comptes().Any(compte => Identifie(compte, Texte(corps_obj, "login")))
                            ? Succes("message", "Un email de réinitialisation a été envoyé.")
                            : Echec("Aucun compte ne correspond à cet identifiant.");
                }
            }

            if (chemin_ar.Length < 4 || chemin_ar[0] != "api" || chemin_ar[1] != "rdv" || chemin_ar[2] != "user" || !int.TryParse(chemin_ar[3], out int userid_i))
                return Echec("Route inconnue : " + route_st);

            // routes d'un compte : son jeton
            JsonObject compte_obj = Comptes().FirstOrDefault(compte => (int)compte["user_id"] == userid_i);
            if (compte_obj == null || token_st != (string)compte_obj["token"]) return Echec("Votre session a expiré. Veuillez vous reconnecter.");

            switch (route_st)
            {
                case "GET api/rdv/user/#":
                    JsonObject info_obj = Succes("prenom", (string)compte_obj["prenom"]);
                    info_obj["nom"] = (string)compte_obj["nom"];
                    info_obj["genre"] = (int)compte_obj["genre"];
                    info_obj["email"] = (string)compte_obj["email"];
                    info_obj["salons"] = new JsonArray(compte_obj["salon_id"].DeepClone());
                    return info_obj;
                case "GET api/rdv/user/#/rdv":
                    return Succes("rdv", new JsonArray(Lignes("rdv", userid_i).Select(rdv => Sans_user(rdv)).ToArray()));
                case "GET api/rdv/user/#/remises":
                    return Succes("remises", new JsonArray(Lignes("remises", userid_i).Select(remise => Sans_user(remise)).ToArray()));
                case "DELETE api/rdv/user/#/rdv":
                    return Annuler_rdv(userid_i, Texte(corps_obj, "salon_id"), Texte(corps_obj, "rdv_id"));
                case "GET api/rdv/user/#/salon/#/key":
                    return Succes("ukey", (string)_donnees_obj["url_rdv"] + Guid.NewGuid().ToString("N"));
                case "POST api/rdv/user/#/delete":
                    if (!Identifie(compte_obj, Texte(corps_obj, "login")) || (string)compte_obj["password"] != Texte(corps_obj, "password"))
                        return Echec("Identifiant ou mot de passe incorrect.");
                    if (compte_obj["salon_id"].ToString() != Texte(corps_obj, "salon_id"))
                        return Echec("Ce compte n'appartient pas à ce salon.");
                    Comptes_tableau().Remove(compte_obj);
                    foreach (JsonNode ligne in Lignes("rdv", userid_i).Concat(Lignes("remises", userid_i)).ToList())
                        ligne.Parent.AsArray().Remove(ligne);
                    return Succes("message", "Compte supprimé.");
                default:
                    return Echec("Route inconnue : " + route_st);
            }
        }

        // comptes dont l'email ou le mobile est l'identifiant et dont le mot de passe convient
        JsonObject Connecter(string login_st, string password_st)
        {
            JsonObject[] comptes_ar = Comptes().Where(compte => Identifie(compte, login_st) && (string)compte["password"] == password_st).ToArray();
            if (comptes_ar.Length == 0) return Echec("Identifiant ou mot de passe incorrect.");

            JsonObject reponse_obj = Succes("token", (string)comptes_ar[0]["token"]);
            reponse_obj["user_id"] = (int)comptes_ar[0]["user_id"];
            reponse_obj["users"] = new JsonArray(comptes_ar.Select(compte => (JsonNode)new JsonObject
            {
                ["user_id"] = (int)compte["user_id"],
                ["salon_id"] = compte["salon_id"].DeepClone(),
                ["token"] = (string)compte["token"]
            }).ToArray());
            return reponse_obj;
        }

        JsonObject Creer_compte(JsonObject corps_obj)
        {
            foreach (string champ_st in new[] { "nom", "prenom", "email", "mobile", "mdp", "salon" })
                if (string.IsNullOrWhiteSpace(Texte(corps_obj, champ_st))) return Echec("Champ manquant : " + champ_st + ".");
            if (!_donnees_obj["salons"].AsArray().Any(salon => salon["id"].ToString() == Texte(corps_obj, "salon")))
                return Echec("Salon inconnu.");

            _derniercompte_i++;
            Comptes_tableau().Add(new JsonObject
            {
                ["user_id"] = _derniercompte_i,
                ["salon_id"] = int.Parse(Texte(corps_obj, "salon")),
                ["token"] = Guid.NewGuid().ToString("N"),
                ["prenom"] = Texte(corps_obj, "prenom"),
                ["nom"] = Texte(corps_obj, "nom"),
                ["genre"] = int.Parse(Texte(corps_obj, "genre") ?? "1"),
                ["email"] = Texte(corps_obj, "email"),
                ["mobile"] = Texte(corps_obj, "mobile"),
                ["password"] = Texte(corps_obj, "mdp")
            });
            return Connecter(Texte(corps_obj, "mobile"), Texte(corps_obj, "mdp"));
        }

        // un rendez-vous regroupé perd l'id annulé, et disparaît quand il n'en a plus
        JsonObject Annuler_rdv(int userid_i, string salonid_st, string rdvid_st)
        {
            foreach (JsonNode rdv in Lignes("rdv", userid_i).Where(rdv => rdv["salon"].ToString() == salonid_st))
            {
                JsonArray ids_ar = rdv["ids"] as JsonArray;
                JsonNode id = ids_ar?.FirstOrDefault(id_rdv => id_rdv.ToString() == rdvid_st);
                if (rdv["id"]?.ToString() != rdvid_st && id == null) continue;
                ids_ar?.Remove(id);
                if (ids_ar == null || ids_ar.Count == 0) rdv.Parent.AsArray().Remove(rdv);
                return Succes("message", "Rendez-vous annulé.");
            }
            JsonObject echec_obj = Echec(null);
            echec_obj["message"] = "Aucun rendez-vous " + rdvid_st + " dans ce salon.";
            return echec_obj;
        }

        //************************************************************************ outils
        JsonArray Comptes_tableau() => _donnees_obj["comptes"].AsArray();

        JsonObject[] Comptes() => Comptes_tableau().Select(compte => compte.AsObject()).ToArray();

        JsonNode[] Lignes(string table_st, int userid_i) => _donnees_obj[table_st].AsArray().Where(ligne => (int)ligne["user_id"] == userid_i).ToArray();

        static bool Identifie(JsonObject compte_obj, string login_st) => login_st != null && (login_st == (string)compte_obj["email"] || login_st == (string)compte_obj["mobile"]);

        static JsonNode Sans_user(JsonNode ligne)
        {
            JsonObject copie_obj = ligne.DeepClone().AsObject();
            copie_obj.Remove("user_id");
            return copie_obj;
        }

        static string Texte(JsonObject corps_obj, string cle_st) => corps_obj[cle_st]?.ToString();

        static JsonObject Succes(string cle_st, JsonNode valeur) => new JsonObject { ["success"] = true, [cle_st] = valeur };

        static JsonObject Echec(string erreur_st) => new JsonObject { ["success"] = false, ["error"] = erreur_st };
    }
}
