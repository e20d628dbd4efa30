using System.Windows;

namespace LangStrResource
{
    public class ModeBase
    {
        /// <summary>
        /// The string for prefix + key from the application's resources, else from the English
        /// dictionary, else the key itself.
        /// </summary>
        public static string GetLangStrEx(string prefix, string key)
        {
            string resourceKey = prefix + key;
            if (Application.Current?.TryFindResource(resourceKey) is string text)
            {
                return text;
            }
            ResourceDictionary english = Language.LanguageHelper.GetLanguage("en");
            return english.Contains(resourceKey) ? english[resourceKey].ToString() : key;
        }
    }
}
