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
        
        /// <summary>
        ///   ClientAddress に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClientAddress {
            get {
                return ResourceManager.GetString("ClientAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClientId に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClientId {
            get {
                return ResourceManager.GetString("ClientId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClientName に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClientName {
            get {
                return ResourceManager.GetString("ClientName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cluster に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Cluster {
            get {
                return ResourceManager.GetString("Cluster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_id に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_id {
            get {
                return ResourceManager.GetString("cluster_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_name {
            get {
                return ResourceManager.GetString("cluster_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks1 {
            get {
                return ResourceManager.GetString("cluster_remarks1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks10 {
            get {
                return ResourceManager.GetString("cluster_remarks10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks2 {
            get {
                return ResourceManager.GetString("cluster_remarks2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks3 {
            get {
                return ResourceManager.GetString("cluster_remarks3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks4 {
            get {
                return ResourceManager.GetString("cluster_remarks4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks5 {
            get {
                return ResourceManager.GetString("cluster_remarks5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks6 {
            get {
                return ResourceManager.GetString("cluster_remarks6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks7 {
            get {
                return ResourceManager.GetString("cluster_remarks7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks8 {
            get {
                return ResourceManager.GetString("cluster_remarks8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_remarks9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_remarks9 {
            get {
                return ResourceManager.GetString("cluster_remarks9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_role に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_role {
            get {
                return ResourceManager.GetString("cluster_role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_role_holder に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_role_holder {
            get {
                return ResourceManager.GetString("cluster_role_holder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   cluster_type に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string cluster_type {
            get {
                return ResourceManager.GetString("cluster_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterDisplayValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterDisplayValue {
            get {
                return ResourceManager.GetString("ClusterDisplayValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterNameChange に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterNameChange {
            get {
                return ResourceManager.GetString("ClusterNameChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterType に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterType {
            get {
                return ResourceManager.GetString("ClusterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeCalendarDate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeCalendarDate {
            get {
                return ResourceManager.GetString("ClusterTypeCalendarDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeCheck に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeCheck {
            get {
                return ResourceManager.GetString("ClusterTypeCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeDate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeDate {
            get {
                return ResourceManager.GetString("ClusterTypeDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeInputNumeric に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeInputNumeric {
            get {
                return ResourceManager.GetString("ClusterTypeInputNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeKeyboardText に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeKeyboardText {
            get {
                return ResourceManager.GetString("ClusterTypeKeyboardText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeMultipleChoiceNumber に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeMultipleChoiceNumber {
            get {
                return ResourceManager.GetString("ClusterTypeMultipleChoiceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeMultiSelect に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeMultiSelect {
            get {
                return ResourceManager.GetString("ClusterTypeMultiSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeNumberHours に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeNumberHours {
            get {
                return ResourceManager.GetString("ClusterTypeNumberHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeNumeric に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeNumeric {
            get {
                return ResourceManager.GetString("ClusterTypeNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeSelect に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeSelect {
            get {
                return ResourceManager.GetString("ClusterTypeSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterTypeTime に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterTypeTime {
            get {
                return ResourceManager.GetString("ClusterTypeTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ClusterValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ClusterValue {
            get {
                return ResourceManager.GetString("ClusterValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11101 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11101 {
            get {
                return ResourceManager.GetString("Code11101", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11102 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11102 {
            get {
                return ResourceManager.GetString("Code11102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11103 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11103 {
            get {
                return ResourceManager.GetString("Code11103", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11104 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11104 {
            get {
                return ResourceManager.GetString("Code11104", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11105 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11105 {
            get {
                return ResourceManager.GetString("Code11105", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11106 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11106 {
            get {
                return ResourceManager.GetString("Code11106", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11107 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11107 {
            get {
                return ResourceManager.GetString("Code11107", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code11108 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code11108 {
            get {
                return ResourceManager.GetString("Code11108", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code16000 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code16000 {
            get {
                return ResourceManager.GetString("Code16000", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Code17002 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Code17002 {
            get {
                return ResourceManager.GetString("Code17002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CollapsedFalse に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CollapsedFalse {
            get {
                return ResourceManager.GetString("CollapsedFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CollapsedTrue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CollapsedTrue {
            get {
                return ResourceManager.GetString("CollapsedTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Column に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ColumnDef に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ColumnDef {
            get {
                return ResourceManager.GetString("ColumnDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   com_id に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string com_id {
            get {
                return ResourceManager.GetString("com_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   com_index に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string com_index {
            get {
                return ResourceManager.GetString("com_index", resourceCulture);
            }
        }
        
        /// <summary>
        ///   com_key に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string com_key {
            get {
                return ResourceManager.GetString("com_key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   com_locale に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string com_locale {
            get {
                return ResourceManager.GetString("com_locale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   com_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string com_name {
            get {
                return ResourceManager.GetString("com_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   com_value に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string com_value {
            get {
                return ResourceManager.GetString("com_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment1 {
            get {
                return ResourceManager.GetString("Comment1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment10 {
            get {
                return ResourceManager.GetString("Comment10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment2 {
            get {
                return ResourceManager.GetString("Comment2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment3 {
            get {
                return ResourceManager.GetString("Comment3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment4 {
            get {
                return ResourceManager.GetString("Comment4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment5 {
            get {
                return ResourceManager.GetString("Comment5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment6 {
            get {
                return ResourceManager.GetString("Comment6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment7 {
            get {
                return ResourceManager.GetString("Comment7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment8 {
            get {
                return ResourceManager.GetString("Comment8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Comment9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment9 {
            get {
                return ResourceManager.GetString("Comment9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label1 {
            get {
                return ResourceManager.GetString("comment_label1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label10 {
            get {
                return ResourceManager.GetString("comment_label10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label2 {
            get {
                return ResourceManager.GetString("comment_label2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label3 {
            get {
                return ResourceManager.GetString("comment_label3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label4 {
            get {
                return ResourceManager.GetString("comment_label4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label5 {
            get {
                return ResourceManager.GetString("comment_label5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label6 {
            get {
                return ResourceManager.GetString("comment_label6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label7 {
            get {
                return ResourceManager.GetString("comment_label7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label8 {
            get {
                return ResourceManager.GetString("comment_label8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   comment_label9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string comment_label9 {
            get {
                return ResourceManager.GetString("comment_label9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CommonKey に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CommonKey {
            get {
                return ResourceManager.GetString("CommonKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   complete_mail に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string complete_mail {
            get {
                return ResourceManager.GetString("complete_mail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   complete_mail_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string complete_mail_name {
            get {
                return ResourceManager.GetString("complete_mail_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConfirmDefStartDate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmDefStartDate {
            get {
                return ResourceManager.GetString("ConfirmDefStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConfirmDupulicateVoiceValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmDupulicateVoiceValue {
            get {
                return ResourceManager.GetString("ConfirmDupulicateVoiceValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConmasAdminMsUser に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConmasAdminMsUser {
            get {
                return ResourceManager.GetString("ConmasAdminMsUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_IMAGE に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_IMAGE {
            get {
                return ResourceManager.GetString("CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_IMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_LOG に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_LOG {
            get {
                return ResourceManager.GetString("CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_LOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_OTHER に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_OTHER {
            get {
                return ResourceManager.GetString("CONMASMANAGER_MODEL_BACKUPFILESINDEXMODEL_FILETYPENAME_OTHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConMasResource-applicant に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConMasResource_applicant {
            get {
                return ResourceManager.GetString("ConMasResource-applicant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConMasResource-approve に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConMasResource_approve {
            get {
                return ResourceManager.GetString("ConMasResource-approve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConMasResource-Approver に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConMasResource_Approver {
            get {
                return ResourceManager.GetString("ConMasResource-Approver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConMasResource-def_applicant に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConMasResource_def_applicant {
            get {
                return ResourceManager.GetString("ConMasResource-def_applicant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConMasResource-def_approver に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConMasResource_def_approver {
            get {
                return ResourceManager.GetString("ConMasResource-def_approver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ConMasResource-remand に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ConMasResource_remand {
            get {
                return ResourceManager.GetString("ConMasResource-remand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ContentType に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ContentType {
            get {
                return ResourceManager.GetString("ContentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ControlDateTime に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlDateTime {
            get {
                return ResourceManager.GetString("ControlDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Copy に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   copy_disable に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string copy_disable {
            get {
                return ResourceManager.GetString("copy_disable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   copy_disable_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string copy_disable_name {
            get {
                return ResourceManager.GetString("copy_disable_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CopyReportErrorNoneDef に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CopyReportErrorNoneDef {
            get {
                return ResourceManager.GetString("CopyReportErrorNoneDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CopyReportErrorRole に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CopyReportErrorRole {
            get {
                return ResourceManager.GetString("CopyReportErrorRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateBinderNum に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateBinderNum {
            get {
                return ResourceManager.GetString("CreateBinderNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateDate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateDate {
            get {
                return ResourceManager.GetString("CreateDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateDateTime に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateDateTime {
            get {
                return ResourceManager.GetString("CreateDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateNumberingRule に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateNumberingRule {
            get {
                return ResourceManager.GetString("CreateNumberingRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateRoleMode に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateRoleMode {
            get {
                return ResourceManager.GetString("CreateRoleMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateTime に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateTime {
            get {
                return ResourceManager.GetString("CreateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateUserId に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateUserId {
            get {
                return ResourceManager.GetString("CreateUserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CreateWeek に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CreateWeek {
            get {
                return ResourceManager.GetString("CreateWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EdgeOCRErrorMessageInvalidFileFormat に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EdgeOCRErrorMessageInvalidFileFormat {
            get {
                return ResourceManager.GetString("EdgeOCRErrorMessageInvalidFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EdgeOCRErrorMessageInvalidLicenseInfomation に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EdgeOCRErrorMessageInvalidLicenseInfomation {
            get {
                return ResourceManager.GetString("EdgeOCRErrorMessageInvalidLicenseInfomation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EdgeOCRErrorMessageNoLicense に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EdgeOCRErrorMessageNoLicense {
            get {
                return ResourceManager.GetString("EdgeOCRErrorMessageNoLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EdgeOCRErrorMessageNoTerminalSelected に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EdgeOCRErrorMessageNoTerminalSelected {
            get {
                return ResourceManager.GetString("EdgeOCRErrorMessageNoTerminalSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EdgeOCRErrorMessageOverLimitOfTerminals に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EdgeOCRErrorMessageOverLimitOfTerminals {
            get {
                return ResourceManager.GetString("EdgeOCRErrorMessageOverLimitOfTerminals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ErrorMessageEditLockedDefinition に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrorMessageEditLockedDefinition {
            get {
                return ResourceManager.GetString("ErrorMessageEditLockedDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Exists に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Exists {
            get {
                return ResourceManager.GetString("Exists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ManualReset に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ManualReset {
            get {
                return ResourceManager.GetString("ManualReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   master_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string master_name {
            get {
                return ResourceManager.GetString("master_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MaximumValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MaximumValue {
            get {
                return ResourceManager.GetString("MaximumValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudApiCreateSnapshotError に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudApiCreateSnapshotError {
            get {
                return ResourceManager.GetString("MbCloudApiCreateSnapshotError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudApiCredentialError に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudApiCredentialError {
            get {
                return ResourceManager.GetString("MbCloudApiCredentialError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudConrimMessageOverwrite に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudConrimMessageOverwrite {
            get {
                return ResourceManager.GetString("MbCloudConrimMessageOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudErrorMessageDuplicatedFieldName に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudErrorMessageDuplicatedFieldName {
            get {
                return ResourceManager.GetString("MbCloudErrorMessageDuplicatedFieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudErrorMessageInvalidEncoding に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudErrorMessageInvalidEncoding {
            get {
                return ResourceManager.GetString("MbCloudErrorMessageInvalidEncoding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudErrorMessageOverFieldsLimit に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudErrorMessageOverFieldsLimit {
            get {
                return ResourceManager.GetString("MbCloudErrorMessageOverFieldsLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudErrorMessageRequiredItems に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudErrorMessageRequiredItems {
            get {
                return ResourceManager.GetString("MbCloudErrorMessageRequiredItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MbCloudRealtimeLinkageEnabled に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MbCloudRealtimeLinkageEnabled {
            get {
                return ResourceManager.GetString("MbCloudRealtimeLinkageEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MeIdSsoAllow に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MeIdSsoAllow {
            get {
                return ResourceManager.GetString("MeIdSsoAllow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   menu_title に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string menu_title {
            get {
                return ResourceManager.GetString("menu_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageAlreadyRegistered に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageAlreadyRegistered {
            get {
                return ResourceManager.GetString("MessageAlreadyRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageAttributeTemplateNotUseCabinet に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageAttributeTemplateNotUseCabinet {
            get {
                return ResourceManager.GetString("MessageAttributeTemplateNotUseCabinet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageBody に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageBody {
            get {
                return ResourceManager.GetString("MessageBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageDuplicateFor に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageDuplicateFor {
            get {
                return ResourceManager.GetString("MessageDuplicateFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageDuplicateTargetDateInAutoGenerateFile に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageDuplicateTargetDateInAutoGenerateFile {
            get {
                return ResourceManager.GetString("MessageDuplicateTargetDateInAutoGenerateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageExistInvalidDateInAutoGenerateFile に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageExistInvalidDateInAutoGenerateFile {
            get {
                return ResourceManager.GetString("MessageExistInvalidDateInAutoGenerateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageFailedCommon に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFailedCommon {
            get {
                return ResourceManager.GetString("MessageFailedCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageFailedToOAuthAuthorization に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFailedToOAuthAuthorization {
            get {
                return ResourceManager.GetString("MessageFailedToOAuthAuthorization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageFailedWithReason に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFailedWithReason {
            get {
                return ResourceManager.GetString("MessageFailedWithReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageFileAlreadyUploaded に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFileAlreadyUploaded {
            get {
                return ResourceManager.GetString("MessageFileAlreadyUploaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageFolderContainsInvalidChar に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageFolderContainsInvalidChar {
            get {
                return ResourceManager.GetString("MessageFolderContainsInvalidChar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageHeader に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageHeader {
            get {
                return ResourceManager.GetString("MessageHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageIcon に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageIcon {
            get {
                return ResourceManager.GetString("MessageIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageImage に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageImage {
            get {
                return ResourceManager.GetString("MessageImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageImageHeader に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageImageHeader {
            get {
                return ResourceManager.GetString("MessageImageHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageInvalidAutoGenerateFileByProhibitRep に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageInvalidAutoGenerateFileByProhibitRep {
            get {
                return ResourceManager.GetString("MessageInvalidAutoGenerateFileByProhibitRep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageInvalidDestReportType に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageInvalidDestReportType {
            get {
                return ResourceManager.GetString("MessageInvalidDestReportType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageInvalidSrcReportType に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageInvalidSrcReportType {
            get {
                return ResourceManager.GetString("MessageInvalidSrcReportType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageIsDuplicateExcelMemo に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageIsDuplicateExcelMemo {
            get {
                return ResourceManager.GetString("MessageIsDuplicateExcelMemo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageLimitDays に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageLimitDays {
            get {
                return ResourceManager.GetString("MessageLimitDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageMaxNumberOfFiles に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageMaxNumberOfFiles {
            get {
                return ResourceManager.GetString("MessageMaxNumberOfFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotAllowedDeleteAutoOutputFiles に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotAllowedDeleteAutoOutputFiles {
            get {
                return ResourceManager.GetString("MessageNotAllowedDeleteAutoOutputFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotAllowedSetting に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotAllowedSetting {
            get {
                return ResourceManager.GetString("MessageNotAllowedSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotAllowedUploadedFile に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotAllowedUploadedFile {
            get {
                return ResourceManager.GetString("MessageNotAllowedUploadedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotExistFor に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotExistFor {
            get {
                return ResourceManager.GetString("MessageNotExistFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotExistIWproFolderCreatePermittion に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotExistIWproFolderCreatePermittion {
            get {
                return ResourceManager.GetString("MessageNotExistIWproFolderCreatePermittion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotExistMappingForDailyReportCluster に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotExistMappingForDailyReportCluster {
            get {
                return ResourceManager.GetString("MessageNotExistMappingForDailyReportCluster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotExistTargetDate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotExistTargetDate {
            get {
                return ResourceManager.GetString("MessageNotExistTargetDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotExistTargetDateInAutoGenerateFile に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotExistTargetDateInAutoGenerateFile {
            get {
                return ResourceManager.GetString("MessageNotExistTargetDateInAutoGenerateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotSelectCompletedRep に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotSelectCompletedRep {
            get {
                return ResourceManager.GetString("MessageNotSelectCompletedRep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotSelectRepNotIncludeSrcDef に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotSelectRepNotIncludeSrcDef {
            get {
                return ResourceManager.GetString("MessageNotSelectRepNotIncludeSrcDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotSelectSameDef に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotSelectSameDef {
            get {
                return ResourceManager.GetString("MessageNotSelectSameDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageNotSpecifiedInFolder に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageNotSpecifiedInFolder {
            get {
                return ResourceManager.GetString("MessageNotSpecifiedInFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageOverNumberOfScanditLicense に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageOverNumberOfScanditLicense {
            get {
                return ResourceManager.GetString("MessageOverNumberOfScanditLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageRequiredInAutoGenerateFile に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageRequiredInAutoGenerateFile {
            get {
                return ResourceManager.GetString("MessageRequiredInAutoGenerateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageResetAutoNumberingSequence に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageResetAutoNumberingSequence {
            get {
                return ResourceManager.GetString("MessageResetAutoNumberingSequence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageSelectLimit に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageSelectLimit {
            get {
                return ResourceManager.GetString("MessageSelectLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageStringOverLength に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageStringOverLength {
            get {
                return ResourceManager.GetString("MessageStringOverLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageUnauthorizedExtension に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageUnauthorizedExtension {
            get {
                return ResourceManager.GetString("MessageUnauthorizedExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageUploadedFileNotIrfd に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageUploadedFileNotIrfd {
            get {
                return ResourceManager.GetString("MessageUploadedFileNotIrfd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageUploadedFileNotPdf に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageUploadedFileNotPdf {
            get {
                return ResourceManager.GetString("MessageUploadedFileNotPdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MessageUrl に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MessageUrl {
            get {
                return ResourceManager.GetString("MessageUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MinimumValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MinimumValue {
            get {
                return ResourceManager.GetString("MinimumValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Minute に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mobile_report_save に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string mobile_report_save {
            get {
                return ResourceManager.GetString("mobile_report_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mobile_report_save_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string mobile_report_save_name {
            get {
                return ResourceManager.GetString("mobile_report_save_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mobile_save に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string mobile_save {
            get {
                return ResourceManager.GetString("mobile_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mobile_save_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string mobile_save_name {
            get {
                return ResourceManager.GetString("mobile_save_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MobileDisplay に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MobileDisplay {
            get {
                return ResourceManager.GetString("MobileDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MobileListDisplayNo に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MobileListDisplayNo {
            get {
                return ResourceManager.GetString("MobileListDisplayNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Monday に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Monday {
            get {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Monthly に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MonthlyReport に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MonthlyReport {
            get {
                return ResourceManager.GetString("MonthlyReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MotionBoardCloudLinkageSetting に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionBoardCloudLinkageSetting {
            get {
                return ResourceManager.GetString("MotionBoardCloudLinkageSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_COMPARE に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_COMPARE {
            get {
                return ResourceManager.GetString("MSG_COMPARE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_DELETE_FAILUED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_DELETE_FAILUED {
            get {
                return ResourceManager.GetString("MSG_DELETE_FAILUED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_DELETE_SUCCESS に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_DELETE_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_DELETE_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_FAILUED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_FAILUED {
            get {
                return ResourceManager.GetString("MSG_FAILUED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_FILE_EXISTS_NAME に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_FILE_EXISTS_NAME {
            get {
                return ResourceManager.GetString("MSG_FILE_EXISTS_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_HTTP_STATUS_CODE に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_HTTP_STATUS_CODE {
            get {
                return ResourceManager.GetString("MSG_HTTP_STATUS_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_INSERT_FAILUED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_INSERT_FAILUED {
            get {
                return ResourceManager.GetString("MSG_INSERT_FAILUED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_INSERT_SUCCESS に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_INSERT_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_INSERT_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_INVALID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_INVALID {
            get {
                return ResourceManager.GetString("MSG_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_REGEX に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_REGEX {
            get {
                return ResourceManager.GetString("MSG_REGEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_REQUIRED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_REQUIRED {
            get {
                return ResourceManager.GetString("MSG_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_REQUIRED_EITHER に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_REQUIRED_EITHER {
            get {
                return ResourceManager.GetString("MSG_REQUIRED_EITHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_REQUIRED_SELECT に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_REQUIRED_SELECT {
            get {
                return ResourceManager.GetString("MSG_REQUIRED_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_SEND_FAILED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_SEND_FAILED {
            get {
                return ResourceManager.GetString("MSG_SEND_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_SPELL_MISS に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_SPELL_MISS {
            get {
                return ResourceManager.GetString("MSG_SPELL_MISS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_TEST_MAIL_SEND_FAILUED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_TEST_MAIL_SEND_FAILUED {
            get {
                return ResourceManager.GetString("MSG_TEST_MAIL_SEND_FAILUED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_UPDATE_FAILUED に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_UPDATE_FAILUED {
            get {
                return ResourceManager.GetString("MSG_UPDATE_FAILUED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_UPDATE_SUCCESS に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_UPDATE_SUCCESS {
            get {
                return ResourceManager.GetString("MSG_UPDATE_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_UPLOAD_NOT_IMAGE に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_UPLOAD_NOT_IMAGE {
            get {
                return ResourceManager.GetString("MSG_UPLOAD_NOT_IMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSG_VALID_INTEGER に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_VALID_INTEGER {
            get {
                return ResourceManager.GetString("MSG_VALID_INTEGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MsgChangeReasonError に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgChangeReasonError {
            get {
                return ResourceManager.GetString("MsgChangeReasonError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MsgChangeReasonError2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgChangeReasonError2 {
            get {
                return ResourceManager.GetString("MsgChangeReasonError2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MsgNotEditableKeypadModeError に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MsgNotEditableKeypadModeError {
            get {
                return ResourceManager.GetString("MsgNotEditableKeypadModeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mst_label_id に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string mst_label_id {
            get {
                return ResourceManager.GetString("mst_label_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   mstCommon に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string mstCommon {
            get {
                return ResourceManager.GetString("mstCommon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NameTemplete に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NameTemplete {
            get {
                return ResourceManager.GetString("NameTemplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NewIdentificationCode に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NewIdentificationCode {
            get {
                return ResourceManager.GetString("NewIdentificationCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   newPasswordCheck に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string newPasswordCheck {
            get {
                return ResourceManager.GetString("newPasswordCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   newPasswordCheckErrorMessage に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string newPasswordCheckErrorMessage {
            get {
                return ResourceManager.GetString("newPasswordCheckErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NewPasswordError に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NewPasswordError {
            get {
                return ResourceManager.GetString("NewPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Nocoder に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Nocoder {
            get {
                return ResourceManager.GetString("Nocoder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   noDeleteDefReportMessage に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string noDeleteDefReportMessage {
            get {
                return ResourceManager.GetString("noDeleteDefReportMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   noLabel に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string noLabel {
            get {
                return ResourceManager.GetString("noLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   None に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NONE_EXSIST_TASK に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NONE_EXSIST_TASK {
            get {
                return ResourceManager.GetString("NONE_EXSIST_TASK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NONE_EXSIST_USER に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NONE_EXSIST_USER {
            get {
                return ResourceManager.GetString("NONE_EXSIST_USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   noneExsistUploadDirectory に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string noneExsistUploadDirectory {
            get {
                return ResourceManager.GetString("noneExsistUploadDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NoneRoleSetting に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NoneRoleSetting {
            get {
                return ResourceManager.GetString("NoneRoleSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NormalMaximumValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NormalMaximumValue {
            get {
                return ResourceManager.GetString("NormalMaximumValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NormalMinimumValue に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NormalMinimumValue {
            get {
                return ResourceManager.GetString("NormalMinimumValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   noSheetNameMessage に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string noSheetNameMessage {
            get {
                return ResourceManager.GetString("noSheetNameMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   notCopyReport に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string notCopyReport {
            get {
                return ResourceManager.GetString("notCopyReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   notDeleteLabelMessage に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string notDeleteLabelMessage {
            get {
                return ResourceManager.GetString("notDeleteLabelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   notDeleteReport に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string notDeleteReport {
            get {
                return ResourceManager.GetString("notDeleteReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   NotExists に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExists {
            get {
                return ResourceManager.GetString("NotExists", resourceCulture);
            }
        }
    }
}
