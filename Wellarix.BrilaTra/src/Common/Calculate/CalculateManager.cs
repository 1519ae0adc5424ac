using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;
using Wellarix.BrilaTra.Common.Calculate.ClusterInfo;
using Wellarix.BrilaTra.Common.Calculate.Provider;

namespace Wellarix.BrilaTra.Common.Calculate
{
    /// <summary>
    /// 帳票XMLの計算クラスターを計算する
    /// </summary>
    public class CalculateManager : IProvider
    {
        /// <summary>計算するクラスター種別</summary>
        [Flags]
        public enum ClusterType
        {
            CalculateCluster = 1,
            MCNCalculateCluster = 2,
        }

        /// <summary>計算に使える関数(名前は function_name と同じ)</summary>
        [Flags]
        public enum FunctionType
        {
            FOUR_OPERATIONS = 1,
            SUM = 2,
            COUNT = 4,
            COUNTA = 8,
            COUNTBLANK = 16,
            COUNTIF = 32,
            IFERROR = 64,
        }

        /// <summary>
        /// 呼び出しごとに新しいインスタンス(要求の間で帳票の状態を共有しない)
        /// </summary>
        public static CalculateManager Instance
        {
            get { return new CalculateManager(); }
        }

        public ClusterType EnabledClusterType { get; set; } = ClusterType.CalculateCluster | ClusterType.MCNCalculateCluster;
        public FunctionType EnabledFunctionType { get; set; } = FunctionType.FOUR_OPERATIONS | FunctionType.SUM;

        /// <summary>帳票の全クラスター(S{シート}C{クラスター})</summary>
        private Dictionary<string, IClusterInfo> clusters = new Dictionary<string, IClusterInfo>();
        /// <summary>計算クラスター(帳票の順)</summary>
        private List<CalculateClusterInfo> calculateClusters = new List<CalculateClusterInfo>();
        /// <summary>計算の回(計算の度に増やし、同じ回で同じクラスターを二度計算しない)</summary>
        private int round;

        private static string Key(int sheetNo, int clusterId)
        {
            return "S" + sheetNo + "C" + clusterId;
        }

        /// <summary>
        /// 帳票XML(conmas/top/sheets/sheet/clusters/cluster)を読み、計算クラスターの計算式を変換する
        /// </summary>
        public void Initialize(XElement xReport, string autoCalculateType)
        {
            clusters = new Dictionary<string, IClusterInfo>();
            calculateClusters = new List<CalculateClusterInfo>();
            IParser parser = new JSonParser();
            foreach (XElement xCluster in xReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster"))
            {
                string type = xCluster.Element("type") == null ? string.Empty : xCluster.Element("type").Value;
                ClusterInfoBase info;
                if (type == "Calculate" && EnabledClusterType.HasFlag(ClusterType.CalculateCluster))
                {
                    info = new CalculateClusterInfo();
                }
                else
                {
                    info = new ClusterInfoBase();
                }
                info.Load(xCluster);
                clusters[Key(info.SheetNo, info.Index)] = info;
                var calculateInfo = info as CalculateClusterInfo;
                if (calculateInfo != null)
                {
                    calculateInfo.Parse(parser, autoCalculateType, IsEnabledFunction, this);
                    calculateClusters.Add(calculateInfo);
                }
            }
        }

        private bool IsEnabledFunction(string functionName)
        {
            FunctionType functionType;
            return Enum.TryParse(functionName, false, out functionType) && EnabledFunctionType.HasFlag(functionType);
        }

        /// <summary>
        /// 全ての計算クラスターを計算する
        /// </summary>
        public IEnumerable<IClusterInfo> CalculateAll()
        {
            round++;
            foreach (CalculateClusterInfo info in calculateClusters)
            {
                info.Calculate(round);
            }
            return calculateClusters.Cast<IClusterInfo>().ToList();
        }

        /// <summary>
        /// クラスターの値を value にし、それを(直接・間接に)参照する計算クラスターを計算し直す
        /// </summary>
        public IEnumerable<IClusterInfo> CalculateRelatedCluster(int sheetNo, int clusterId, string value)
        {
            IClusterInfo changed;
            if (clusters.TryGetValue(Key(sheetNo, clusterId), out changed))
            {
                changed.Value = value;
            }
            var related = new List<CalculateClusterInfo>();
            var keys = new Queue<string>(new[] { Key(sheetNo, clusterId) });
            while (keys.Count > 0)
            {
                string key = keys.Dequeue();
                foreach (CalculateClusterInfo info in calculateClusters.Where(c => c.References.Contains(key) && !related.Contains(c)))
                {
                    related.Add(info);
                    keys.Enqueue(Key(info.SheetNo, info.Index));
                }
            }
            round++;
            foreach (CalculateClusterInfo info in related)
            {
                info.Calculate(round);
            }
            return related.Cast<IClusterInfo>().ToList();
        }

        /// <summary>
        /// クラスターの計算に使う値(context は計算の回)。帳票に無いクラスターは #REF!
        /// </summary>
        public object GetValue(int sheetNo, int clusterid, object context)
        {
            IClusterInfo info;
            if (!clusters.TryGetValue(Key(sheetNo, clusterid), out info))
            {
                throw new CalculateException(CalculateJSon.Constraint.Common.REF_ERROR);
            }
            return info.GetCalculateValue(context);
        }
    }
}
