/*
 * Wraps an appointment REST API: a static class holds the base addresses and route templates,
 * small body classes are serialized to JSON, and Requete_api_cl sends the requests and
 * deserializes the answers. A caller builds one Requete_api_cl with a route name, a token and the
 * ids that route needs, then calls the matching Requeter method with a base address and a route
 * constant. Each Requeter method adds the token and JSON Accept headers to the instance's
 * HttpClient, fills any {user_id} or {salon_id} placeholder and passes the full address to
 * Appeler_get_post_delete_async, which performs the GET, POST or DELETE. That method reads the
 * shared Donnees_cl.Current state for the debug flag and to record an expired-session message.
 */
using telsadex.outils;
using telsadex.concepteur;
using telsadex.configuration;
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace telsadex.modele
{
    class Api_hairnet_cl
    {
        // TELSADEX_URL_API et TELSADEX_URL_VERSION, si elles sont définies, remplacent ces adresses
        public static readonly string url_base_co = Environment.GetEnvironmentVariable("TELSADEX_URL_API") ?? "https://api.salonbooking.example";//Url core Api Recuperer
        /// <summary>
        /// Both addresses are static readonly, so the environment is read once, when the class is
        /// first initialized; a variable set later in the same run is not picked up.
        /// </summary>
        public static readonly string url_version_co = Environment.GetEnvironmentVariable("TELSADEX_URL_VERSION") ?? "https://version.salonbooking.example";//Url core Api Version
        public const string tokengroupe_co = "YOUR_GROUP_TOKEN";//Cléf d'identification du groupe comptes mobiles

        /// <summary>
        /// Route constants are appended as they are to a base address by the caller, so they start
        /// with a slash while the base addresses end without one.
        /// </summary>
        public const string post_login_co = "/api/rdv/login";

        public const string post_user_co = "/api/rdv/user";

        public const string get_salons_co = "/api/rdv/salons";

        /// <summary>
        /// Placeholders are filled by Requete_api_cl through string.Replace with the ids given to
        /// its constructor; for example, user id 42 turns this route into /api/rdv/user/42.
        /// </summary>
        public const string get_userid_co = "/api/rdv/user/{user_id}";

        public const string get_remises_co = "/api/rdv/user/{user_id}/remises";

        public const string get_rdv_co = "/api/rdv/user/{user_id}/rdv";

        /// <summary>
        /// Same path as get_rdv_co; only the HTTP method differs, DELETE through
        /// Requeter_del_delrdv_async against GET through Requeter_get_rdv_async.
        /// </summary>
        public const string del_rdv_co = "/api/rdv/user/{user_id}/rdv";

        public const string post_mdp_co = "/api/rdv/forgotpassword";

        public const string get_cleconnexion_co = "/api/rdv/user/{user_id}/salon/{salon_id}/key";

        public const string post_deluser_co = "/api/rdv/user/{user_id}/delete";

        /// <summary>
        /// Unlike the other routes this one sits under /api/user instead of /api/rdv.
        /// </summary>
        public const string get_version_co = "/api/user/version";
    }
   
    /// <summary>
    /// Newtonsoft serializes the property names exactly as written, so the login POST body is
    /// {"login":...,"password":...}.
    /// </summary>
    public class Login_param_body_cl
    {
        /// <summary>
        /// Param_body(login_st, password_st)
        /// </summary>
        public string login { get; set; }
        public string password { get; set; }
        public Login_param_body_cl(string login_st, string password_st)
        {
            login = login_st;
            password = password_st;
        }
    }

    /// <summary>
    /// Body for the account creation POST. With default serializer settings the optional fields
    /// left at null are still sent, as "salon":null, "salon_code":null and "facebookkey":null.
    /// salon is typed object, so a number stays a JSON number and a string stays a quoted string.
    /// </summary>
    public class User_param_body_cl
    {
        /// <summary>
        /// Param_body(nom_st, prenom_st, genre_i, email_st, mobile_st, mdp_st, salon_i_st = null, salon_code_i = null, facebookkey_i = null)
        /// </summary>
        public string nom { get; set; }
        public string prenom { get; set; }
        public int genre { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string mdp { get; set; }
        public object salon { get; set; }
        public int? salon_code { get; set; }
        public int? facebookkey { get; set; }
        public User_param_body_cl(string nom_st, string prenom_st, int genre_i, string email_st, string mobile_st, string mdp_st, object salon_i_st=null, int? salon_code_i = default, int? facebookkey_i = default)
        {
            nom = nom_st;
            prenom = prenom_st;
            genre = genre_i;
            email = email_st;
            mobile = mobile_st;
            mdp = mdp_st;
            salon = salon_i_st;
            salon_code = salon_code_i;
            facebookkey = facebookkey_i;
        }
    }
    /// <summary>
    /// Body for the forgotten-password POST, carrying only the login.
    /// </summary>
    public class Mdp_param_body_cl
    {
        public string login { get; set; }
        public Mdp_param_body_cl(string login_st)
        {
            login = login_st;
        }
    }

    /// <summary>
    /// Body sent with the DELETE on del_rdv_co; both ids are strings, so they serialize as quoted
    /// JSON strings even when they hold digits.
    /// </summary>
    public class Delrdv_param_body_cl
    {
        public string salon_id { get; set; }
        public string rdv_id { get; set; }
        public Delrdv_param_body_cl(string salonid_st, string rdvid_st)
        {
            salon_id = salonid_st;
            rdv_id = rdvid_st;
        }
    }
    /// <summary>
    /// Body for the account deletion POST; salon_id is object, so its JSON type follows the value
    /// passed in.
    /// </summary>
    public class Deluser_param_body_cl
    {
        public string login { get; set; }
        public string password { get; set; }
        public object salon_id { get; set; }

        public Deluser_param_body_cl(string login_st, string password_st, object salonid_i_st)
        {
            login = login_st;
            password = password_st;
            salon_id = salonid_i_st;
        }
    }

    /// <summary>
    /// Each instance owns one HttpClient and keeps one route name, one token and the path ids for
    /// that route. Each Requeter method adds the token and Accept headers to that client's default
    /// headers before its call.
    /// </summary>
    public class Requete_api_cl
    {
        /// <summary>
        /// Requete_api_cl(nom_route_st, token_st, user_id_i = 0, salon_id_i_st = null)
        /// </summary>

        HttpClient Restclient_obj;

        /// <summary>
        /// Holds the path ids picked by the constructor; Convert.ToString turns them into the text
        /// put into the route, and a null id becomes empty text.
        /// </summary>
        class Param_url_cl
        {
            public int? User_id_i { get; set; }
            public object Salon_id_i_st { get; set; }//var ToString() admis
        }
        Param_url_cl Param_url_obj;

        string Nom_route_st;
        class Param_header_cl
        {
            public string Token_st { get; set; }
        }
        Param_header_cl Param_header_obj;

        /// <summary>
        /// Only the route names in the switch create Param_url_obj. For any other name, for
        /// instance login or version, it stays null, so that instance suits only the Requeter
        /// methods that fill no placeholder, because the others read Param_url_obj. user_id_i
        /// defaults to 0, which gives /api/rdv/user/0/... when a user route is built without an id.
        /// </summary>
        public Requete_api_cl(string nom_route_st, string token_st, int? user_id_i=0, object salon_id_i_st=null)
        {
            Nom_route_st = nom_route_st;
            Restclient_obj = new HttpClient();
            Param_header_obj = new Param_header_cl { Token_st = token_st };
 
            switch (nom_route_st)
            {
                // These routes need only {user_id}.
                case "userid":
                case "delrdv":
                case "remises":
                case "deluser":
                case "rdv":
                    Param_url_obj = new Param_url_cl { User_id_i = user_id_i };
                    break;
                // salon needs only {salon_id}, which Requeter_get_salon_async substitutes.
                case "salon":
                    Param_url_obj = new Param_url_cl { Salon_id_i_st = salon_id_i_st };
                    break;
                // clerdv needs both ids, matching the two placeholders of get_cleconnexion_co.
                case "clerdv":
                    Param_url_obj = new Param_url_cl { User_id_i = user_id_i,
                                                       Salon_id_i_st = salon_id_i_st
                    };
                    break;
            }
        }

        /// <summary>
        /// Sends one request and deserializes the body into T. typeappel_st must be get, post or
        /// delete; any other value returns null without sending anything. The address must be
        /// absolute, because the client has no BaseAddress and the delete branch builds a Uri from
        /// it directly. Any exception is rethrown as a plain Exception whose message is prefixed
        /// with this method's name, and the finally block disposes the response whenever one was
        /// received.
        /// </summary>
        async private Task<T> Appeler_get_post_delete_async<T>(string typeappel_st, string requesturi_st, string param_body_json_st = "") where T : class
           {
            string responsestatus_st="";
            T obj_retour = null;
            HttpResponseMessage response = null;
            try
            {
                // The Requeter methods add the header before calling here, so this sees the token
                // given to the constructor. When it is empty, a message is recorded through
                // Donnees_cl and a built JSON with success false and an error text is deserialized
                // into T instead of calling the API.
                if (Restclient_obj.DefaultRequestHeaders.TryGetValues("token", out var loToken) && loToken != null && loToken.FirstOrDefault() == "")
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreparametrecompte_co, Message_cl.erreurtokenexpire_co, Message_cl.btok_co);
                    return JsonConvert.DeserializeObject<T>(new StringBuilder()
                        .Append("{\"success\": false,")
                        .Append("\"error\": \"Votre session a expiré. Veuillez vous reconnecter.\"")
                        .Append("}")
                        .ToString());
                }

                switch (typeappel_st)
                {
                    case "get":
                        response = await Restclient_obj.GetAsync(requesturi_st);
                        break;
                    case "delete":
                    // HttpClient.DeleteAsync takes no content, so an HttpRequestMessage is built
                    // to send the JSON body with DELETE.
                    var request = new HttpRequestMessage()
                    {
                        Content = new StringContent(param_body_json_st, Encoding.UTF8, "application/json"),
                        Method = HttpMethod.Delete,
                        RequestUri = new Uri(requesturi_st)
                    };
                        response = await Restclient_obj.SendAsync(request);
                        break;
                    case "post":
                        // POST and DELETE send param_body_json_st as UTF-8 application/json; GET
                        // ignores it.
                        response = await Restclient_obj.PostAsync(requesturi_st, new StringContent(param_body_json_st, Encoding.UTF8, "application/json"));
                        break;
                    default:
                        return obj_retour;
                }
                
                // The body is read whatever the status code, and the status is not checked, so an
                // error status with a JSON body is deserialized the same way as a success.
                var contenu_st = await response.Content.ReadAsStringAsync();

                // In debug mode the HTTP status is injected as "delstatus". For example
                // {"success":true} becomes {"delstatus":"200 OK","success":true}. A body that
                // does not start with "{" is replaced entirely by the status or the HTML error.
                if (Donnees_cl.Current.Debug_bo)
                {//Ajouter le statut http au contenu retourné
                    // For example, a 404 with reason Not Found gives "delstatus":"404 Not Found".
                    responsestatus_st = "\"delstatus\":\"" + ((int)response.StatusCode).ToString() + " " + response.ReasonPhrase + "\"";
                    // This test runs before the HTML test, so a JSON object that mentions
                    // <!DOCTYPE html> in a value is kept and only gets the status added. A JSON
                    // array or a body with leading whitespace does not start with { and falls to
                    // the branches below.
                    if (contenu_st.StartsWith("{"))
                    {
                        contenu_st = contenu_st.Insert(1, $@"{responsestatus_st},");
                    }
                    else if (contenu_st.IndexOf(@"<!DOCTYPE html>", 0) != -1)
                    {//Si erreur exception api : retour message erreur sous la forme page html !! non mis en forme pour bind
                        contenu_st = "{" + responsestatus_st + @",""error"":""Traitement impossible (erreur retour api : message page html retourné) : merci de prévenir le salon si ce disfonctionnement persiste.""}";
                    }
                    else
                    {
                        // Any other body, including an empty one, is dropped and only the status
                        // is kept.
                        contenu_st = "{" + responsestatus_st + "}";
                    }
                }

                //Utiliser le DateTimeConverter modifier pour les valeurs null et NotNull
                var isodatetimeconverter_obj = new IsoDateTimeConverterNull_cl
                {
                    DateTimeFormat = "yyyy-MM-dd"
                };
                // Dates are parsed by IsoDateTimeConverterNull_cl with the yyyy-MM-dd format set
                // just above.
                obj_retour = JsonConvert.DeserializeObject<T>(contenu_st, isodatetimeconverter_obj);
            }
            catch (Exception exception_obj)
            {
                // responsestatus_st is still empty when the failure came before a status was
                // built, for example a network error during the send. Quotes in the exception text
                // are escaped so the built JSON stays valid.
                if (responsestatus_st == "" && Donnees_cl.Current.Debug_bo)
                {
                    responsestatus_st = "\"delstatus\":\"" + exception_obj.Message.Replace("\"", "\\\"") + "\"";
                    obj_retour = JsonConvert.DeserializeObject<T>("{" + responsestatus_st + "}");
                }
                // Messages stack with the caller's prefix: a failure inside Requeter_get_rdv_async
                // surfaces as "Requete_api_cl.Requeter_get_rdv_async :
                // Requete_api_cl.Appeler_get_post_delete_async : " followed by the original
                // message.
                throw new Exception("Requete_api_cl.Appeler_get_post_delete_async : " + exception_obj.Message);
            }
            finally
            {
                // response stays null when the send failed, and also for the expired-token and
                // unknown-type returns.
                if (response != null)
                {
                    response.Dispose();
                }
            }
            return obj_retour;
        }

        /// <summary>
        /// Posts the serialized login body to url_base_st + url_route_st. It fills no placeholder,
        /// so it works on an instance built with any route name.
        /// </summary>
        async public Task<Reponse_login_user_cl> Requeter_post_login_async(string url_base_st, string url_route_st, Login_param_body_cl login_param_body_obj)
        {
            Reponse_login_user_cl reponse_obj;
            try
            {
                var param_body_json_st = JsonConvert.SerializeObject(login_param_body_obj);

                // The headers go on the client's defaults, so they travel with the request sent by
                // Appeler_get_post_delete_async and are what its empty-token check inspects.
                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_login_user_cl>("post", (url_base_st + url_route_st), param_body_json_st);
            }
            catch (Exception ex)
            {
                    throw new Exception("Requete_api_cl.Requeter_post_login_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Same flow as the login call, with User_param_body_cl serialized as the body.
        /// </summary>
        async public Task<Reponse_login_user_cl> Requeter_post_user_async(string url_base_st, string url_route_st, User_param_body_cl user_param_body_obj)
        {//Rappel urlroute à "" car url déjà dans urlbase
            Reponse_login_user_cl reponse_obj;
            try
            {
                var param_body_json_st = JsonConvert.SerializeObject(user_param_body_obj);

                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_login_user_cl>("post", (url_base_st + url_route_st), param_body_json_st);
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_post_user_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// GET with url_route_st used as given; no path ids are read.
        /// </summary>
        async public Task<Reponse_salons_salon_cl> Requeter_get_salons_async(string url_base_st, string url_route_st)
        {//On peut envoyer parametres dans attribut header
            Reponse_salons_salon_cl reponse_obj;
            try
            {

                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_salons_salon_cl>("get", (url_base_st + url_route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_salons_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Needs an instance built with a route name that creates Param_url_obj with User_id_i,
        /// such as userid; otherwise the dereference below throws and the error comes back wrapped.
        /// </summary>
        async public Task<Reponse_userid_cl> Requeter_get_userid_async(string url_base_st, string url_route_st)
        {
            Reponse_userid_cl reponse_obj;
            try
            {
                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // For example, User_id_i 42 turns /api/rdv/user/{user_id} into /api/rdv/user/42.
                string route_st = url_route_st.Replace("{user_id}", Convert.ToString(Param_url_obj.User_id_i));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_userid_cl>("get", (url_base_st + route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_userid_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Same flow as Requeter_get_userid_async, aimed at the discounts route of get_remises_co.
        /// </summary>
        async public Task<Reponse_remises_cl> Requeter_get_remises_async(string url_base_st, string url_route_st)
        {
            Reponse_remises_cl reponse_obj;
            try
            {
                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                
                string route_st = url_route_st.Replace("{user_id}", Convert.ToString(Param_url_obj.User_id_i));
                
                reponse_obj = await Appeler_get_post_delete_async<Reponse_remises_cl>("get", (url_base_st + route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_remises_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Same flow as Requeter_get_userid_async, aimed at the appointment list of get_rdv_co.
        /// </summary>
        async public Task<Reponse_rdv_cl> Requeter_get_rdv_async(string url_base_st, string url_route_st)
        {
            Reponse_rdv_cl reponse_obj;
            try
            {
                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                string route_st = url_route_st.Replace("{user_id}", Convert.ToString(Param_url_obj.User_id_i));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_rdv_cl>("get", (url_base_st + route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_rdv_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// DELETE with a body: the salon and appointment ids travel in the JSON, and only the user
        /// id goes in the path.
        /// </summary>
        async public Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Requeter_del_delrdv_async(string url_base_st, string url_route_st, Delrdv_param_body_cl delrdv_param_body_obj)
        {
            Reponse_delrdv_clerdv_mdp_deluser_cl reponse_obj;
            try
            {
                var param_body_json_st = JsonConvert.SerializeObject(delrdv_param_body_obj);

                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var route_st = url_route_st.Replace("{user_id}", Convert.ToString(Param_url_obj.User_id_i));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_delrdv_clerdv_mdp_deluser_cl>("delete", (url_base_st + route_st), param_body_json_st);
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_del_delrdv_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Needs an instance built with clerdv so that both ids are set.
        /// </summary>
        async public Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Requeter_get_clerdv_async(string url_base_st, string url_route_st)
        {
            Reponse_delrdv_clerdv_mdp_deluser_cl reponse_obj;
            try
            {
                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var route_st_r = url_route_st.Replace("{user_id}", Convert.ToString(Param_url_obj.User_id_i));
                // Placeholders are filled in turn; for example, user 42 and salon 7 give
                // /api/rdv/user/42/salon/7/key, and a string salon id is inserted as written.
                var route_st = route_st_r.Replace("{salon_id}", Convert.ToString(Param_url_obj.Salon_id_i_st));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_delrdv_clerdv_mdp_deluser_cl>("get", (url_base_st + route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_clerdv_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Posts only the login; it fills no placeholder, so any route name works.
        /// </summary>
        async public Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Requeter_post_mdp_async(string url_base_st, string url_route_st, Mdp_param_body_cl mdp_param_body_obj)
        {
            Reponse_delrdv_clerdv_mdp_deluser_cl reponse_obj;
            try
            {
                var param_body_json_st = JsonConvert.SerializeObject(mdp_param_body_obj);

                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_delrdv_clerdv_mdp_deluser_cl>("post", (url_base_st + url_route_st), param_body_json_st);
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_post_mdp_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Needs an instance built with salon or clerdv so Salon_id_i_st is set. If the route
        /// passed has no {salon_id}, Replace leaves it unchanged and it is used as is.
        /// </summary>
        async public Task<Reponse_salons_salon_cl> Requeter_get_salon_async(string url_base_st, string url_route_st)
        {//On peut envoyer parametres dans attribut header
            Reponse_salons_salon_cl reponse_obj;
            try
            {

                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var route_st = url_route_st.Replace("{salon_id}", Convert.ToString(Param_url_obj.Salon_id_i_st));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_salons_salon_cl>("get", (url_base_st + route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_salon_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// Uses POST, not DELETE, on the user's delete route, with the credentials and salon id in
        /// the body and the user id in the path.
        /// </summary>
        async public Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Requeter_post_deluser_async(string url_base_st, string url_route_st, Deluser_param_body_cl deluser_param_body_obj)
        {
            Reponse_delrdv_clerdv_mdp_deluser_cl reponse_obj;
            try
            {
                var param_body_json_st = JsonConvert.SerializeObject(deluser_param_body_obj);

                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var route_st = url_route_st.Replace("{user_id}", Convert.ToString(Param_url_obj.User_id_i));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_delrdv_clerdv_mdp_deluser_cl>("post", (url_base_st + route_st), param_body_json_st);
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_post_deluser_async : " + ex.Message);
            }
            return reponse_obj;
        }

        /// <summary>
        /// GET with no path ids; the base passed decides which host answers, for example
        /// url_version_co + get_version_co.
        /// </summary>
        async public Task<Reponse_version_cl> Requeter_get_version_async(string url_base_st, string url_route_st)
        {
            Reponse_version_cl reponse_obj;
            try
            {
                Restclient_obj.DefaultRequestHeaders.Add("token", Param_header_obj.Token_st);
                Restclient_obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                reponse_obj = await Appeler_get_post_delete_async<Reponse_version_cl>("get", (url_base_st + url_route_st));
            }
            catch (Exception ex)
            {
                throw new Exception("Requete_api_cl.Requeter_get_version_async : " + ex.Message);
            }
            return reponse_obj;
        }
    }
}
