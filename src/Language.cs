/*
 * Loads a language dictionary by parsing Language/<lang>.xaml as XAML. ModeBase.GetLangStrEx falls
 * back to the English dictionary.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace Language
{
    public static class LanguageHelper
    {
        /// <summary>
        /// The dictionary Language/&lt;lang&gt;.xaml beside the assembly.
        /// </summary>
        public static ResourceDictionary GetLanguage(string lang)
        {
            // The file is read again on each call, and a missing file throws.
            using (FileStream stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", lang + ".xaml")))
            {
                return (ResourceDictionary)XamlReader.Load(stream);
            }
        }
    }
}
