/*
 * セクション・キー・値の三層で設定を保持し、XML ファイル（または TextReader/TextWriter）に読み書きする。
 * 値は TypeConverter の不変カルチャ文字列で保存する。UseSignature のときは全レコードから
 * LibTelmeLio.Utility.Signature で求めた署名を付け、読み込み時に署名が合わなければ Load は false を返す。
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LibTelmeLio.Utility;

namespace LibConMas.Utility
{
    public class IniXml
    {
        private const string RootName = "IniXml";
        private const string SectionName = "Section";
        private const string RecordName = "Record";
        private const string SignatureName = "signature";

        private readonly List<Pair<string, List<Pair<string, string>>>> sections = new List<Pair<string, List<Pair<string, string>>>>();

        /// <summary>
        /// 保存時に署名を付けるか
        /// </summary>
        public bool UseSignature { get; set; }

        private List<Pair<string, string>> FindSection(string section, bool create)
        {
            var found = sections.FirstOrDefault(s => s.First == section);
            if (found == null && create)
            {
                found = new Pair<string, List<Pair<string, string>>>(section, new List<Pair<string, string>>());
                sections.Add(found);
            }
            return found == null ? null : found.Second;
        }

        private bool TryGetText(string section, string key, out string text)
        {
            text = null;
            var records = FindSection(section, false);
            var record = records == null ? null : records.FirstOrDefault(r => r.First == key);
            if (record == null)
            {
                return false;
            }
            text = record.Second;
            return true;
        }

        private static T FromText<T>(string text)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)text;
            }
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
        }

        /// <summary>
        /// 値を設定します（同じキーは上書き）
        /// </summary>
        public void Put<T>(string section, string key, T value)
        {
            string text = value == null ? "" : TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
            var records = FindSection(section, true);
            var record = records.FirstOrDefault(r => r.First == key);
            if (record == null)
            {
                records.Add(new Pair<string, string>(key, text));
            }
            else
            {
                record.Second = text;
            }
        }

        /// <summary>
        /// キーがあれば value に読み込みます。なければ value はそのまま
        /// </summary>
        public void GetTo<T>(string section, string key, ref T value)
        {
            string text;
            if (TryGetText(section, key, out text))
            {
                value = FromText<T>(text);
            }
        }

        /// <summary>
        /// キーの値を返します。なければ defaultValue
        /// </summary>
        public T Get<T>(string section, string key, T defaultValue)
        {
            GetTo(section, key, ref defaultValue);
            return defaultValue;
        }

        /// <summary>
        /// 必須キーの値を返します。なければ例外
        /// </summary>
        public T MustGet<T>(string section, string key)
        {
            string text;
            if (!TryGetText(section, key, out text))
            {
                throw new KeyNotFoundException(string.Format("{0}/{1} is not found", section, key));
            }
            return FromText<T>(text);
        }

        public string MustGet(string section, string key)
        {
            return MustGet<string>(section, key);
        }

        /// <summary>
        /// セクションのレコード（キーと値の文字列）を返します
        /// </summary>
        public IEnumerable<Pair<string, string>> GetSectionRecords(string section)
        {
            var records = FindSection(section, false);
            return records == null ? Enumerable.Empty<Pair<string, string>>() : records.ToList();
        }

        private string Sign()
        {
            var signature = new Signature();
            foreach (var section in sections)
            {
                signature.Add(section.First);
                foreach (var record in section.Second)
                {
                    signature.Add(record.First);
                    signature.Add(record.Second);
                }
            }
            return signature.Sum;
        }

        /// <summary>
        /// ファイルから読み込みます。ファイルがない、または不正な場合は false
        /// </summary>
        public bool Load(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            using (var reader = new StreamReader(fileName, System.Text.Encoding.UTF8))
            {
                return Load(reader);
            }
        }

        public bool Load(TextReader reader)
        {
            XDocument doc;
            try
            {
                doc = XDocument.Load(reader);
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            if (doc.Root == null || doc.Root.Name != RootName)
            {
                return false;
            }
            sections.Clear();
            foreach (var s in doc.Root.Elements(SectionName))
            {
                var records = FindSection((string)s.Attribute("name"), true);
                foreach (var r in s.Elements(RecordName))
                {
                    records.Add(new Pair<string, string>((string)r.Attribute("key"), r.Value));
                }
            }
            var signature = (string)doc.Root.Attribute(SignatureName);
            if (signature != null)
            {
                UseSignature = true;
                return signature == Sign();
            }
            return true;
        }

        /// <summary>
        /// ファイルに保存します
        /// </summary>
        public bool Save(string fileName)
        {
            using (var writer = new StreamWriter(fileName, false, new System.Text.UTF8Encoding(false)))
            {
                Save(writer);
            }
            return true;
        }

        public void Save(TextWriter writer)
        {
            var root = new XElement(RootName,
                sections.Select(s => new XElement(SectionName, new XAttribute("name", s.First),
                    s.Second.Select(r => new XElement(RecordName, new XAttribute("key", r.First), r.Second)))));
            if (UseSignature)
            {
                root.SetAttributeValue(SignatureName, Sign());
            }
            new XDocument(root).Save(writer);
        }
    }
}
