// Stand-in : le démarrage du processus de l'application, qu'Android fait sur un téléphone. Compilé
// dans la tête (telsadex.Droid), il remet la main au système qui lance l'activité MainLauncher.
static class Demarrage
{
    static int Main()
    {
        System.Console.OutputEncoding = System.Text.Encoding.UTF8;
        return Android.App.Telephone_cl.Demarrer(typeof(Demarrage).Assembly);
    }
}
