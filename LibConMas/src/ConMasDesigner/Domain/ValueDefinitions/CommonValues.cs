/*
 * Holds shared lookup tables keyed by strings: language names to culture names for ChangeLanguage,
 * and table column and cluster type names to their display labels. The label tables store
 * functions rather than strings. Each lookup therefore reads the language file in force at that
 * moment, and labels follow a language switch without the tables being rebuilt.
 */
using System;
using System.Collections.Generic;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    public static class CommonValues
    {
        /// <summary>
        /// Keys compare case-sensitively with the default comparer; for example "chinese" maps to
        /// "zh-CN" and "traditionalChinese" to "zh-TW", and only these four names can change the
        /// culture.
        /// </summary>
        public static Dictionary<string, string> LangNameCultureName = new Dictionary<string, string>
        {
            {"japanese","ja"},
            {"english","en"},
            {"chinese","zh-CN"},
            {"traditionalChinese","zh-TW"}
        };
        /// <summary>
        /// Keys are the four table column type names; indexing with any other key throws
        /// KeyNotFoundException, so a fallback needs TryGetValue or ContainsKey.
        /// </summary>
        public static Dictionary<string, Func<string>> TableColumnTypeLocalize = new Dictionary<string, Func<string>>
        {
            {"text",()=>{ return Helpers.CommonObjects.LanguageFile.TableTypeText;} },
            {"numeric",()=>{ return Helpers.CommonObjects.LanguageFile.TableTypeNumeric;} },
            {"date",()=>{ return Helpers.CommonObjects.LanguageFile.TableTypeDate;} },
            {"interval",()=>{ return Helpers.CommonObjects.LanguageFile.TableTypeInterval;} }
        };
        /// <summary>
        /// Keys must match cluster type names exactly as written here, for example "InputNumeric"
        /// or "CalendarDate", and an unlisted name throws KeyNotFoundException on indexing. The
        /// fields are public and mutable, so entries added at runtime are shared by every caller.
        /// </summary>
        public static Dictionary<string, Func<string>> CulsterTypeLocalize = new Dictionary<string, Func<string>>
        {
            {"KeyboardText",()=>{ return Helpers.CommonObjects.LanguageFile.ItemKeyboardText;} },
            {"Handwriting",()=>{ return Helpers.CommonObjects.LanguageFile.ItemHandwriting;} },
            {"Numeric",()=>{ return Helpers.CommonObjects.LanguageFile.ItemNumeric;} },
            {"InputNumeric",()=>{ return Helpers.CommonObjects.LanguageFile.ItemInputNumeric;} },
            {"NumberHours",()=>{ return Helpers.CommonObjects.LanguageFile.ItemNumberHours;} },
            {"Calculate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemCalculate;} },
            {"TimeCalculate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemTimeCalculate;} },
            {"Date",()=>{ return Helpers.CommonObjects.LanguageFile.ItemDate;} },
            {"CalendarDate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemCalendarDate;} },
            {"Time",()=>{ return Helpers.CommonObjects.LanguageFile.ItemTime;} },
            {"Check",()=>{ return Helpers.CommonObjects.LanguageFile.ItemCheck;} },
            {"MultipleChoiceNumber",()=>{ return Helpers.CommonObjects.LanguageFile.ItemMultipleChoiceNumber;} },
            {"MCNCalculate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemMCNCalculate;} },
            {"Select",()=>{ return Helpers.CommonObjects.LanguageFile.ItemSelect;} },
            {"MultiSelect",()=>{ return Helpers.CommonObjects.LanguageFile.ItemMultiSelect;} },
            {"Create",()=>{ return Helpers.CommonObjects.LanguageFile.ItemCreate;} },
            {"Inspect",()=>{ return Helpers.CommonObjects.LanguageFile.ItemInspect;} },
            {"Approve",()=>{ return Helpers.CommonObjects.LanguageFile.ItemApprove;} },
            {"Registration",()=>{ return Helpers.CommonObjects.LanguageFile.ItemRegistration;} },
            {"RegistrationDate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemRegistrationDate;} },
            {"LatestUpdate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemLatestUpdate;} },
            {"LatestUpdateDate",()=>{ return Helpers.CommonObjects.LanguageFile.ItemLatestUpdateDate;} },
            {"QRCode",()=>{ return Helpers.CommonObjects.LanguageFile.ItemQRCode;} },
            {"CodeReader",()=>{ return Helpers.CommonObjects.LanguageFile.ItemCodeReader;} },
            {"Gps",()=>{ return Helpers.CommonObjects.LanguageFile.ItemGps;} },
            {"SelectMaster",()=>{ return Helpers.CommonObjects.LanguageFile.ItemSelectMaster;} },
            {"Action",()=>{ return Helpers.CommonObjects.LanguageFile.ItemAction;} },
            {"LoginUser",()=>{ return Helpers.CommonObjects.LanguageFile.ItemLoginUser;} },
            {"AudioRecording",()=>{ return Helpers.CommonObjects.LanguageFile.ItemAudioRecording;} },
            {"Scandit",()=>{ return Helpers.CommonObjects.LanguageFile.ItemScandit;} },
            {"EdgeOCR",()=>{ return Helpers.CommonObjects.LanguageFile.ItemEdgeOCR;} },
        };
    }
}
