using System.Collections.Generic;
using System.Text;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// カスタムマスタ取得条件 (CustomMasterBiz の *Main メソッドの引数)
    /// </summary>
    public class CustomUserMasterParameter
    {
        /// <summary>マスタ種別 (マスタID・キーの指定が無いときの絞込み)</summary>
        public CustomMasterBiz.CustomMasterType MasterType { get; set; }

        /// <summary>マスタID (0 は指定なし)</summary>
        public int MasterId { get; set; }

        /// <summary>マスタキー</summary>
        public string MasterKey { get; set; }

        /// <summary>マスタIDリスト (CSV出力)</summary>
        public List<int> MasterIdList { get; set; }

        /// <summary>紐付く定型帳票ID (帳票マスタの絞込み、0 以下は指定なし)</summary>
        public int DefTopId { get; set; }

        /// <summary>列定義を含める</summary>
        public bool IsColumn { get; set; }

        /// <summary>期限切れのマスタも含める</summary>
        public bool IgnoreExpire { get; set; }

        /// <summary>レコードの最大件数 (0 は全件)</summary>
        public int Max { get; set; }

        /// <summary>画像を含める (CSV出力では画像ファイルを zip に入れる)</summary>
        public bool WithImage { get; set; }

        /// <summary>レコード検索 (列番号 -1:キー、0:値、1～:列 → 検索文字列)</summary>
        public Dictionary<int, string> FieldSearchDic { get; set; }

        /// <summary>完全一致検索 (false は部分一致)</summary>
        public bool IsExactMatchSearch { get; set; }

        /// <summary>ユーザID</summary>
        public string UserId { get; set; }

        /// <summary>参照権限で絞り込む</summary>
        public bool IsRoleEnable { get; set; }

        /// <summary>CSVの文字コード</summary>
        public Encoding PageCode { get; set; }

        /// <summary>レコードID (画像取得)</summary>
        public int RecordId { get; set; }

        /// <summary>列番号 (画像取得)</summary>
        public int FieldNo { get; set; }
    }
}
