/*
 * Converts field types to and from integers and names, and decides two things about a type:
 * whether image analysis is skipped for it and whether it is enabled under the installed
 * extensions. All members are static. NoAnalyzeClusters, IsNoAnalyzeCluster and
 * GetNoAnalyzeClustersText all read one static skip array, so that array is the single place that
 * decides which types skip analysis. IsClusterEnabled instead works from fixed groups of types and
 * the results of Extensions.Has, so its answer can change with what is installed when it is
 * called.
 */
using System;
using System.Linq;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// クラスタ・タイプ・ユーティリティを提供します。
    /// </summary>
    public class ClusterTypeUtility
    {
        /// <summary>
        /// <see cref="ClusterTypeUtility"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        private ClusterTypeUtility() { new InvalidOperationException("ClusterTypeUtility"); }

        /// <summary>
        /// クラスタ・タイプを整数に変換します。
        /// </summary>
        /// <param name="clusterType">クラスタ・タイプ。</param>
        /// <returns><paramref name="clusterType"/> を表す整数。</returns>
        public static int ToInt(ClusterType clusterType)
        {
            // Returns the underlying enum number, so renumbering an enum member changes the
            // meaning of every integer already stored through this method.
            return (int)clusterType;
        }

        /// <summary>
        /// クラスタ・タイプを文字列に変換します。
        /// </summary>
        /// <param name="clusterType">クラスタ・タイプ。</param>
        /// <returns><paramref name="clusterType"/> の名前。</returns>
        public static string ToString(ClusterType clusterType)
        {
            return clusterType.ToString();
        }

        /// <summary>
        /// 整数からクラスタ・タイプに変換します。
        /// </summary>
        /// <param name="type">整数。</param>
        /// <returns><paramref name="type"/> におけるクラスタ・タイプ。</returns>
        public static ClusterType ToClusterType(int type)
        {
            // There is no range check, so an integer with no named member still becomes a
            // ClusterType value. Its ToString then gives digits instead of a name, and
            // ToClusterType(string) will not find it again.
            return (ClusterType)type;
        }

        /// <summary>
        /// 文字列型からクラスタ・タイプに変換します。
        /// </summary>
        /// <param name="type">文字列。</param>
        /// <returns><paramref name="type"/> におけるクラスタ・タイプ。
        /// <paramref name="type"/> にて対応するクラスタ・タイプがない場合は、<see cref="ClusterType.Unknown"/>。</returns>
        public static ClusterType ToClusterType(string type)
        {
            // Walks every defined member and compares names ignoring case, so "date", "DATE" and
            // "Date" all give ClusterType.Date. Null or unmatched text never matches and falls
            // through to Unknown rather than throwing.
            foreach (ClusterType clusterType in Enum.GetValues(typeof(ClusterType)))
            {
                if (String.Compare(clusterType.ToString(), type, true) == 0)
                {
                    return clusterType;
                }
            }
            return ClusterType.Unknown;
        }

        /// <summary>
        /// アナライズ処理を省略するクラスタの名前一覧を取得します。
        /// </summary>
        public static ClusterType[] NoAnalyzeClusters
        {
            // Returns the same static array on every call, not a copy.
            get { return noAnalyzeClusters; }
        }

        /// <summary>
        /// <paramref name="clusterType"/> がアナライズ処理を省略するクラスタの名前一覧に含まれているかどうかを判定する値を取得します。
        /// </summary>
        /// <param name="clusterType">クラスタ・タイプ。</param>
        /// <returns><paramref name="clusterType"/> がアナライズ処理を省略するクラスタの名前一覧に含まれていれば true、含まれていなければ false。</returns>
        public static bool IsNoAnalyzeCluster(ClusterType clusterType)
        {
            // This is a linear scan of the twelve-entry skip array. For example, Date is found and
            // gives true, while FreeText, FixedText, Image and Table are absent and give false.
            foreach (ClusterType noAnalyzeClusterType in NoAnalyzeClusters)
            {
                if (noAnalyzeClusterType == clusterType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// アナライズ処理を省略するクラスタの名前一覧を区切り文字列で連結して取得します。
        /// </summary>
        /// <param name="separator">区切り文字列。</param>
        /// <returns>区切り文字列で連結したアナライズ処理を省略するクラスタの名前一覧。</returns>
        public static string GetNoAnalyzeClustersText(string separator)
        {
            // Joins the same array that IsNoAnalyzeCluster scans, so the text and the check always
            // cover the same types.
            return Utility.Functions.Implode<ClusterType>(NoAnalyzeClusters, separator);
        }

        /// <summary>
        /// クラスタ・タイプの実装が有効か。
        /// </summary>
        /// <param name="clusterType">クラスタ・タイプ。</param>
        /// <returns>クラスタ・タイプの実装が有効なら true、そうでなければ false。</returns>
        /// <remarks>
        /// 実装が完了していない機能のクラスタ・タイプを、暫定的に実装済みボタンに登録したとき、
        /// その実装済みボタンを読み込み精査するルールによる精査が動かなくなることを回避するために使用します。
        /// </remarks>
        public static bool IsClusterEnabled(ClusterType clusterType)
        {
            // 基本のクラスタは無条件に実装済。
            switch (clusterType)
            {
            // These twelve basic types return true before any extension is consulted, so no
            // installed extension can disable them.
            case ClusterType.FreeText:
            case ClusterType.FixedText:
            case ClusterType.KeyboardText:
            case ClusterType.Date:
            case ClusterType.Time:
            case ClusterType.Numeric:
            case ClusterType.InputNumeric:
            case ClusterType.Calculate:
            case ClusterType.Select:
            case ClusterType.MultiSelect:
            case ClusterType.Check:
            case ClusterType.Image:
                return true;
            }

            // i-Reporter 拡張がある場合は実装しない。
            switch (clusterType)
            {
            // These four types are enabled only while Extensions.Has reports the extension named
            // in the call as absent; once it is installed they return false.
            case ClusterType.OmrCheck:
            case ClusterType.OmrQr:
            case ClusterType.Table:
            case ClusterType.BusinessCard:
                return !Extensions.Has("i-Reporter");
            } 

            // Tenin のクラスタでなければ無条件に実装しない。
            if (clusterType != ClusterType.TeninQr && clusterType != ClusterType.TeninCheck)
            {
                // Any type not matched so far, other than the two Tenin types, is disabled. For
                // example, Mask returns false here even though it is in the skip array.
                return false;
            }

            // Tenin のクラスタは拡張によって実装。
            return Extensions.Has("Tenin");
        }

        /// <summary>
        /// アナライズ処理を省略するクラスタの名前一覧を保持する配列。
        /// </summary>
        private static ClusterType[] noAnalyzeClusters = new ClusterType[]
            {
                ClusterType.KeyboardText,
                ClusterType.Date,
                ClusterType.Time,
                ClusterType.Numeric,
                ClusterType.InputNumeric,
                ClusterType.Calculate,
                ClusterType.Select,
                ClusterType.MultiSelect,
                ClusterType.Check,
                ClusterType.OmrCheck,
                ClusterType.OmrQr,
                ClusterType.Mask,
            };
    }
}
