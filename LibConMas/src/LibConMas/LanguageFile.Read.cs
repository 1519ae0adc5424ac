/*
 * 言語ファイル（埋め込みリソース LanguageFile.txt）の読み込み。
 * 1 行が「フィールド名 TAB 日本語 TAB 英語 TAB 中国語 TAB 繁体字中国語」（列の並びは
 * CommonHelperMethods の言語番号と同じ）。言語は UI カルチャから選び、既定は日本語。
 * 訳のない項目はフィールド名（キー）を表示する。WPF を読み込む CommonHelperMethods は使わない。
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LibConMas
{
    public partial class LanguageFile
    {
        private static readonly string[] LanguageColumns = { "japanese", "english", "chinese", "traditionalChinese" };

        private void ReadLanguageFile()
        {
            var table = new Dictionary<string, string[]>();
            var asm = typeof(LanguageFile).Assembly;
            using (var stream = asm.GetManifestResourceStream("LibConMas.Resources.LanguageFile.txt"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            var cells = line.Split('\t');
                            table[cells[0]] = cells;
                        }
                    }
                }
            }

            var culture = CultureInfo.CurrentUICulture;
            string lang = culture.TwoLetterISOLanguageName == "en" ? "english"
                : culture.Name == "zh-TW" || culture.Name.StartsWith("zh-Hant") ? "traditionalChinese"
                : culture.TwoLetterISOLanguageName == "zh" ? "chinese"
                : "japanese";
            int column = System.Array.IndexOf(LanguageColumns, lang) + 1;

            foreach (var field in typeof(LanguageFile).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)))
            {
                string[] row;
                if (table.TryGetValue(field.Name, out row) && row.Length > 1)
                {
                    // その言語の列がなければ日本語の列
                    field.SetValue(this, column < row.Length && row[column] != "" ? row[column] : row[1]);
                }
                else if ((string)field.GetValue(this) == "")
                {
                    field.SetValue(this, field.Name);
                }
            }
            language = lang;
        }
    }
}
