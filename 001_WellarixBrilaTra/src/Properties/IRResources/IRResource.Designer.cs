namespace Wellarix.BrilaTra.Properties.IRResources {
    /// <summary>
    ///   指定したカルチャおよびリソース識別子に対する、型指定された文字列などを取得するための、
    ///   強く型指定されたリソース クラス。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class IRResource {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal IRResource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Wellarix.BrilaTra.Properties.IRResources.IRResource", typeof(IRResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべてについて、現在のスレッドの CurrentUICulture プロパティをオーバーライドします
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   AccountResource-sessionTimeOutsession Time is out
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AccountResource_sessionTimeOut {
            get {
                return ResourceManager.GetString("AccountResource-sessionTimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ActionType
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ActionType {
            get {
                return ResourceManager.GetString("ActionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AddLabel
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AddLabel {
            get {
                return ResourceManager.GetString("AddLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The report data will be initialized when the report generation condition is changed.Do you want to proceed?
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AddReportMessage {
            get {
                return ResourceManager.GetString("AddReportMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AddSchedule
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AddSchedule {
            get {
                return ResourceManager.GetString("AddSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AddWorkingGroup
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AddWorkingGroup {
            get {
                return ResourceManager.GetString("AddWorkingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AddWorkingUser
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AddWorkingUser {
            get {
                return ResourceManager.GetString("AddWorkingUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   管理者パスワード
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AdminEdit {
            get {
                return ResourceManager.GetString("AdminEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AirWatchライセンス数
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AirWatchLicense {
            get {
                return ResourceManager.GetString("AirWatchLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   All-Cleared
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AllClear {
            get {
                return ResourceManager.GetString("AllClear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AllClearAndSave
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AllClearAndSave {
            get {
                return ResourceManager.GetString("AllClearAndSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AllData
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string allData {
            get {
                return ResourceManager.GetString("allData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   All-Display
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AllDisplay {
            get {
                return ResourceManager.GetString("AllDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全解除
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AlllDeselect {
            get {
                return ResourceManager.GetString("AlllDeselect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Allowed
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Allowed {
            get {
                return ResourceManager.GetString("Allowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SSOによるログイン
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AllowedSso {
            get {
                return ResourceManager.GetString("AllowedSso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   直近と同じパスワードは使用できません。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AllowSamePasswordError {
            get {
                return ResourceManager.GetString("AllowSamePasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   All-Selected
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AllSelect {
            get {
                return ResourceManager.GetString("AllSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集中の入力データにも反映させる
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AlsoApplyToEditing {
            get {
                return ResourceManager.GetString("AlsoApplyToEditing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   標高
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Altitude {
            get {
                return ResourceManager.GetString("Altitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数値フォーカス可能
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AmiVoiceClusterForcus {
            get {
                return ResourceManager.GetString("AmiVoiceClusterForcus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定できる値は {0}/{1} になります。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string amiVoiceClusterTypeError {
            get {
                return ResourceManager.GetString("amiVoiceClusterTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力項目
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AmiVoiceEnable {
            get {
                return ResourceManager.GetString("AmiVoiceEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AmiVoiceライセンス数
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AmiVoiceLicense {
            get {
                return ResourceManager.GetString("AmiVoiceLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AmiVoice数値読み
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AmiVoiceNumericReading {
            get {
                return ResourceManager.GetString("AmiVoiceNumericReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択肢
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AmivoiceSelectItem {
            get {
                return ResourceManager.GetString("AmivoiceSelectItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定できる値は n～n+999になります
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string amiVoiceValueError {
            get {
                return ResourceManager.GetString("amiVoiceValueError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ゼロ読み
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AmiVoiceZeroReading {
            get {
                return ResourceManager.GetString("AmiVoiceZeroReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AnswerBack
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AnswerBack {
            get {
                return ResourceManager.GetString("AnswerBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「Sheet : 1」、もしくは「リビジョン」の表示でアンサーバック項目が行単位で1つも入力されていないファイルの数量を集計（1行以上入力されていればサマリ集計）
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AnswerbackClusterVoice {
            get {
                return ResourceManager.GetString("AnswerbackClusterVoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アンサーバックファイル数量
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AnswerbackValue {
            get {
                return ResourceManager.GetString("AnswerbackValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   任意の文字列
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AnyString {
            get {
                return ResourceManager.GetString("AnyString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   APIライセンス
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string APILicense {
            get {
                return ResourceManager.GetString("APILicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   APIロール
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string APIRole {
            get {
                return ResourceManager.GetString("APIRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AppCreateReport {
            get {
                return ResourceManager.GetString("AppCreateReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文書作成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AppEditReport {
            get {
                return ResourceManager.GetString("AppEditReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請項目
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AppField {
            get {
                return ResourceManager.GetString("AppField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string applicant {
            get {
                return ResourceManager.GetString("applicant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者コメント
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string applicant_comment {
            get {
                return ResourceManager.GetString("applicant_comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請日
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string applicant_date {
            get {
                return ResourceManager.GetString("applicant_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者氏名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string applicant_name {
            get {
                return ResourceManager.GetString("applicant_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplicantLabel {
            get {
                return ResourceManager.GetString("ApplicantLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データの編集権限
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplicantLockSetting {
            get {
                return ResourceManager.GetString("ApplicantLockSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文書管理
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }

        public static string APPlier {
            get {
                return ResourceManager.GetString("APPlier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string apply_mail_name {
            get {
                return ResourceManager.GetString("apply_mail_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請 出力対象
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplyCharge {
            get {
                return ResourceManager.GetString("ApplyCharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請 承認なしの操作
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplyDirect {
            get {
                return ResourceManager.GetString("ApplyDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請工程にてCityServer7アクセス
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplyWebhook {
            get {
                return ResourceManager.GetString("ApplyWebhook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者リスト
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string appricantList {
            get {
                return ResourceManager.GetString("appricantList", resourceCulture);
            }
        }

        /// <summary>
        ///   承認印
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approval_sign {
            get {
                return ResourceManager.GetString("approval_sign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認状況
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApprovalStatus {
            get {
                return ResourceManager.GetString("ApprovalStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approve {
            get {
                return ResourceManager.GetString("approve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approve_mail_name {
            get {
                return ResourceManager.GetString("approve_mail_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   差戻承認完了日
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approve_remand_date {
            get {
                return ResourceManager.GetString("approve_remand_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認 出力対象
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveCharge {
            get {
                return ResourceManager.GetString("ApproveCharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者と承認者が同じ場合は端末での承認を行ってください。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveCheckMessage {
            get {
                return ResourceManager.GetString("ApproveCheckMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者の端末編集権限
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approveClusterEditFlg {
            get {
                return ResourceManager.GetString("approveClusterEditFlg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者コメント
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approveComment {
            get {
                return ResourceManager.GetString("approveComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Approved
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Approved {
            get {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認／差戻し
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveDialogTitle {
            get {
                return ResourceManager.GetString("ApproveDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認 承認なしの操作
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveDirect {
            get {
                return ResourceManager.GetString("ApproveDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認ルート
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveFlow {
            get {
                return ResourceManager.GetString("ApproveFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveLabel {
            get {
                return ResourceManager.GetString("ApproveLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approver {
            get {
                return ResourceManager.GetString("approver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者コメント
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approver_comment {
            get {
                return ResourceManager.GetString("approver_comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認／差戻完了日
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approver_date {
            get {
                return ResourceManager.GetString("approver_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーID
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approver_id {
            get {
                return ResourceManager.GetString("approver_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者氏名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approver_name {
            get {
                return ResourceManager.GetString("approver_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者リスト
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approverList {
            get {
                return ResourceManager.GetString("approverList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   代理で承認工程の処理を未処理にすると申請工程以前の作業に戻すことになります。/r/n処理を戻してよければ、OKを押して入力データ編集画面を開いて申請工程の処理を無効に戻して下さい。/r/n※申請工程の入力データ編集は【入力データ一覧】→【閲覧/編集】の対象入力データの【編集】で行えます。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string approveTerminalMessage {
            get {
                return ResourceManager.GetString("approveTerminalMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Approve Wait
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveWait {
            get {
                return ResourceManager.GetString("ApproveWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認工程にてCityServer7アクセス
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ApproveWebhook {
            get {
                return ResourceManager.GetString("ApproveWebhook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Approving
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Approving {
            get {
                return ResourceManager.GetString("Approving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票種別
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AppType {
            get {
                return ResourceManager.GetString("AppType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AudioRecordingのファイル形式
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AudioRecordingFileFormat {
            get {
                return ResourceManager.GetString("AudioRecordingFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Authenticated
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Authenticated {
            get {
                return ResourceManager.GetString("Authenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   認証に失敗しました。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AuthError {
            get {
                return ResourceManager.GetString("AuthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Auto
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成の作成日時
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_creation {
            get {
                return ResourceManager.GetString("auto_creation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DL用ファイルの自動生成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_download {
            get {
                return ResourceManager.GetString("auto_download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_gen {
            get {
                return ResourceManager.GetString("auto_gen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成項目の名称
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_gen_name {
            get {
                return ResourceManager.GetString("auto_gen_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_label_name {
            get {
                return ResourceManager.GetString("auto_label_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択時に再生成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_select_gen {
            get {
                return ResourceManager.GetString("auto_select_gen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成項目の再生成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string auto_select_gen_name {
            get {
                return ResourceManager.GetString("auto_select_gen_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動DL
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoDownload {
            get {
                return ResourceManager.GetString("AutoDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動PDF生成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoFileOutputSetting {
            get {
                return ResourceManager.GetString("AutoFileOutputSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成項目を{0}バイトまで縮める必要があるため、生成を中止しました。
        ///対象ビューの({1})カラム入力データを変更してください。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoGenerateError_OverFlow {
            get {
                return ResourceManager.GetString("AutoGenerateError_OverFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成項目
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoGenerateFunction {
            get {
                return ResourceManager.GetString("AutoGenerateFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成項目カラム：[ {0} ] のカラム容量超過となったため、自動生成項目を変更し再度保存してください。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoGenerateResource_ErrorMessage {
            get {
                return ResourceManager.GetString("AutoGenerateResource-ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabel {
            get {
                return ResourceManager.GetString("AutoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ定義の表示順が先のユーザ入力の選択肢を１つ指定ください。自動生成するラベルの範囲は指定しているユーザ入力の選択肢の下層での自動生成になります。
        ///範囲外の選択肢を指定した場合は、先に選択している選択肢に合わせて、自動生成ラベルが作成される場合があります。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelBottomLayerMessage {
            get {
                return ResourceManager.GetString("AutoLabelBottomLayerMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   RD006
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelClusterDisplayValueExample {
            get {
                return ResourceManager.GetString("AutoLabelClusterDisplayValueExample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ表示順
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelClusterIndex {
            get {
                return ResourceManager.GetString("AutoLabelClusterIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   RD006005/5
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelClusterValueExample {
            get {
                return ResourceManager.GetString("AutoLabelClusterValueExample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「大項目/小項目/施工状況/パラメータ」
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelClusterValueExplanation {
            get {
                return ResourceManager.GetString("AutoLabelClusterValueExplanation", resourceCulture);
            }
        }

        public static string AutoLabelDeleteMessage {
            get {
                return ResourceManager.GetString("AutoLabelDeleteMessage", resourceCulture);
            }
        }

        public static string AutoLabelErrorSheetNoOrClusterIndexIsNotNumber {
            get {
                return ResourceManager.GetString("AutoLabelErrorSheetNoOrClusterIndexIsNotNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   RD006001
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelExample1 {
            get {
                return ResourceManager.GetString("AutoLabelExample1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   RD006005
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelExample2 {
            get {
                return ResourceManager.GetString("AutoLabelExample2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemClusterDisplayValue {
            get {
                return ResourceManager.GetString("AutoLabelItemClusterDisplayValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ[値]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemClusterValue {
            get {
                return ResourceManager.GetString("AutoLabelItemClusterValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定義名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemDefName {
            get {
                return ResourceManager.GetString("AutoLabelItemDefName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ[リスト]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemList {
            get {
                return ResourceManager.GetString("AutoLabelItemList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ登録日[dd]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistDatedd {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistDatedd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ登録日[HH]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistDateHH {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistDateHH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ登録日[m]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistDatem {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistDatem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ登録日[mm]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistDateMM {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistDateMM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ登録日[ss]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistDatess {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistDatess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ登録日[yyyy]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistDateyyyy {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistDateyyyy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ　入力作成ユーザー
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistUser {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ　入力作成ユーザー名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRegistUserName {
            get {
                return ResourceManager.GetString("AutoLabelItemRegistUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考①
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark1 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考⑩
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark10 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考②
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark2 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考③
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark3 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考④
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark4 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考⑤
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark5 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考⑥
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark6 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考⑦
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark7 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考⑧
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark8 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_備考⑨
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemRemark9 {
            get {
                return ResourceManager.GetString("AutoLabelItemRemark9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書_報告書名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemReportName {
            get {
                return ResourceManager.GetString("AutoLabelItemReportName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日付情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemTypeDateInfo {
            get {
                return ResourceManager.GetString("AutoLabelItemTypeDateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   品質管理①[リスト]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemTypeList {
            get {
                return ResourceManager.GetString("AutoLabelItemTypeList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   報告書情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemTypeReportInfo {
            get {
                return ResourceManager.GetString("AutoLabelItemTypeReportInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelItemTypeUserInfo {
            get {
                return ResourceManager.GetString("AutoLabelItemTypeUserInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ[No]
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelSheetNo {
            get {
                return ResourceManager.GetString("AutoLabelSheetNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ呼び出しの区切り文字はスラッシュ。範囲指定はハイフン。
        ///呼び出し例　RD006　ID/申請者　または
        ///RD006　ID/申請者
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoLabelSlashHierarchyMessage {
            get {
                return ResourceManager.GetString("AutoLabelSlashHierarchyMessage", resourceCulture);
            }
        }

        public static string AutoNumberingLog {
            get {
                return ResourceManager.GetString("AutoNumberingLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リビジョンの設定で指定されているコードが設計書番号の指定の途中に含まれているか確認してください。リビジョンのアルファベットコードはこれ以降に出現しないことや、入力帳票ファイル名管理にリビジョンが記載されていることを確認して下さい。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoNumberingMessage {
            get {
                return ResourceManager.GetString("AutoNumberingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番\rリビジョン
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoNumberingRevNo {
            get {
                return ResourceManager.GetString("AutoNumberingRevNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番ルール設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoNumberingRule {
            get {
                return ResourceManager.GetString("AutoNumberingRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番\r範囲
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoNumberingValue {
            get {
                return ResourceManager.GetString("AutoNumberingValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動出力
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutput {
            get {
                return ResourceManager.GetString("AutoOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PDFファイルが削除できません。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFileDeleteErrorMessage {
            get {
                return ResourceManager.GetString("AutoOutputFileDeleteErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択したPDFファイルを削除しますか？
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFileDeleteMessage {
            get {
                return ResourceManager.GetString("AutoOutputFileDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動生成PDFファイルが存在しません。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFileIsNone {
            get {
                return ResourceManager.GetString("AutoOutputFileIsNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFileName {
            get {
                return ResourceManager.GetString("AutoOutputFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレビュー
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFilePrev {
            get {
                return ResourceManager.GetString("AutoOutputFilePrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルサイズ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFileSize {
            get {
                return ResourceManager.GetString("AutoOutputFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル種別
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoOutputFileType {
            get {
                return ResourceManager.GetString("AutoOutputFileType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   前に戻す
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoReset {
            get {
                return ResourceManager.GetString("AutoReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   戻る
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   背景画
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string background_image {
            get {
                return ResourceManager.GetString("background_image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   背景色
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackgroundColor {
            get {
                return ResourceManager.GetString("BackgroundColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   戻る列インデックス番号
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackIndex {
            get {
                return ResourceManager.GetString("BackIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプリケーションの起動は行えません。「定義選択画面へ戻ってください」
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackToSelectDef {
            get {
                return ResourceManager.GetString("BackToSelectDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプリケーションの起動は行えません。Viewを選択画面へ戻ってください。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackToSelectView {
            get {
                return ResourceManager.GetString("BackToSelectView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バックアップ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Backup {
            get {
                return ResourceManager.GetString("Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バックアップ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackupFile {
            get {
                return ResourceManager.GetString("BackupFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択したバックアップファイルを削除しますか？
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackupFileDeleteConfirmMessage {
            get {
                return ResourceManager.GetString("BackupFileDeleteConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バックアップファイルが削除できません。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BackupFileDeleteErrorMessage {
            get {
                return ResourceManager.GetString("BackupFileDeleteErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基本情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BaseInfomation {
            get {
                return ResourceManager.GetString("BaseInfomation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BASIC認証
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BasicAuthentication {
            get {
                return ResourceManager.GetString("BasicAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定した距離
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BeaconDistance {
            get {
                return ResourceManager.GetString("BeaconDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定した距離の値
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BeaconDistance0 {
            get {
                return ResourceManager.GetString("BeaconDistance0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定した距離の値はビーコンからの&gt;=距離の値です
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BeaconDistance1 {
            get {
                return ResourceManager.GetString("BeaconDistance1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   12
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BeaconDistance2 {
            get {
                return ResourceManager.GetString("BeaconDistance2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bearer認証
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BearerAuthentication {
            get {
                return ResourceManager.GetString("BearerAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集前
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BeforeEditing {
            get {
                return ResourceManager.GetString("BeforeEditing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   のグループに所属しているためグループ削除はできません。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BelongToGroupMessage {
            get {
                return ResourceManager.GetString("BelongToGroupMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   は選択しているグループを親グループに指定しているためグループ削除はできません
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BelongToUpperGroupMessage {
            get {
                return ResourceManager.GetString("BelongToUpperGroupMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BIM360クレデンシャル設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Bim360CredentialSetting {
            get {
                return ResourceManager.GetString("Bim360CredentialSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BIM360クレデンシャルID連携情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Bim360LinkageInformation {
            get {
                return ResourceManager.GetString("Bim360LinkageInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BIM360連携設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Bim360LinkageSetting {
            get {
                return ResourceManager.GetString("Bim360LinkageSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BIM360出力ログ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Bim360OutputLog {
            get {
                return ResourceManager.GetString("Bim360OutputLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BIM360出力設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Bim360OutputSetting {
            get {
                return ResourceManager.GetString("Bim360OutputSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リンク
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BindByAutoGenerate {
            get {
                return ResourceManager.GetString("BindByAutoGenerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面リスト
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BindByManual {
            get {
                return ResourceManager.GetString("BindByManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通し設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Binder {
            get {
                return ResourceManager.GetString("Binder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通し設定番号
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BinderCreate {
            get {
                return ResourceManager.GetString("BinderCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   印刷用
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BinderLabel {
            get {
                return ResourceManager.GetString("BinderLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通し設定番号
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BinderMaster {
            get {
                return ResourceManager.GetString("BinderMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通し設定番号入力
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BinderMasterName {
            get {
                return ResourceManager.GetString("BinderMasterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通し設定番号操作
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BinderMasterOperation {
            get {
                return ResourceManager.GetString("BinderMasterOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通し設定番号リンク表示HTML
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BinderName {
            get {
                return ResourceManager.GetString("BinderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   位置情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizBrilaTraResouces_GPS {
            get {
                return ResourceManager.GetString("BizBrilaTraResouces-GPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザー情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizBrilaTraResouces_RegistUser {
            get {
                return ResourceManager.GetString("BizBrilaTraResouces-RegistUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力完了
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizDataOutputResource_Completed {
            get {
                return ResourceManager.GetString("BizDataOutputResource-Completed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   再出力期限
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizDataOutputResource_Expire {
            get {
                return ResourceManager.GetString("BizDataOutputResource-Expire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizDataOutputResource_Label {
            get {
                return ResourceManager.GetString("BizDataOutputResource-Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ編集権限
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizDataOutputResource_RegistUser {
            get {
                return ResourceManager.GetString("BizDataOutputResource-RegistUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基幹システムライセンス数
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BizMobileLicense {
            get {
                return ResourceManager.GetString("BizMobileLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   本文
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string body {
            get {
                return ResourceManager.GetString("body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   太文字
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string bold {
            get {
                return ResourceManager.GetString("bold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   冊子
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Book {
            get {
                return ResourceManager.GetString("Book", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対象下層のみ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string bottom_layer {
            get {
                return ResourceManager.GetString("bottom_layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   下に出力
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string bottom_position {
            get {
                return ResourceManager.GetString("bottom_position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Boxのクレデンシャル
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxCredentialSetting {
            get {
                return ResourceManager.GetString("BoxCredentialSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BOXフォルダ生成設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxFolderCreateSetting {
            get {
                return ResourceManager.GetString("BoxFolderCreateSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BOXフォルダ仕様
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxFolderSpecification {
            get {
                return ResourceManager.GetString("BoxFolderSpecification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BoxクレデンシャルID連携情報
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxLinkageInformation {
            get {
                return ResourceManager.GetString("BoxLinkageInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Box連携設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxLinkageSetting {
            get {
                return ResourceManager.GetString("BoxLinkageSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BoxCredential
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxOutputLog {
            get {
                return ResourceManager.GetString("BoxOutputLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   boxフォルダ出力設定
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BoxOutputSetting {
            get {
                return ResourceManager.GetString("BoxOutputSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて表示
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BreakDown {
            get {
                return ResourceManager.GetString("BreakDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ブラウザ名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BrowserName {
            get {
                return ResourceManager.GetString("BrowserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一括承認
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BulkApprove {
            get {
                return ResourceManager.GetString("BulkApprove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ編集
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string BulkEdit {
            get {
                return ResourceManager.GetString("BulkEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォルダ作成
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ButtonCopyMultiSelectMesasge {
            get {
                return ResourceManager.GetString("ButtonCopyMultiSelectMesasge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピーの対象の入力データ1件の入力データの一覧から指定を指定してください
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ButtonCopyNoSelectMessage {
            get {
                return ResourceManager.GetString("ButtonCopyNoSelectMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ButtonCount {
            get {
                return ResourceManager.GetString("ButtonCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   お手数をおかけし恐れ入りますが、再度削除を押して下さい。
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ButtonDeleteNoSelectMessage {
            get {
                return ResourceManager.GetString("ButtonDeleteNoSelectMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番　採番　最大値設定エラー
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CalcMaxError {
            get {
                return ResourceManager.GetString("CalcMaxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番　採番　最小値設定エラー
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CalcMinError {
            get {
                return ResourceManager.GetString("CalcMinError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動集計機能を利用する
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CalculateEnable {
            get {
                return ResourceManager.GetString("CalculateEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カレンダーフォーマット
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CalendarFormat {
            get {
                return ResourceManager.GetString("CalendarFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カレンダー
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CalendarView {
            get {
                return ResourceManager.GetString("CalendarView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PDFで開く
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string can_open_as_pdf {
            get {
                return ResourceManager.GetString("can_open_as_pdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メール送信時添付書類にする
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string can_send_mail_as_attachment {
            get {
                return ResourceManager.GetString("can_send_mail_as_attachment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取消
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通知先（転送先）
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string carboncopy {
            get {
                return ResourceManager.GetString("carboncopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   認証
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Certification {
            get {
                return ResourceManager.GetString("Certification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更者名
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string change_mail_name {
            get {
                return ResourceManager.GetString("change_mail_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更理由
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string change_reason {
            get {
                return ResourceManager.GetString("change_reason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   管理者パスワードの変更
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ChangeAdminPassword {
            get {
                return ResourceManager.GetString("ChangeAdminPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更 承認なしの操作
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ChangeDirect {
            get {
                return ResourceManager.GetString("ChangeDirect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更工程にてCityServer7アクセス
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ChangeWebhook {
            get {
                return ResourceManager.GetString("ChangeWebhook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力対象
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string charge {
            get {
                return ResourceManager.GetString("charge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   条件選択
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CheckCondiiton {
            get {
                return ResourceManager.GetString("CheckCondiiton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   条件選択をせずに
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CheckNoneCondiiton {
            get {
                return ResourceManager.GetString("CheckNoneCondiiton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検査結果
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string CheckResult {
            get {
                return ResourceManager.GetString("CheckResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   子ラベル
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ChildLabel {
            get {
                return ResourceManager.GetString("ChildLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作業グループ選択
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ChooseWorkingGroup {
            get {
                return ResourceManager.GetString("ChooseWorkingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作業ユーザー選択
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ChooseWorkingUser {
            get {
                return ResourceManager.GetString("ChooseWorkingUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クリア
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者データクリア
        ///のような型付けされたローカライズされた文字列を検索します。
        /// </summary>
        public static string ClearApplicant {
            get {
                return ResourceManager.GetString("ClearApplicant", resourceCulture);
            }
        }
    }
}
