using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 【SqlCreator自動生成】
    /// クラスタテーブルの1レコード分のデータを保持するクラス
    /// 作成日時：2019/5/9
    /// </summary>
    public class RepCluster : ICluster
    {
        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[報告書連番]）
        /// 作成日時：2019/5/9
        /// </summary>
        public int RepSheetId { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ連番]）
        /// 作成日時：2019/5/9
        /// </summary>
        public int ClusterId { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ名]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterName { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタタイプ]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterType { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[入力パラメータ]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string InputParameter { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[左位置]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string LeftPosition { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[右位置]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string RightPosition { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[上位置]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string TopPosition { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[下位置]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string BottomPosition { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[入力値]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string InputValue { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[表示値]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[申請者]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string Applicant { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[申請者名]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApplicantName { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[申請者コメント]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApplicantComment { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[申請日]）
        /// 作成日時：2019/5/9
        /// </summary>
        public DateTime? ApplicantDate { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[承認者]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string Approver { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[承認者名]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApproverName { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[承認日]）
        /// 作成日時：2019/5/9
        /// </summary>
        public DateTime? ApproverDate { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[承認者コメント]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApproverComment { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[承認印]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApprovalSign { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[システム登録端末]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string SysRegistTerm { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[システム登録ユーザ]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string SysRegistUser { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[システム登録時刻]）
        /// 作成日時：2019/5/9
        /// </summary>
        public DateTime? SysRegistTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[システム更新端末]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string SysUpdateTerm { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[システム更新ユーザ]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string SysUpdateUser { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[システム更新時刻]）
        /// 作成日時：2019/5/9
        /// </summary>
        public DateTime? SysUpdateTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考1]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks1 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考2]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks2 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考3]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks3 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考4]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks4 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考5]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks5 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考6]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks6 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考7]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks7 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考8]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks8 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考9]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks9 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[クラスタ備考10]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ClusterRemarks10 { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[申請メール送信先（TO）]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApplyMail { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[承認メール送信先（TO）]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ApproveMail { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[差戻メール送信先（TO）]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string RemandMail { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[変更メール送信先（TO）]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ChangeMail { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[セルのアドレス]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string CellAddr { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[画像ファイル]）
        /// 作成日時：2019/5/9
        /// </summary>
        public byte[] ImageFile { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[バイナリ情報]）
        /// 作成日時：2019/5/9
        /// </summary>
        public byte[] BinaryFile { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[コメントフィールド値]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string CommentValue { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[コメントの入力制限]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string CommentInputParameters { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[編集者]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string EditUser { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[編集者名]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string EditUserName { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[編集日時]）
        /// 作成日時：2019/5/9
        /// </summary>
        public DateTime? EditTime { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[写真の緯度]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string GpsLat { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[写真の経度]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string GpsLon { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[写真の高度]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string GpsAlt { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[変更理由]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string ChangeReason { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[照合が出来たか]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string Verified { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[バイナリ情報用のフィールド]）
        /// 作成日時：2019/5/9
        /// </summary>
        public byte[] BinaryFileWin { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[バイナリ情報の種類]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string BinaryFileType { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[PIN情報]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string PinValue { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[非表示]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string IsHidden { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[録音ファイル]）
        /// 作成日時：2019/5/9
        /// </summary>
        public byte[] RecordingFile { get; set; }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// Wellarix.BrilaTra.API.Data.RepClusterのプロパティ（[録音ファイルの拡張子]）
        /// 作成日時：2019/5/9
        /// </summary>
        public string RecordingFileExtension { get; set; }
    }
}
