// Stand-in : les membres de Xamarin.Essentials que l'application appelle, joués sur un ordinateur.
// Le coffre sécurisé est un fichier (TELSADEX_SECURESTORAGE le déplace) ; le composeur et le partage
// écrivent ce que le téléphone composerait ou partagerait.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Does nothing in this stub, whereas Xamarin.Essentials keeps the activity for its later
        /// calls.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values sit in a plain JSON file, where Xamarin.Essentials keeps them encrypted on the
        /// device.
        /// </summary>
        static string Fichier() => Environment.GetEnvironmentVariable("TELSADEX_SECURESTORAGE") ?? Path.Combine(AppContext.BaseDirectory, "securestorage.json");

        static Dictionary<string, string> Lire()
        {
            return File.Exists(Fichier()) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Fichier())) : new Dictionary<string, string>();
        }

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(Lire().TryGetValue(key, out string valeur) ? valeur : null);
        }

        public static Task SetAsync(string key, string value)
        {
            Dictionary<string, string> valeurs = Lire();
            valeurs[key] = value;
            File.WriteAllText(Fichier(), JsonSerializer.Serialize(valeurs));
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            Dictionary<string, string> valeurs = Lire();
            bool retire_bo = valeurs.Remove(key);
            File.WriteAllText(Fichier(), JsonSerializer.Serialize(valeurs));
            return retire_bo;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number)) throw new ArgumentNullException(nameof(number));
            Console.WriteLine("[téléphone] appel du " + number);
        }
    }

    public class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[téléphone] partage \"" + request.Title + "\" : " + request.Text);
            return Task.CompletedTask;
        }
    }
}
