/*
 * Static helpers used across the designer for four jobs. They turn enums into localized text and
 * integers back into enums, and parse loose strings so that bad input yields zero, null or a
 * default instead of an exception. They move images between files, bytes and WPF bitmaps, and they
 * find which copies, networks, masters, device codes, tables, barcode splits and OCR settings
 * point at one cluster. Localized text comes from tab-separated rows read by TSVtoKeyValueArray,
 * where column 0 is the key and the numbers in LangDefinitions pick the column GetString returns.
 * Clusters are identified by a sheet number and index pair, read and written as S*C* text by
 * FromS1C1 and ToS1C1. Most lookups return lazy LINQ queries that re-run against the caller's
 * lists each time they are enumerated.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace ConMasDesigner.Domain.Helpers
{
    public static class CommonHelperMethods
    {
        #region 主にヘルパー用 
        /// <summary>
        /// Language names mapped to column positions in a row of localized strings; numbering
        /// starts at 1 because column 0 of each TSV row holds the key.
        /// </summary>
        private static Dictionary<string, int> LangDefinitions = new Dictionary<string, int>()
        {
            { "japanese", 1 },
            { "english", 2 },
            { "chinese", 3 },
            { "traditionalChinese", 4 }
        };

        #endregion
        /// <summary>
        /// Resolved once from the name of the generic EnumFromIntString, so it is an open generic
        /// method; callers must close it with MakeGenericMethod before invoking it.
        /// </summary>
        public static MethodInfo EnumFromIntStringMethodInfo = GetMethodInfo(typeof(CommonHelperMethods), nameof(EnumFromIntString));

        /// <summary>
        /// Number of leading bytes the stream overload of IdentifyImageFormat reads before deciding
        /// the format; shorter streams are reported as Unidentified.
        /// </summary>
        private static int lengthOfRequiredForIdentification = 4;

        /// <summary>
        /// Lazily yields the original items with one extra value added, placed before them when
        /// toFront is true and after them otherwise; for example [A, B] with U gives U, A, B or A,
        /// B, U.
        /// </summary>
        public static IEnumerable<T> GetCollectionWithUnspecified<T>(IEnumerable<T> original, T valueWhenUnspecified, bool toFront = false)
        {
            if (toFront)
            {
                yield return valueWhenUnspecified;
            }

            foreach (var each in original)
            {
                yield return each;
            }

            if (!toFront)
            {
                yield return valueWhenUnspecified;
            }
        }

        /// <summary>
        /// 名前から色定義オブジェクトを取得します。
        /// </summary>
        /// <param name="name">色定義の名前</param>
        /// <param name="defaultValue">見つからない場合の既定値</param>
        /// <returns>色定義オブジェクト</returns>
        public static ColorDefinition GetColorDefinitionFromName(string name, ColorDefinition defaultValue)
        {
            // Exact, case-sensitive name match; the first definition with that name wins.
            var colorDefinition = InputParamerterValuesDefinition.Colors.FirstOrDefault(x => x.Name == name);

            if (colorDefinition != null)
            {
                return colorDefinition;
            }

            return defaultValue;
        }

        /// <summary>
        /// Shared empty result returned by the OCR table lookups when the cluster's table number
        /// cannot be found or parsed, so no new array is allocated on each miss.
        /// </summary>
        private static readonly EdgeOCRCluster[] _emptyEdgeOCRClusters = new EdgeOCRCluster[0];

        /// <summary>
        /// リソースから読み込んだテキストデータを解析し、キー、値の配列形式に整形する
        /// </summary>
        /// <param name="fileName">言語定義ファイル名</param>
        /// <returns>言語定義データ</returns>
        public static Dictionary<string, string[]> ResourceTSVtoKeyValueArray(string fileName)
        {
            var asm = typeof(CommonHelperMethods).Assembly;

            // 同名のファイルがあるかハードチェックをしたほうが良いので、ちょっと面倒くさい
            var fullFileName = asm.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(fileName));

            if (fullFileName == null)
            {
                // No matching resource gives null rather than an empty dictionary, so callers must
                // check for null.
                return null;
            }

            using (var stream = asm.GetManifestResourceStream(fullFileName))
            {
                return TSVtoKeyValueArray(stream);
            }
        }

        /// <summary>
        /// TSVテキストを読み込んでディクショナリに格納する
        /// </summary>
        /// <param name="stream">言語定義ファイルストリーム</param>
        /// <returns>言語定義データ</returns>
        public static Dictionary<string, string[]> TSVtoKeyValueArray(Stream stream)
        {
            var dictionary = new Dictionary<string, string[]>();

            using (var sr = new StreamReader(stream))
            {
                string readLine = string.Empty;

                while ((readLine = sr.ReadLine()) != null)
                {
                    // Split always returns at least one element, so every line is added, and a
                    // blank line becomes the key "" with a one-element row.
                    var splited = readLine.Split('\t');

                    if (splited.Length > 0)
                    {
                        // The whole split row is stored under its first cell, so row[0] repeats
                        // the key; for the row Key, A, B, index 1 gives A. Dictionary.Add throws
                        // on a repeated key, including a second blank line.
                        dictionary.Add(splited[0], splited);
                    }
                }

            }

            return dictionary;
        }

        /// <summary>
        ///指定された言語に対応する文字列を取得する
        /// </summary>
        /// <param name="value">文字列取得対象オブジェクト</param>
        /// <returns>指定された言語の文字列</returns>
        public static string GetString(this Enum value)
        {
            // Unknown or unrecognised language names fall back to 1, the first text column.
            var langNo = GetLanguageNumber(LibConMasConfig.Instance.Language);

            var type = value.GetType();

            if (CommonObjects.EnumStringDictionary.ContainsKey(type))
            {
                var dict = CommonObjects.EnumStringDictionary[type];
                if (dict.ContainsKey(value))
                {
                    var strList = dict[value];
                    // A row with fewer columns than the language number, or an enum value missing
                    // from the tables, falls through to the enum's own name.
                    if (langNo < strList.Length)
                    {
                        return strList[langNo];
                    }
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// 各言語に対応する数値を取得する
        /// </summary>
        /// <param name="langName">言語名</param>
        /// <returns>各言語に対応する数値</returns>
        public static int GetLanguageNumber(string langName)
        {
            if (LangDefinitions.ContainsKey(langName))
            {
                return LangDefinitions[langName];
            }

            return 1;
        }

        /// <summary>
        /// nullを空文字列として扱う文字列化
        /// </summary>
        public static string ToString(object o)
        {
            // Null becomes an empty string, so callers can concatenate or compare the result
            // without null checks.
            return o == null ? string.Empty : o.ToString();
        }

        public static string ToString<T>(T[] array)
        {
            // Null and empty arrays both give an empty string; null elements become empty entries,
            // so [1, null, 3] gives "1,,3".
            return array == null || array.Length == 0
                ? string.Empty
                : string.Join(",", array.Select(element => ToString(element)));
        }

        public static string BinToBase64(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public static byte[] BinFromBase64(string base64string)
        {
            return Convert.FromBase64String(base64string);
        }

        /// <summary>
        /// An empty nullable gives an empty string; a value is formatted through the object
        /// overload.
        /// </summary>
        public static string ToString<T>(T? n) where T:struct
        {
            return n.HasValue
                ? ToString((object)n.Value)
                : string.Empty;
        }

        public static int EnumValueToInt(Enum enumValue)
        {
            // Convert.ToInt32 unboxes the enum's underlying value; an underlying value that does
            // not fit in an int makes it throw OverflowException.
            return Convert.ToInt32(enumValue);
        }

        public static string ToIntString(Enum enumValue)
        {
            return EnumValueToInt(enumValue).ToString();
        }

        public static T EnumFromIntString<T>(string s)
        {
            // Text that does not parse becomes 0, and Enum.ToObject accepts values that have no
            // named member, so the result may be an undefined enum value.
            var value = IntFromString(s);

            return (T)Enum.ToObject(typeof(T), value);
        }

        public static int IntFromString(string value)
        {
            // On failure TryParse leaves ret as 0, so "abc", null and out-of-range text all give
            // 0.
            int.TryParse(value, out int ret);

            return ret;
        }

        /// <summary>
        /// 対象型のメソッドのメタデータを返す
        /// </summary>
        /// <param name="type">メソッドを持っている型</param>
        /// <param name="methodName">メソッドの名前</param>
        /// <returns>メソッドのメタデータ</returns>
        public static MethodInfo GetMethodInfo(Type type, string methodName)
        {
            // Type.GetMethod finds public members by name and throws AmbiguousMatchException if
            // the name is overloaded.
            return type.GetMethod(methodName);
        }

        /// <summary>
        /// 基本型か否か
        /// </summary>
        /// <param name="type">判定対象の型</param>
        /// <returns>基本型ならTrue</returns>
        public static bool IsPrimitiveType(Type type)
        {
            // Covers string and the listed numeric types; bool, char, decimal and the unsigned
            // types give false.
            return type == typeof(string) ||
                type == typeof(int) ||
                type == typeof(short) ||
                type == typeof(long) ||
                type == typeof(byte) ||
                type == typeof(float) ||
                type == typeof(double);
        }

        public static bool IsGenericEnumerable(Type type)
        {
            // Requires the type itself to be generic, so string, although it enumerates chars,
            // gives false while List<int> gives true.
            return type.IsGenericType && IsGenericEnumerable(type.GetTypeInfo());
        }

        /// <summary>
        /// リスト系型か否か
        /// </summary>
        /// <param name="typeInfo">判定対象の型の情報</param>
        /// <returns>リスト系型ならTrue</returns>
        public static bool IsGenericEnumerable(TypeInfo typeInfo)
        {
            // True when any implemented interface is a constructed IEnumerable<T>, whatever T is.
            return typeInfo.ImplementedInterfaces.Any(t => t.IsGenericType
                && t.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        /// <summary>
        /// 文字列を数値型へ変換
        /// </summary>
        /// <param name="stringValue">文字列</param>
        /// <returns>数値 変換に失敗した場合は0</returns>
        public static int ConvertToInt(string stringValue)
        {
            int.TryParse(stringValue, out int ret);

            return ret;
        }

        /// <summary>
        /// 文字列を数値型へ変換
        /// </summary>
        /// <param name="stringValue">文字列</param>
        /// <returns>数値 変換に失敗した場合は0</returns>
        public static short ConvertToShort(string stringValue)
        {
            // Values outside the short range, such as "40000", fail to parse and give 0.
            short.TryParse(stringValue, out short  ret);

            return ret;
        }

        /// <summary>
        /// 文字列を数値型へ変換
        /// </summary>
        /// <param name="stringValue">文字列</param>
        /// <returns>数値 変換に失敗した場合は0</returns>
        public static long ConvertToLong(string stringValue)
        {
            long.TryParse(stringValue, out long ret);

            return ret;
        }

        /// <summary>
        /// 文字列を数値型へ変換
        /// </summary>
        /// <param name="stringValue">文字列</param>
        /// <returns>数値 変換に失敗した場合は0</returns>
        public static byte ConvertToByte(string stringValue)
        {
            // Byte accepts 0 to 255; "300" or "-1" give 0.
            byte.TryParse(stringValue, out byte ret);

            return ret;
        }

        /// <summary>
        /// 文字列を数値型へ変換
        /// </summary>
        /// <param name="stringValue">文字列</param>
        /// <returns>数値 変換に失敗した場合は0</returns>
        public static float ConvertToFloat(string stringValue)
        {
            // Parsing uses the current culture, so the decimal separator expected depends on the
            // user's settings.
            float.TryParse(stringValue, out float ret);

            return ret;
        }

        /// <summary>
        /// 文字列を数値型へ変換
        /// </summary>
        /// <param name="stringValue">文字列</param>
        /// <returns>数値 変換に失敗した場合は0</returns>
        public static double ConvertToDouble(string stringValue)
        {
            double.TryParse(stringValue, out double ret);

            return ret;
        }

        /// <summary>
        /// 文字列の最初の文字を小文字にします
        /// </summary>
        /// <param name="src">元の文字列</param>
        /// <returns>最初の文字を小文字にした文字列</returns>
        public static string FirstCharToLower(string src)
        {

            // Null, empty and whitespace-only strings are returned unchanged, which also avoids
            // indexing an empty string.
            if (string.IsNullOrWhiteSpace(src))
            {
                return src;
            }

            // Lower-cases by the current culture; "Name" becomes "name".
            return char.ToLower(src[0]) + src.Substring(1);
        }

        public static BitmapImage GenerateIcon(string path)
        {
            var image = new BitmapImage();
            image.BeginInit();
            // The path is taken as a relative URI.
            image.UriSource = new Uri(path, UriKind.Relative);
            image.EndInit();
            return image;
        }

        public static (double Width, double Height) GetViewportSizeScrollViewer(this object args)
        {
            // The argument must be a ScrollViewer; anything else becomes null through the as cast
            // and the next line throws NullReferenceException.
            var scrollViewer = args as ScrollViewer;

            return (scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);
        }

        /// <summary>
        /// ファイルからバイナリデータを得る
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>バイナリデータ</returns>
        public static byte[] FromFile(this string filePath)
        {
            using (var fr = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized from the file length before reading.
                byte[] bin = new byte[fr.Length];
                fr.Read(bin, 0, bin.Length);
                return bin;
            }
        }

        /// <summary>
        /// バイナリデータをファイルに保存する
        /// </summary>
        /// <param name="bytes">バイナリデータ</param>
        /// <param name="filePath">ファイルパス</param>
        public static void SaveFile(byte[] bytes, string filePath)
        {
            // FileMode.Create overwrites an existing file, truncating it first.
            using (var fw = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                fw.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// バイナリデータをImageSourceに変換する
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static BitmapImage BytesToImageSource(this byte[] bytes)
        {
            var bitmap = new BitmapImage();

            using (var ms = new MemoryStream(bytes))
            {
                bitmap.BeginInit();
                bitmap.StreamSource = ms;
                // OnLoad decodes all pixels during EndInit, so the bitmap no longer needs the
                // memory stream that is disposed when the using block ends.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();

                // Freezing makes the bitmap read-only and usable from threads other than the one
                // that created it.
                bitmap.Freeze();
            }

            return bitmap;
        }

        public static byte[] ImageSourceToBytes(this BitmapImage bitmap, BGImageFormat format = BGImageFormat.Unidentified)
        {
            // Only an explicit Jpeg request produces JPEG; Png, Unidentified and the default all
            // produce PNG bytes.
            var encoder = format == BGImageFormat.Jpeg ? (BitmapEncoder)new JpegBitmapEncoder() : new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));

            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Opens the file for reading and delegates to the stream overload.
        /// </summary>
        public static BGImageFormat IdentifyImageFormat(this string filePath)
        {
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return IdentifyImageFormat(fs);
            }
        }

        /// <summary>
        /// 拡張子判別
        /// バイナリ先頭を見て拡張子を判別する。
        /// </summary>
        /// <param name="stream">Jpeg/Pngデータのストリーム</param>
        /// <returns>判別結果</returns>
        public static BGImageFormat IdentifyImageFormat(this Stream stream)
        {
            // 4バイトより小さければ判別不可
            byte[] bytes = new byte[lengthOfRequiredForIdentification];
            // Disposing the BinaryReader also closes the given stream, so the caller cannot reuse
            // it afterwards; the stream must support Length.
            using (var br = new BinaryReader(stream))
            {
                // The length check uses the whole stream length, while ReadBytes reads from the
                // current position.
                if (br.BaseStream.Length < lengthOfRequiredForIdentification)
                {
                    return BGImageFormat.Unidentified;
                }
                bytes = br.ReadBytes(lengthOfRequiredForIdentification);
            }

            return IdentifyImageFormat(bytes);
        }

        /// <summary>
        /// Expects at least three bytes; a shorter array makes the indexing throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static BGImageFormat IdentifyImageFormat(this byte[] bytes)
        {
            const byte PngHeader_1st = 0x89;
            const byte PngHeader_2nd_3rd = 0x50;
            const byte JpegHeader_1st = 0xFF;
            const byte JpegHeader_2nd = 0xD8;

            // 先頭4バイトによる拡張子判別
            if (bytes[0] == PngHeader_1st
                && bytes[1] == PngHeader_2nd_3rd
                && bytes[2] == 0x4E)
            {

                return BGImageFormat.Png;
            }
            else if (bytes[0] == JpegHeader_1st
                && bytes[1] == JpegHeader_2nd)
            {

                return BGImageFormat.Jpeg;
            }

            return BGImageFormat.Unidentified;
        }

        /// <summary>
        /// 倍率を指定して画像をリサイズする
        /// </summary>
        /// <typeparam name="TEncoder"></typeparam>
        /// <param name="src"></param>
        /// <param name="scaleValue"></param>
        /// <returns></returns>
        public static BitmapImage ScaleBitmap<TEncoder>(this BitmapImage src, double scaleValue)
            where TEncoder : BitmapEncoder, new()
        {
            // The same factor is used on both axes, so 0.5 turns an 800 by 600 image into 400 by
            // 300 and keeps the aspect ratio.
            var scale = new ScaleTransform(scaleValue, scaleValue);

            var frame = BitmapFrame.Create(new TransformedBitmap(src, scale));

            // Re-encoding through TEncoder fixes the output format, for example JPEG or PNG,
            // independent of the source format.
            var encoder = new TEncoder();
            encoder.Frames.Add(frame);

            var memoryStream = new MemoryStream();
            encoder.Save(memoryStream);
            // Saving leaves the position at the end of the stream; without rewinding, the decoder
            // would start reading from there.
            memoryStream.Seek(0, SeekOrigin.Begin);

            var result = new BitmapImage();
            result.BeginInit();
            result.StreamSource = memoryStream;
            // OnLoad decodes the scaled pixels during EndInit rather than when the image is first
            // drawn.
            result.CacheOption = BitmapCacheOption.OnLoad;
            result.EndInit();

            return result;
        }

        /// <summary>
        /// XElementを介したオブジェクトのディープコピー
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="src"></param>
        /// <returns></returns>
        public static T DeepCopy<T>(this T src) where T: class, new()
        {
            // The copy is built by writing src into a temporary element and reading it back into a
            // new instance, so it holds exactly what that ToXElement and ToObject pair writes and
            // reads.
            var xe = new XElement("top");
            src.ToXElement(xe);
            var res = new T();
            res.ToObject(xe);

            return res;
        }

        #region List<*CToC|MoveCopy|ClusterNetwork|MasterDefine>から指定クラスタを使用しているものを抽出するメソッド

        public static IEnumerable<MoveCopy> GetMoveCopiesUsesCluster(ClusterIdentification cluster, IList<MoveCopy> moveCopies)
        {
            // Matches when the cluster is on either the P side or the S side of the copy; && binds
            // tighter than ||, so each side compares both index and sheet.
            return moveCopies.Where(copy =>
                cluster.Index == copy.PcopyIndex && cluster.SheetNo == copy.PcopySheetNo
                || cluster.Index == copy.ScopyIndex && cluster.SheetNo == copy.ScopySheetNo);
        }

        public static IEnumerable<MoveCopy> GetMoveCopiesToUsesCluster(ClusterIdentification cluster, IList<MoveCopy> moveCopies)
        {
            // Unlike GetMoveCopiesUsesCluster, this matches only the S side.
            return moveCopies.Where(copy =>
                cluster.Index == copy.ScopyIndex && cluster.SheetNo == copy.ScopySheetNo);
        }

        public static IEnumerable<CarbonCopy> GetCarbonCopiesUsesCluster(ClusterIdentification cluster, IList<CarbonCopy> carbonCopies)
        {
            return carbonCopies.Where(copy =>
                cluster.Index == copy.PcopyIndex && cluster.SheetNo == copy.PcopySheetNo
                || cluster.Index == copy.ScopyIndex && cluster.SheetNo == copy.ScopySheetNo);
        }

        public static IEnumerable<CarbonCopy> GetCarbonCopiesToUsesCluster(ClusterIdentification cluster, IList<CarbonCopy> carbonCopies)
        {
            // Matches the S side only, the counterpart of GetCarbonCopiesUsesCluster, which checks
            // both sides.
            return carbonCopies.Where(copy =>
                cluster.Index == copy.ScopyIndex && cluster.SheetNo == copy.ScopySheetNo);
        }

        public static IEnumerable<ClusterNetwork> GetNetworksUsesCluster(ClusterIdentification cluster, IList<ClusterNetwork> netwokList, IList<BlankReport> sheets)
        {
            // Networks come from two places: the separate list and each sheet's own Network
            // collection.
            var qNetworks = netwokList.Where(net => IsConnected(cluster, net));
            var qSheetNetworks = sheets.SelectMany(s => s.Network).Where(net => IsConnected(cluster, net));

            // Both sources are concatenated without removing duplicates, so a network held in both
            // lists appears twice.
            return qNetworks.Concat(qSheetNetworks);
        }

        public static IEnumerable<ClusterNetwork> GetNetworksPriorUsesCluster(ClusterIdentification cluster, IList<ClusterNetwork> netwokList, IList<BlankReport> sheets)
        {
            var qNetworks = netwokList.Where(net => IsConnectedPrior(cluster, net));
            // Same two sources as GetNetworksUsesCluster, but filtered with IsConnectedPrior.
            var qSheetNetworks = sheets.SelectMany(s => s.Network).Where(net => IsConnectedPrior(cluster, net));

            return qNetworks.Concat(qSheetNetworks);
        }
        
        public static bool IsConnected(ClusterIdentification cluster, ClusterNetwork net)
        {
            // True when the cluster is at either end of the network, P or S.
            return net.PsheetNo == cluster.SheetNo && net.Pindex == cluster.Index
                || net.SsheetNo == cluster.SheetNo && net.Sindex == cluster.Index;
        }

        public static bool IsConnectedPrior(ClusterIdentification cluster, ClusterNetwork net)
        {
            // Checks the P end only.
            return net.PsheetNo == cluster.SheetNo && net.Pindex == cluster.Index;
        }

        public static IEnumerable<CustomMaster> GetMastersUsesCluster(ClusterIdentification clusterIdTuple, IList<CustomMaster> masters)
        {
            // A master matches when the cluster is its parent or its child, comparing both index
            // and sheet.
            return masters.Where(master =>
                clusterIdTuple.Index == master.ParentIndex && clusterIdTuple.SheetNo == master.ParentSheetNo
                || clusterIdTuple.Index == master.ChildIndex && clusterIdTuple.SheetNo == master.ChildSheetNo);
        }

        public static IEnumerable<DeviceCodeDivide> GetDeviceCodesUsesCluster(ClusterIdentification clusterIdTuple, IList<DeviceCodeDivide> dcs)
        {
            return dcs
                .Where(dc => dc.ClusterIndex == clusterIdTuple.Index.ToString() && dc.SheetNo == clusterIdTuple.SheetNo.ToString());
        }

        #endregion

        public static IEnumerable<ClusterIdentification> GetClustersInTable(TableData table)
        {
            // A null table or null Rows gives null rather than an empty sequence, so callers must
            // check the result.
            return table?.Rows?.SelectMany(row => row.Clusters).Select(tc => new ClusterIdentification { Index = tc.ClusterId, SheetNo = tc.SheetNo });
        }

        public static IEnumerable<EdgeOCRCluster> GetEdgeOCRClusterUsesClusterAtOutputTable(ClusterIdentification clusterIdTuple, IEnumerable<EdgeOCRCluster> edgeOCRClusters, IList<BlankReport> sheets)
        {
            // Finds the cluster's table number, then keeps OCR settings whose output,
            // unmatched-data or date-validation table lists contain it.
            var tableNoStr = GetCluster(clusterIdTuple, sheets)?.TableNo;
            // A missing sheet, a missing cluster or a TableNo that is not an integer all give the
            // shared empty array.
            if (!int.TryParse(tableNoStr, out int tableNo))
            {
                return _emptyEdgeOCRClusters;
            }

            return edgeOCRClusters.Where(edgeOcr => GetTableNumbersInEdgeOcrOutputTables(edgeOcr).Contains(tableNo));
        }

        public static IEnumerable<EdgeOCRCluster> GetEdgeOCRClusterUsesClusterAtMatchingTable(ClusterIdentification clusterIdTuple, IEnumerable<EdgeOCRCluster> edgeOCRClusters, IList<BlankReport> sheets)
        {
            var tableNoStr = GetCluster(clusterIdTuple, sheets)?.TableNo;
            if (!int.TryParse(tableNoStr, out int tableNo))
            {
                return _emptyEdgeOCRClusters;
            }

            // Compared with the single matching-table number, which is -1 when unset.
            return edgeOCRClusters.Where(edgeOcr => GetTableNumberOfEdgeOcrMatchingTable(edgeOcr) == tableNo);
        }

        private static BlankCluster GetCluster(ClusterIdentification clusterIdTuple, IList<BlankReport> sheets)
        {
            // Sheet numbers in BlankReport count from 0 while the identification counts from 1, so
            // the identification with SheetNo 1 finds the report with SheetNo 0.
            var sheet = sheets.FirstOrDefault(s => (s.SheetNo + 1) == clusterIdTuple.SheetNo);
            if (sheet == null)
            {
                return null;
            }

            // The first cluster with that index on the sheet; null when none exists.
            return sheet.Clusters.FirstOrDefault(c => c.Index == clusterIdTuple.Index);
        }

        /// <summary>
        /// Shared empty array standing in for a null table list in
        /// GetTableNumbersInEdgeOcrOutputTables.
        /// </summary>
        private static readonly int[] _emptyIntArray = new int[0];

        /// <summary>
        /// Runs lazily as an iterator; an OCR setting is yielded once for every matching mapping,
        /// so it can appear more than once in the result.
        /// </summary>
        public static IEnumerable<EdgeOCRCluster> GetEdgeOCRClusterUsesClusterAsOutputCluster(ClusterIdentification clusterIdTuple, IEnumerable<EdgeOCRCluster> edgeOCRClusters)
        {
            foreach (var edgeOcr in edgeOCRClusters)
            {
                var edgeOcrSheetNo = edgeOcr.SheetNo;
                var mapping = edgeOcr.MappingSettings.MappingData;
                if(mapping == null)
                {
                    // Settings without mapping data cannot output to any cluster and are skipped.
                    continue;
                }
                foreach (var e in mapping.Mappings)
                {
                    if (!e.ClusterIndex.HasValue)
                    {
                        continue;
                    }
                    // A mapping passes the sheet test when its own SheetNo equals the target, or,
                    // when the mapping names no sheet, when the OCR setting's SheetNo does.
                    if ((e.SheetNo ?? edgeOcrSheetNo) != clusterIdTuple.SheetNo)
                    {
                        continue;
                    }

                    if (e.ClusterIndex.Value == clusterIdTuple.Index)
                    {
                        yield return edgeOcr;
                    }
                }
            }
        }

        public static IEnumerable<int> GetTableNumbersInEdgeOcrOutputTables(EdgeOCRCluster edgeOCRCluster)
        {
            var edgeOcrMappingOutput = edgeOCRCluster.MappingSettings;

            // Missing lists count as empty, so a null in any of the three table-number arrays does
            // not break the concatenation.
            var outputTableNo = edgeOcrMappingOutput.OutputTableNo ?? _emptyIntArray;
            var unmatchedDataTableNo = edgeOcrMappingOutput.UnmatchedDataTableNo ?? _emptyIntArray;
            var dateTimeValidationErrorsTableNo = edgeOcrMappingOutput.DateTimeValidationErrorsTableNo ?? _emptyIntArray;

            // Output, unmatched-data and date-validation numbers follow each other in that order,
            // with duplicates kept; for example [2], null and [5] give 2, 5.
            return outputTableNo.Concat(unmatchedDataTableNo).Concat(dateTimeValidationErrorsTableNo);
        }

        public static int GetTableNumberOfEdgeOcrMatchingTable(EdgeOCRCluster edgeOCRCluster)
        {
            var matchingTableNoInfo = edgeOCRCluster.MappingSettings.MatchingTableNo;
            if (!matchingTableNoInfo.HasValue)
            {
                // -1 marks an unset matching table.
                return -1;
            }

            return matchingTableNoInfo.GetValueOrDefault();
        }

        public static IEnumerable<BlankCluster> GetBarcodeDecompositionsUsesCluster(ClusterIdentification cluster, IList<BlankReport> sheets)
        {
            // Searches every cluster of type QRCode on all sheets and keeps those whose
            // divided-copy targets include the given cluster.
            return sheets.SelectMany(s => s.Clusters).Where(c => c.ClusterType == ClusterType.QRCode).Where(qrc => UsesByQrDivClusters(cluster, qrc));
        }

        public static bool UsesByQrDivClusters(ClusterIdentification cluster, BlankCluster qrCluster)
        {
            var dividedCopyClusters = qrCluster.DividedCopy?.DividedCopyCluster;
            if (dividedCopyClusters == null)
            {
                return false;
            }

            foreach(var qrDivCluster in dividedCopyClusters)
            {
                // Sheet and cluster numbers are stored as text; text that does not parse becomes 0
                // and is then compared as 0.
                int.TryParse(qrDivCluster.SheetNo, out int sheetNo);
                int.TryParse(qrDivCluster.ClusterId, out int clusterId);

                if (cluster.SheetNo == sheetNo && cluster.Index == clusterId)
                {
                    return true;
                }
            }

            return false;
        }

        public static IEnumerable<TableData> GetTablesUsesUsesCluster(ClusterIdentification cluster, IEnumerable<TableData> tables)
        {
            return tables
                .Where(table => ContainsCluster(cluster, table));
        }

        public static bool ContainsCluster(ClusterIdentification cluster, TableData table)
        {
            // True when any cell in any row refers to the cluster by sheet and index.
            return table.Rows.SelectMany(row => row.Clusters).Any(tc => tc.SheetNo == cluster.SheetNo && tc.ClusterId == cluster.Index);
        }

        /// <summary>
        /// Returns the matching format strings themselves, not parsed values, and gives empty
        /// strings for the parts it cannot recognise.
        /// </summary>
        public static (string Date, string Time) SplitDateTime(string value, IEnumerable<FormatsDefinition> dateFormats = null, IEnumerable<FormatsDefinition> timeFormats = null)
        {
            var date = string.Empty;
            var time = string.Empty;
            if (string.IsNullOrEmpty(value))
            {
                return (date, time);
            }

            dateFormats = dateFormats ?? FormatsDefinition.DateFormats;
            timeFormats = timeFormats ?? FormatsDefinition.TimeFormats;

            // The first date format that is a prefix of the value wins, so list order matters.
            // With "yyyy/MM" listed before "yyyy/MM/dd", the value "yyyy/MM/dd HH:mm" leaves "/dd
            // HH:mm", which matches no time format.
            var useFormat = dateFormats.FirstOrDefault(f => !string.IsNullOrEmpty(f.Format) && value.StartsWith(f.Format));
            if (useFormat != null)
            {
                date = useFormat.Format;
                // The date part is removed and the rest trimmed; for "yyyy/MM/dd HH:mm" the time
                // check then sees "HH:mm".
                value = value.Substring(date.Length).Trim();
            }
            

            // The time must match a format exactly. If no date format matched, the whole value is
            // tested, so a time-only value still yields a time.
            var useTimeFormat = timeFormats.FirstOrDefault(f => value == f.Format);
            if (useTimeFormat != null)
            {
                time = useTimeFormat.Format;
            }

            return (date, time);
        }

        // 引数のS1C1文字列の前が未指定ならdefaultSheetNoを設定する
        // S1C1でなければnullを返す

        /// <summary>
        /// S*C*文字列をシート番号とクラスタ番号に変換
        /// </summary>
        /// <param name="S1C1"></param>
        /// <param name="defaultSheetNo"></param>
        /// <returns></returns>
        public static (int SheetNo, int Index)? GetSheetNoClusterIndexFromS1C1(string S1C1, int defaultSheetNo = 0)
        {
            // The pattern is case-sensitive and must match the whole string with an optional sheet
            // part: "S2C15" gives (2, 15), "C7" uses defaultSheetNo, and "s2c15" or "S2" give
            // null. A null argument makes Regex.Match throw.
            Match m = Regex.Match(S1C1, @"^(?:S(\d+))?C(\d+)$");
            if (m.Success)
            {
                var sString = m.Groups[1].Value;
                var cString = m.Groups[2].Value;

                int sheetNo;
                // Digit runs too long for an int fail TryParse and become 0.
                if (!string.IsNullOrEmpty(sString))
                    int.TryParse(sString, out sheetNo);
                else
                    sheetNo = defaultSheetNo;

                int.TryParse(cString, out int clusterIndex);
                return (sheetNo, clusterIndex);

            }
            return null;
        }

        public static ClusterIdentification FromS1C1(string s1c1, int defaultSheetNum = 0)
        {
            var ret = GetSheetNoClusterIndexFromS1C1(s1c1, defaultSheetNum);
            if (ret == null)
            {
                // Text that is not in S*C* form gives ClusterIdentification.DefaultValue instead
                // of null.
                return ClusterIdentification.DefaultValue;
            }

            return new ClusterIdentification { SheetNo = ret.Value.SheetNo, Index = ret.Value.Index };
        }

        public static string ToS1C1(ClusterIdentification clusterIdentification)
        {
            // Always writes the sheet part, so "C7" read with the default sheet 0 comes back as
            // "S0C7".
            return $"S{clusterIdentification.SheetNo}C{clusterIdentification.Index}";
        }

        /// <summary>
        /// List<int>の大小比較(ソートマネージャ用)
        /// </summary>
        /// <param name="list1">比較対象1</param>
        /// <param name="list2">比較対象2</param>
        /// <returns></returns>
        public static int Compare(IList<int> list1, IList<int> list2)
        {
            // Length is compared first, so any shorter list sorts before any longer one: [9] comes
            // before [1, 1].
            if (list1.Count != list2.Count)
            {
                return list1.Count - list2.Count;
            }

            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != list2[i])
                {
                    // Lists of equal length compare element by element; [1, 2, 5] against [1, 3,
                    // 0] gives 2 - 3 = -1.
                    return list1[i] - list2[i];
                }
            }

            return 0;
        }

        public static string GetLocalizeOfTableColumnTypeName(string baseName)
        {
            // Unknown names are returned as given, so a missing entry shows the base name
            // untranslated.
            if (!CommonValues.TableColumnTypeLocalize.ContainsKey(baseName))
            {
                return baseName;
            }
            // The dictionary holds functions that are called on each request, so the text is
            // produced at the moment of the call.
            return CommonValues.TableColumnTypeLocalize[baseName]();
        }
        public static string GetLocalizeOfCulsterTypeName(string baseName)
        {
            if (!CommonValues.CulsterTypeLocalize.ContainsKey(baseName))
            {
                return baseName;
            }
            // Same fallback as for table column types: names without an entry are returned
            // unchanged.
            return CommonValues.CulsterTypeLocalize[baseName]();
        }
    }
}
