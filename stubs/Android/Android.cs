// Stand-in : les quelques types d'Android (Mono.Android) que la tête de l'application appelle.
// Aucun Android ne tourne ici ; Telephone_cl joue le rôle du système qui crée l'activité.
using System;

namespace Android.OS
{
    /// <summary>État sauvegardé d'une activité ; toujours vide au premier lancement.</summary>
    public class Bundle
    {
    }
}

namespace Android.App
{
    /// <summary>Déclare une activité ; MainLauncher désigne celle que le lanceur démarre.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    /// <summary>Écran d'une application Android.</summary>
    public class Activity
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        // appelé par le système (ici Telephone_cl) à la création de l'activité
        internal void Creer(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Runtime
{
    /// <summary>Met à jour les identifiants des ressources générées ; rien à faire hors d'un APK.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
