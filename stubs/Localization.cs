// Stand-in for the string lookup of the outside library Sytazo.Windows.Localization, which this
// repository does not have: it reads the application's resources.
using System.Windows;

namespace Sytazo.Windows.Localization
{
    public static class Lang
    {
        /// <summary>
        /// The application's string resource of that key, else the key itself.
        /// </summary>
        public static string Get(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}
