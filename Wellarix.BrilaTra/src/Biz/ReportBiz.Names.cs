namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票の列名(rep_top / rep_sheet、SQL パラメータ名)と帳票XMLの要素名
    /// </summary>
    public partial class ReportBiz : ReportBase
    {
        #region 列名
        /// <summary>帳票ID</summary>
        protected const string RepTopId = "rep_top_id";
        /// <summary>帳票名</summary>
        protected const string RepTopName = "rep_top_name";
        /// <summary>元帳票ID</summary>
        protected const string RepTopOrg = "rep_top_org";
        /// <summary>リビジョン</summary>
        protected const string RevNo = "rev_no";
        /// <summary>定義ID</summary>
        protected const string DefTopId = "def_top_id";
        /// <summary>帳票種別</summary>
        protected const string ReportType = "report_type";
        /// <summary>シート数</summary>
        protected const string RepSheetCount = "rep_sheet_count";
        /// <summary>サムネイル</summary>
        protected const string ThumbnailFile = "thumbnail_file";
        /// <summary>XML</summary>
        protected const string XmlData = "xml_data";
        /// <summary>編集状態</summary>
        protected const string EditReferStatus = "edit_refer_status";
        /// <summary>完了メール</summary>
        protected const string CompleteMail = "complete_mail";
        /// <summary>完了時出力</summary>
        protected const string FinishOutput = "finish_output";
        /// <summary>完了時出力ファイル</summary>
        protected const string FinishOutputFiles = "finish_output_files";
        /// <summary>編集時出力</summary>
        protected const string EditOutput = "edit_output";
        /// <summary>編集時出力ファイル</summary>
        protected const string EditOutputFiles = "edit_output_files";
        /// <summary>自動生成</summary>
        protected const string AutoGen = "auto_gen";
        /// <summary>自動選択生成</summary>
        protected const string AutoSelectGen = "auto_select_gen";
        /// <summary>モバイル保存</summary>
        protected const string MobileSave = "mobile_save";
        /// <summary>モバイル帳票保存</summary>
        protected const string MobileReportSave = "mobile_report_save";
        /// <summary>備考編集可</summary>
        protected const string RemarksEdit = "remarks_edit";
        /// <summary>公開状態</summary>
        protected const string PublicStatus = "public_status";
        /// <summary>サーバーバージョン</summary>
        protected const string ServerVersion = "server_version";
        /// <summary>画像の元解像度</summary>
        protected const string PicOriginalResolution = "pic_original_resolution";
        /// <summary>画像サイズ</summary>
        protected const string ImageSize = "image_size";
        /// <summary>Excel出力</summary>
        protected const string ExcelOutput = "excel_output";
        /// <summary>メール添付可</summary>
        protected const string CanSendMailAsAttachment = "can_send_mail_as_attachment";
        /// <summary>PDFで開く</summary>
        protected const string CanOpenAsPdf = "can_open_as_pdf";
        /// <summary>表示シート</summary>
        protected const string DISPLAY_SHEET_NUMBER = "display_sheet_number";
        /// <summary>自動採番値</summary>
        protected const string AUTO_NUMBERING_VALUE = "auto_numbering_value";
        /// <summary>自動採番メッセージ</summary>
        protected const string AUTO_NUMBERING_MESSAGE = "auto_numbering_message";
        /// <summary>保存回数</summary>
        protected const string AUTO_NUMBERING_SAVE_COUNT = "auto_numbering_save_count";
        /// <summary>表示用保存回数</summary>
        protected const string AUTO_NUMBERING_DISPLAY_SAVE_COUNT = "auto_numbering_display_save_count";
        /// <summary>シートID</summary>
        protected const string RepSheetId = "rep_sheet_id";
        /// <summary>定義シートID</summary>
        protected const string DefSheetId = "def_sheet_id";
        /// <summary>コピー不可</summary>
        protected const string CopyDisable = "copy_disable";
        /// <summary>画像取込</summary>
        protected const string ImportImage = "import_image";
        /// <summary>元シート番号</summary>
        protected const string SheetNoOrg = "sheet_no_org";
        /// <summary>帳票備考名1</summary>
        protected const string TopRemarksName1 = "top_remarks_name1";
        /// <summary>帳票備考1</summary>
        protected const string TopRemarks1 = "top_remarks1";
        /// <summary>帳票備考名2</summary>
        protected const string TopRemarksName2 = "top_remarks_name2";
        /// <summary>帳票備考2</summary>
        protected const string TopRemarks2 = "top_remarks2";
        /// <summary>帳票備考名3</summary>
        protected const string TopRemarksName3 = "top_remarks_name3";
        /// <summary>帳票備考3</summary>
        protected const string TopRemarks3 = "top_remarks3";
        /// <summary>帳票備考名4</summary>
        protected const string TopRemarksName4 = "top_remarks_name4";
        /// <summary>帳票備考4</summary>
        protected const string TopRemarks4 = "top_remarks4";
        /// <summary>帳票備考名5</summary>
        protected const string TopRemarksName5 = "top_remarks_name5";
        /// <summary>帳票備考5</summary>
        protected const string TopRemarks5 = "top_remarks5";
        /// <summary>帳票備考名6</summary>
        protected const string TopRemarksName6 = "top_remarks_name6";
        /// <summary>帳票備考6</summary>
        protected const string TopRemarks6 = "top_remarks6";
        /// <summary>帳票備考名7</summary>
        protected const string TopRemarksName7 = "top_remarks_name7";
        /// <summary>帳票備考7</summary>
        protected const string TopRemarks7 = "top_remarks7";
        /// <summary>帳票備考名8</summary>
        protected const string TopRemarksName8 = "top_remarks_name8";
        /// <summary>帳票備考8</summary>
        protected const string TopRemarks8 = "top_remarks8";
        /// <summary>帳票備考名9</summary>
        protected const string TopRemarksName9 = "top_remarks_name9";
        /// <summary>帳票備考9</summary>
        protected const string TopRemarks9 = "top_remarks9";
        /// <summary>帳票備考名10</summary>
        protected const string TopRemarksName10 = "top_remarks_name10";
        /// <summary>帳票備考10</summary>
        protected const string TopRemarks10 = "top_remarks10";
        /// <summary>シート備考名1</summary>
        protected const string SHEET_REMARKS_NAME1 = "sheet_remarks_name1";
        /// <summary>シート備考1</summary>
        protected const string SHEET_REMARKS1 = "sheet_remarks1";
        /// <summary>シート備考名2</summary>
        protected const string SHEET_REMARKS_NAME2 = "sheet_remarks_name2";
        /// <summary>シート備考2</summary>
        protected const string SHEET_REMARKS2 = "sheet_remarks2";
        /// <summary>シート備考名3</summary>
        protected const string SHEET_REMARKS_NAME3 = "sheet_remarks_name3";
        /// <summary>シート備考3</summary>
        protected const string SHEET_REMARKS3 = "sheet_remarks3";
        /// <summary>シート備考名4</summary>
        protected const string SHEET_REMARKS_NAME4 = "sheet_remarks_name4";
        /// <summary>シート備考4</summary>
        protected const string SHEET_REMARKS4 = "sheet_remarks4";
        /// <summary>シート備考名5</summary>
        protected const string SHEET_REMARKS_NAME5 = "sheet_remarks_name5";
        /// <summary>シート備考5</summary>
        protected const string SHEET_REMARKS5 = "sheet_remarks5";
        /// <summary>シート備考名6</summary>
        protected const string SHEET_REMARKS_NAME6 = "sheet_remarks_name6";
        /// <summary>シート備考6</summary>
        protected const string SHEET_REMARKS6 = "sheet_remarks6";
        /// <summary>シート備考名7</summary>
        protected const string SHEET_REMARKS_NAME7 = "sheet_remarks_name7";
        /// <summary>シート備考7</summary>
        protected const string SHEET_REMARKS7 = "sheet_remarks7";
        /// <summary>シート備考名8</summary>
        protected const string SHEET_REMARKS_NAME8 = "sheet_remarks_name8";
        /// <summary>シート備考8</summary>
        protected const string SHEET_REMARKS8 = "sheet_remarks8";
        /// <summary>シート備考名9</summary>
        protected const string SHEET_REMARKS_NAME9 = "sheet_remarks_name9";
        /// <summary>シート備考9</summary>
        protected const string SHEET_REMARKS9 = "sheet_remarks9";
        /// <summary>シート備考名10</summary>
        protected const string SHEET_REMARKS_NAME10 = "sheet_remarks_name10";
        /// <summary>シート備考10</summary>
        protected const string SHEET_REMARKS10 = "sheet_remarks10";
        /// <summary>システムキー1</summary>
        protected const string SYSTEM_KEY_1 = "system_key1";
        /// <summary>システムキー2</summary>
        protected const string SYSTEM_KEY_2 = "system_key2";
        /// <summary>システムキー3</summary>
        protected const string SYSTEM_KEY_3 = "system_key3";
        /// <summary>システムキー4</summary>
        protected const string SYSTEM_KEY_4 = "system_key4";
        /// <summary>システムキー5</summary>
        protected const string SYSTEM_KEY_5 = "system_key5";
        #endregion

        #region 要素名
        protected const string ElementTop = "top";
        protected const string ElementRepTopName = "repTopName";
        protected const string ElementEditStatus = "editStatus";
        protected const string ElementCompleteMail = "completeMail";
        protected const string ElementFinishOutput = "finishOutput";
        protected const string ElementFinishOutputFiles = "finishOutputFiles";
        protected const string ElementEditOutput = "editOutput";
        protected const string ElementEditOutputFiles = "editOutputFiles";
        protected const string ElementMobileReportSave = "mobileReportSave";
        protected const string ElementServerVersion = "serverVersion";
        protected const string ElementPicOriginalResolution = "picOriginalResolution";
        protected const string ElementImageSize = "imageSize";
        protected const string ElementExcelOutput = "excelOutput";
        protected const string ElementCanSendMailAsAttachment = "canSendMailAsAttachment";
        protected const string ElementCanOpenAsPdf = "canOpenAsPdf";
        protected const string ElementCopyDisable = "copyDisable";
        protected const string ElementRemarksName1 = "remarksName1";
        protected const string ElementRemarksName2 = "remarksName2";
        protected const string ElementRemarksName3 = "remarksName3";
        protected const string ElementRemarksName4 = "remarksName4";
        protected const string ElementRemarksName5 = "remarksName5";
        protected const string ElementRemarksName6 = "remarksName6";
        protected const string ElementRemarksName7 = "remarksName7";
        protected const string ElementRemarksName8 = "remarksName8";
        protected const string ElementRemarksName9 = "remarksName9";
        protected const string ElementRemarksName10 = "remarksName10";
        protected const string ElementRemarksValue1 = "remarksValue1";
        protected const string ElementRemarksValue2 = "remarksValue2";
        protected const string ElementRemarksValue3 = "remarksValue3";
        protected const string ElementRemarksValue4 = "remarksValue4";
        protected const string ElementRemarksValue5 = "remarksValue5";
        protected const string ElementRemarksValue6 = "remarksValue6";
        protected const string ElementRemarksValue7 = "remarksValue7";
        protected const string ElementRemarksValue8 = "remarksValue8";
        protected const string ElementRemarksValue9 = "remarksValue9";
        protected const string ElementRemarksValue10 = "remarksValue10";
        protected const string ElementSystemKey1 = "systemKey1";
        protected const string ElementSystemKey2 = "systemKey2";
        protected const string ElementSystemKey3 = "systemKey3";
        protected const string ElementSystemKey4 = "systemKey4";
        protected const string ElementSystemKey5 = "systemKey5";
        #endregion
    }
}
