using Xamarin.Forms;

namespace telsadex.composants
{
    /// <summary>
    /// Navigateur web embarqué de la PageWeb.
    /// </summary>
    public class MyWebView : WebView
    {
    }
}
