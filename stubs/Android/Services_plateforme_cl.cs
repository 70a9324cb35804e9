// Stand-in : les services que le moteur de rendu Android fournit à Xamarin.Forms (Device.PlatformServices).
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.App
{
    /// <summary>
    /// Answers Xamarin.Forms platform queries for a console run: the Android platform name,
    /// UI-thread checks and posting through Fil_ui_cl, and fixed named sizes.
    /// </summary>
    class Services_plateforme_cl : IPlatformServices
    {
        readonly Fil_ui_cl _fil_ui;

        public Services_plateforme_cl(Fil_ui_cl fil_ui)
        {
            _fil_ui = fil_ui;
        }

        public string RuntimePlatform => Device.Android;

        public bool IsInvokeRequired => !_fil_ui.Est_fil_ui();

        /// <summary>
        /// The theme is fixed to Light here, whereas Android reports the device's light or dark
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _fil_ui.Post(_ => action(), null);
        }

        // tailles en points d'un téléphone Android
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public Ticker CreateTicker() => new Ticker_cl();

        // la console n'a pas de mise en page : chaque vue garde une taille fixe
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(100, 40));
        }

        // minuteries, images distantes, cache et liens externes : l'application ne s'en sert pas
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();

        // pas d'animation sur une console
        class Ticker_cl : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
