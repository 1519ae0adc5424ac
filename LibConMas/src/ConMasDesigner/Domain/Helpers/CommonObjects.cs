/*
 * Holds process-wide lookups that the static constructor builds once: the current language
 * resource object and, for eight enum types, a table from each enum value to its display texts.
 * Display texts come from a resource table named after the enum type. When the table has no row
 * for a value, the value's own name is used, so every value of a registered enum always has at
 * least one text.
 */
using ConMasDesigner.Domain.Enums;
using LibConMas;
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;
using System.Resources;

namespace ConMasDesigner.Domain.Helpers
{
    public static class CommonObjects
    {
        /// <summary>
        /// Definition of multi language resources
        /// </summary>
        private static LanguageFile _LanguageFile;

        public static Dictionary<Type, Dictionary<Enum, string[]>> EnumStringDictionary;

        /// <summary>
        /// Multi-language resource file
        /// </summary>
        public static LanguageFile LanguageFile
        {
            get 
            {
                return _LanguageFile;
            }         
        }

        /// <summary>
        /// Replaces only the language object; EnumStringDictionary keeps the texts loaded by the
        /// static constructor.
        /// </summary>
        public static void ReloadLanguage()
        {
            _LanguageFile = new LanguageFile();
        }

        /// <summary>
        /// Get language specified
        /// </summary>
        public static string Language
        {
            get
            {
                // Read from the shared configuration on every access and not cached here.
                return LibConMasConfig.Instance.Language;
            }
        }

        static CommonObjects()
        {
            _LanguageFile = new LanguageFile();

            EnumStringDictionary = null;
            // Each registered enum type is a key, so registering the same type twice would make
            // Dictionary.Add throw.
            EnumStringDictionary = new Dictionary<Type, Dictionary<Enum, string[]>>();

            AddEnumStringDictionary(typeof(ReadingCategory));
            AddEnumStringDictionary(typeof(CharacterType));
            AddEnumStringDictionary(typeof(EncodingType));
            AddEnumStringDictionary(typeof(DelimiterType));
            AddEnumStringDictionary(typeof(TimeDirection));
            AddEnumStringDictionary(typeof(TimeUnit));
            AddEnumStringDictionary(typeof(ClusterType));
            AddEnumStringDictionary(typeof(ReadingMode));
        }

        private static void AddEnumStringDictionary(Type enumType)
        {
            var enumItemList = Enum.GetValues(enumType);
            var coverterDictionary = new Dictionary<Enum, string[]>();

            /*Resource table loading*/
            var stringDictionary = CommonHelperMethods.ResourceTSVtoKeyValueArray($"{enumType.Name}.txt");

            foreach (Enum enumItem in enumItemList)
            {
                string key = enumItem.ToString();

                string[] displayValue = null;
                //Priority is 1.Resource table 2.Enum name
                if (stringDictionary.ContainsKey(key))
                {
                    //Resource table
                    displayValue = stringDictionary[key];
                }
                else
                {
                    //Enum name
                    displayValue = new string[] { key };
                }

                coverterDictionary.Add(enumItem, displayValue);
            }

            EnumStringDictionary.Add(enumType, coverterDictionary);
        }
    }
}
