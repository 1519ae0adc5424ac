/*
 * Holds one field placed on a form: its identity, position, type, parameter text, master lookup
 * settings, remark and system-key mappings, approval details and display flags. The constructor
 * gives most string settings empty text rather than null. It also creates the pin list and
 * DividedCopy and sizes the remark and system-key arrays, so callers can index them at once.
 * Position is kept as fractions of the page width and height, and Trim clamps those fractions to
 * the page. Other properties are plain storage with no checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// クラスタを表現するクラス。
    /// </summary>
    public class BlankCluster
    {
        //備考の件数
        public static readonly int NotesCount = 10;

        /// <summary>
        /// Length of ValueToSystemKeys and ValueToSystemKeyType, while NotesCount gives the length
        /// of the four remark arrays.
        /// </summary>
        public static readonly int SystemKeysCount = 5;
        /// <summary>
        /// <see cref="BlankCluster"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public BlankCluster()
        {
            // CId starts at -1 rather than 0.
            CId = -1;
            Name = "";
            Code = "";
            // A new field starts with MobileDisplay 1 and with IsHidden and IsHiddenDesigner at 0.
            MobileDisplay = 1;
            InputParameter = "";
            CustomMasterID = "";
            CustomMasterKey = "";
            CustomMasterFieldNo = "";
            CustomMasterFieldName = "";
            TableNo = "";
            PinNo = "";
            // Starts as an empty list, so pins can be added without a null check.
            PinDetails = new List<PinDetail>();
            IsHidden = 0;
            IsHiddenDesigner = 0;
            // Each array is created at its fixed length with null elements. RemarksName,
            // RemarksValue, ValueToRemarks and ValueToRemarksType all have NotesCount slots;
            // ValueToSystemKeys and ValueToSystemKeyType have SystemKeysCount.
            RemarksName = new string[NotesCount];
            RemarksValue = new string[NotesCount];
            ValueToRemarks = new string[NotesCount];
            ValueToSystemKeys = new string[SystemKeysCount];

            ValueToRemarksType = new string[NotesCount];
            ValueToSystemKeyType = new string[SystemKeysCount];

            // Properties not set here, such as Value, FocusCluster and the applicant and approver
            // fields, stay null, and the nullable ints stay without a value.
            ActionPost = "";
            ClearCluster = "";
            // The property is still null at this point in a new object, so every BlankCluster gets
            // its own DividedCopy.
            if (this.DividedCopy == null)
            {
                this.DividedCopy = new DividedCopy();
            }
        }

        /// <summary>
        /// 連動クラスタを取得または設定します。
        /// </summary>
        public int? CooperationCluster { get; set; }

        /// <summary>
        /// クラスタ順序を取得または設定します。
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 追加動作を取得または設定します。
        /// </summary>
        public string ActionPost { get; set; }

        /// <summary>
        /// クリアクラスタを取得または設定します。
        /// </summary>
        public string ClearCluster { get; set; }

        /// <summary>
        /// Excel出力値を取得または設定します。
        /// </summary>
        public int? ExcelOutputValue { get; set; }

        /// <summary>
        /// フォーカスクラスタを取得または設定します。
        /// </summary>
        public string FocusCluster { get; set; }

        public int MobileDisplay { get; set; } //状態(0 = 非表示/1 = 表示)

        /// <summary>
        /// 一覧非表示を取得または設定します。
        /// </summary>
        public int? ListDisplay { get; set; }

        /// <summary>
        /// クラスタを識別する数値を取得または設定します。
        /// </summary>
        public int CId { get; set; }

        /// <summary>
        /// クラスタ名を取得または設定します。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// クリアを取得または設定します。
        /// </summary>
        public object Clear { get; set; }

        /// <summary>
        /// 表示状態既定値を取得または設定します。
        /// </summary>
        public int DisplayDefaultValue { get; set; }

        /// <summary>
        /// 外部連携値を取得または設定します。
        /// </summary>
        public int External { get; set; }

        /// <summary>
        /// 左を取得または設定します。
        /// </summary>
        /// <value>クラスタの左位置を書類の幅で割り切った数値です。</value>
        public float Left { get; set; }

        /// <summary>
        /// 右を取得または設定します。
        /// </summary>
        /// <value>クラスタの右位置を書類の幅で割り切った数値です。</value>
        public float Right { get; set; }

        /// <summary>
        /// 上を取得または設定します。
        /// </summary>
        /// <value>クラスタの上位置を書類の高さで割り切った数値です。</value>
        public float Top { get; set; }

        /// <summary>
        /// 下を取得または設定します。
        /// </summary>
        /// <value>クラスタの下位置を書類の高さで割り切った数値です。</value>
        public float Bottom { get; set; }

        /// <summary>
        /// クラスタ・コードを取得または設定します。
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// クラスタ・タイプを取得または設定します。
        /// </summary>
        public ClusterType ClusterType { get; set; }

        /// <summary>
        /// UseTagging を取得または設定します。
        /// </summary>
        public bool UseTagging { get; set; }

        public bool UseColumn { get; set; }

        public bool DoAnalyze { get; set; }

        /// <summary>
        /// Excel関数を取得または設定します。
        /// </summary>
        public string ExcelFunction { get; set; }

        /// <summary>
        /// 関数を取得または設定します。
        /// </summary>
        public string OriginalFunction { get; set; }

        /// <summary>
        /// 入力パラメータを取得または設定します。
        /// </summary>
        public string InputParameter { get; set; }

        /// <summary>
        /// 計算式取得または設定します。
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// シート番号を取得または設定します。
        /// </summary>
        public int SheetNo { get; set; }

        /// <summary>
        /// 採取値を取得または設定します。
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 表示用の採取値を取得または設定します。
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// 修正不可を取得または設定します。
        /// </summary>
        public int ReadOnly { get; set; }

        /// <summary>
        /// 管理項目を取得または設定します。
        /// </summary>
        public XElement Management { get; set; }

        /// <summary>
        /// セルアドレスを取得または設定します。
        /// </summary>
        public string CellAddress { get; set; }

        /// <summary>
        /// 伝票複写色移動を取得または設定します。
        /// </summary>
        public bool CarbonCopyColorMove { get; set; }

        /// <summary>
        /// パラメータ編集を取得または設定します。
        /// </summary>
        public bool EditParameter { get; set; }

        /// <summary>
        /// 時間計算色移動を取得または設定します。
        /// </summary>
        public bool TimeCalculateColorMove { get; set; }

        /// <summary>
        /// マスター選択色移動を取得または設定します。
        /// </summary>
        public bool SelectMasterColorMove { get; set; }

        /// <summary>
        /// マスタ番号を取得または設定します。
        /// </summary>
        public string CustomMasterID { get; set; }

        /// <summary>
        /// 検索キーを取得または設定します。
        /// </summary>
        public string CustomMasterKey { get; set; }

        /// <summary>
        /// 参照項目番号を取得または設定します。
        /// </summary>
        public string CustomMasterFieldNo { get; set; }

        /// <summary>
        /// 参照項目を取得または設定します。
        /// </summary>
        public string CustomMasterFieldName { get; set; }

        /// <summary>
        /// テーブル番号を取得または設定します。
        /// </summary>
        public string TableNo { get; set; }

        /// <summary>
        /// 対応する備考名を取得または設定します。
        /// </summary>
        public string[] ValueToRemarks { get; set; }

        public string[] ValueToRemarksType { get; set; }

        /// <summary>
        /// 対応するキー情報を取得または設定します。
        /// </summary>
        public string[] ValueToSystemKeys { get; set; }

        public string[] ValueToSystemKeyType { get; set; }

        /// <summary>
        /// PINNOを取得または設定します。
        /// </summary>
        public string PinNo { get; set; }

        /// <summary>
        /// PINNOリストを取得または設定します。
        /// </summary>
        public List<PinDetail> PinDetails { get; set; }

        /// <summary>
        /// 非表示か。0：表示, 1:非表示
        /// </summary>
        public int IsHidden { get; set; }

        /// <summary>
        /// 設計書上のクラスタの非表示か。0：表示, 1:非表示
        /// </summary>
        public int IsHiddenDesigner { get; set; }

        /// <summary>
        /// 起案者を取得または設定します。
        /// </summary>
        public string Applicant { get; set; }

        /// <summary>
        /// 起案者の名称を取得または設定します。
        /// </summary>
        public string ApplicantName { get; set; }

        /// <summary>
        /// 起案日を取得または設定します。
        /// </summary>
        public string ApplicationDate { get; set; }

        /// <summary>
        /// 起案者コメントを取得または設定します。
        /// </summary>
        public string ApplicantComment { get; set; }

        /// <summary>
        /// 決裁者を取得または設定します。
        /// </summary>
        public string Approver { get; set; }

        /// <summary>
        /// 決裁者の名称を取得または設定します。
        /// </summary>
        public string ApproverName { get; set; }

        /// <summary>
        /// 決裁日を取得または設定します。
        /// </summary>
        public string ApprovalDate { get; set; }

        /// <summary>
        /// 決裁者コメントを取得または設定します。
        /// </summary>
        public string ApproverComment { get; set; }

        /// <summary>
        /// 決裁者の承認印画像を取得または設定します。
        /// </summary>
        public string ApprovalSignImage { get; set; }

        /// <summary>
        ///ボタンイメージを取得または設定します。
        /// </summary>
        public string ButtonImage { get; set; }

        /// <summary>
        ///ボタン画像名を取得または設定します。
        /// </summary>
        public string ButtonImageName { get; set; }

        /// <summary>
        ///分割複写設定を取得または設定します。
        /// </summary>
        public DividedCopy DividedCopy { get; set; }

        /// <summary>
        ///備考の名称。
        /// </summary>
        public string[] RemarksName { get; set; }

       

        /// <summary>
        ///備考の値。
        /// </summary>
        public string[] RemarksValue { get; set; }

        /// <summary>
        /// Clamps the edges to the page: Left and Top are raised to at least 0, and Right and
        /// Bottom are lowered to at most 1. Example: Left -0.02 and Right 1.05 become 0 and 1. Only
        /// one limit of each edge is checked, so a Left above 1 or a Right below 0 is kept as it
        /// is.
        /// </summary>
        public void Trim()
        {
			Left = Math.Max(0, Left);
			Right = Math.Min(1, Right);
			Top = Math.Max(0, Top);
			Bottom = Math.Min(1, Bottom);
        }
    }
}
