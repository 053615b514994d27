using System;
using System.Globalization;
using System.Threading;
using QUARORIO.Tools.Registry;

namespace QUARORIO.CPTypes
{
    /// <summary>
    /// The program language chosen at setup, kept as a number in the registry value "Language"
    /// under SOFTWARE\QUARORIO (local machine). Worker threads call SetThreadLanguage so that their
    /// texts come in that language.
    /// </summary>
    public static class LanguageUtil
    {
        private const string LanguageRegistryPath = "SOFTWARE\\QUARORIO";
        private const string LanguageRegistryName = "Language";

        /// <summary>
        /// Numbers as stored in the registry; the language licences are 11000 plus this number.
        /// The short and lgId names are other spellings of the same languages.
        /// </summary>
        public enum LanguageID
        {
            English = 0,
            German = 1,
            French = 2,
            Italian = 3,
            Japanese = 4,
            Spanish = 5,
            BrazilianPortuguese = 6,
            Chinese = 7,


        }

        public static LanguageID ReadRegistryLanguage()
        {
            string value = RegTool.ReadRegistryStringLocalMachine(LanguageRegistryPath, LanguageRegistryName, "0");
            int language;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out language)
                || !Enum.IsDefined(typeof(LanguageID), language))
            {
                return LanguageID.English;
            }
            return (LanguageID)language;
        }

        /// <summary>
        /// Sets the UI culture of the calling thread only to the registry language.
        /// </summary>
        public static void SetThreadLanguage()
        {
            Thread.CurrentThread.CurrentUICulture = GetCulture(ReadRegistryLanguage());
        }

        private static CultureInfo GetCulture(LanguageID language)
        {
            switch (language)
            {
                case LanguageID.German: return new CultureInfo("de-DE", false);
                case LanguageID.French: return new CultureInfo("fr-FR", false);
                case LanguageID.Italian: return new CultureInfo("it-IT", false);
                case LanguageID.Japanese: return new CultureInfo("ja-JP", false);
                case LanguageID.Spanish: return new CultureInfo("es-ES", false);
                case LanguageID.BrazilianPortuguese: return new CultureInfo("pt-BR", false);
                case LanguageID.Chinese: return new CultureInfo("zh-CN", false);
                default: return new CultureInfo("en-US", false);
            }
        }
    }
}
