/*
 * ServiceConfig が一覧・セクションとして保存する照合装置項目とメール送受信設定。
 * 呼び出し側が使うのは生成と自セクションへの Save/Load だけで、持つ値は設定ファイルのレコードそのもの。
 */
using System.Collections.Generic;
using System.Linq;
using LibConMas.Utility;

namespace LibConMas.ConMasService
{
    /// <summary>
    /// セクション一つ分のレコードを保持する設定の基底
    /// </summary>
    public abstract class SectionConfig
    {
        /// <summary>
        /// キーと値
        /// </summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void Save(IniXml iniXml, string section)
        {
            foreach (var e in Values)
            {
                iniXml.Put(section, e.Key, e.Value);
            }
        }

        public void Load(IniXml iniXml, string section)
        {
            // 読み込んだレコードで上書きし、ないキーは今の値のまま
            foreach (var p in iniXml.GetSectionRecords(section).ToList())
            {
                Values[p.First] = p.Second;
            }
        }
    }

    /// <summary>
    /// 照合装置項目
    /// </summary>
    public class DeviceItem : SectionConfig
    {
    }

    /// <summary>
    /// メール送信設定
    /// </summary>
    public class SendMailConfig : SectionConfig
    {
    }

    /// <summary>
    /// メール受信設定
    /// </summary>
    public class ReceiveMailConfig : SectionConfig
    {
    }
}
