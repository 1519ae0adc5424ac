/*
 * Gathers license figures for the license screen. The constructor loads License and the AmiVoice
 * user count through the given ConnectionManager, and creates empty WorkFlowInfo and GarbageInfo
 * holders. Garbage-file size is not worked out at construction. Callers run CalcGarbageSize
 * afterwards, which measures the temporary files and stores both the byte count and a readable
 * form in GarbageInfo. The other use counts and IsCloud are plain settable values filled by
 * callers.
 */
using System;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    [Serializable]
    public class LicenseModel : SystemModel
    {
        public License LicenceInfo { get; set; }

        public XElement XStrage { get; set; }

        /// <summary>AmiVoiceのライセンス情報です。 </summary>
        public AmiVoiceInfoData AmiVoiceInfo { get; set; }

        /// <summary>ワークフローのライセンス情報です。 </summary>
        public WorkFlowOptionInfoData WorkFlowInfo { get; set; }

        /// <summary>ゴミファイルの情報です。</summary>
        public GarbageInfo GarbageInfo { get; private set; }

        /// <summary>フリー帳票編集のProの利用者の数です。</summary>
        public int FreeDrawUserUseCount { get; set; }

        /// <summary>FT-OCRの利用者の数です。</summary>
        public int ScanditTerminalUseCount { get; set; }

        /// <summary>AI-Chatの利用者の数です。</summary>
        public int IRepoChatUserUseCount { get; set; }
        /// <summary>クラウド、オンプレフラグ</summary>
        public bool IsCloud { get; set; }
        /// <summary>オンデバイスOCRの利用者の数です。</summary>
        public int EdgeOCRTerminalUseCount { get; set; }

        public LicenseModel(ConnectionManager connectionManager)
            : base()
        {
            LicenceInfo = new License(connectionManager);

            AmiVoiceInfo = new AmiVoiceInfoData();
            AmiVoice amiVoice = new AmiVoice(connectionManager);
            // Only the user count is copied over; the AmiVoice object itself is not kept on the
            // model.
            this.AmiVoiceInfo.AmiVoiceUserUseCount = amiVoice.AmiVoiceUserUseCount;

            WorkFlowInfo = new WorkFlowOptionInfoData();
            WorkFlowOption workFlow = new WorkFlowOption();
            GarbageInfo = new GarbageInfo();
        }

        /// <summary>ゴミファイルのサイズを計算し、モデルに格納します。 </summary>
        public void CalcGarbageSize(ConnectionManager connectionManager)
        {
            // The raw byte count and its display text come from the same measurement and are
            // written together, so the two members always agree.
            long garbageSize = TemporaryDirectory.GetGarbageFilesSize(connectionManager);
            string garbagePrettySize = ConMasUtility.GetPrettySize(connectionManager, garbageSize);

            this.GarbageInfo.GarbageSize = garbageSize;
            this.GarbageInfo.GarbagePrettySize = garbagePrettySize;
        }
    }

    [Serializable]
    public class GarbageInfo
    {
        /// <summary>
        /// Stays 0, with GarbagePrettySize null, until CalcGarbageSize runs, because LicenseModel's
        /// GarbageInfo setter is private.
        /// </summary>
        public long GarbageSize { get; set; }

        public string GarbagePrettySize { get; set; }
    }
}
