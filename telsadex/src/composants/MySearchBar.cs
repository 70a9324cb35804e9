using Xamarin.Forms;

namespace telsadex.composants
{
    /// <summary>
    /// Barre de recherche des salons de la PageSalonsListe.
    /// </summary>
    public class MySearchBar : SearchBar
    {
    }
}
