namespace Wellarix.BrilaTra.Biz.API.APIResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直してください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BrilaTraResouces {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BrilaTraResouces() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Wellarix.BrilaTra.Biz.API.APIResources.BrilaTraResouces", typeof(BrilaTraResouces).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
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
        ///   Altitude に類似した文字列を検索します。
        /// </summary>
        public static string Altitude {
            get {
                return ResourceManager.GetString("Altitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}日報の入力実績として{2}項目の最大値が{1}となっていますが、クラスタの最大値が{4}で設定されています。
        ///クラスタの設定見直しをお願いします。
        ///
        ///■日報データ一覧(入力実績のページ番号)
        ///{3} に類似した文字列を検索します。
        /// </summary>
        public static string CalcMaxError {
            get {
                return ResourceManager.GetString("CalcMaxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}日報の入力実績として{2}項目の最小値が{1}となっていますが、クラスタの最小値が{4}で設定されています。
        ///クラスタの設定見直しをお願いします。
        ///
        ///■日報データ一覧(入力実績のページ番号)
        ///{3} に類似した文字列を検索します。
        /// </summary>
        public static string CalcMinError {
            get {
                return ResourceManager.GetString("CalcMinError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ更新時刻 に類似した文字列を検索します。
        /// </summary>
        public static string ClusterEditTime {
            get {
                return ResourceManager.GetString("ClusterEditTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ更新者ID に類似した文字列を検索します。
        /// </summary>
        public static string ClusterEditUserId {
            get {
                return ResourceManager.GetString("ClusterEditUserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ更新者氏名 に類似した文字列を検索します。
        /// </summary>
        public static string ClusterEditUserName {
            get {
                return ResourceManager.GetString("ClusterEditUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似した文字列を検索します。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除者 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteUser {
            get {
                return ResourceManager.GetString("DeleteUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「 {0}」項目は、「 {1}」項目と、「 {2}」項目の範囲内で入力できます。。 に類似した文字列を検索します。
        /// </summary>
        public static string ErrorMinimumMaximumWithin {
            get {
                return ResourceManager.GetString("ErrorMinimumMaximumWithin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目は、「{1}」項目と、「{2}」項目の範囲内で入力できます  に類似した文字列を検索します。
        /// </summary>
        public static string ErrorMinimumNomalMaxWithin {
            get {
                return ResourceManager.GetString("ErrorMinimumNomalMaxWithin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目は、「{1}」項目と、「{2}」項目の範囲内で入力できます  に類似した文字列を検索します。
        /// </summary>
        public static string ErrorMinimumNomalMiniWithin {
            get {
                return ResourceManager.GetString("ErrorMinimumNomalMiniWithin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「 {0}」項目は、「 {1}」項目と、「 {2}」項目の範囲内で入力できます。 に類似した文字列を検索します。
        /// </summary>
        public static string ErrorNomalMaxMaximumWithin {
            get {
                return ResourceManager.GetString("ErrorNomalMaxMaximumWithin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「 {0}」項目は、「 {1}」項目と、「 {2}」項目の範囲内で入力できます。 に類似した文字列を検索します。
        /// </summary>
        public static string ErrorNomalMiniMaximumWithin {
            get {
                return ResourceManager.GetString("ErrorNomalMiniMaximumWithin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目は、「{1}」項目と、「{2}」項目の範囲内で入力できます  に類似した文字列を検索します。
        /// </summary>
        public static string ErrorNomalMiniNomalMaxWithin {
            get {
                return ResourceManager.GetString("ErrorNomalMiniNomalMaxWithin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「 {0}」項目は、クラスタ項目「 {1}」項目と、「 {2}」系の範囲で設定してください。 に類似した文字列を検索します。
        /// </summary>
        public static string ErrorReferenceClusterMaximum {
            get {
                return ResourceManager.GetString("ErrorReferenceClusterMaximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「 {0}」項目は、クラスタ項目「 {1}」項目以上の範囲で設定してください。 に類似した文字列を検索します。
        /// </summary>
        public static string ErrorReferenceClusterMinimum {
            get {
                return ResourceManager.GetString("ErrorReferenceClusterMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GPS に類似した文字列を検索します。
        /// </summary>
        public static string GPS {
            get {
                return ResourceManager.GetString("GPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規 に類似した文字列を検索します。
        /// </summary>
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定された最小値、良好最小値/ 最大値、良好最大値、最大値の値が正しくありません。
        ///指定された値の順序を確認してください。 に類似した文字列を検索します。
        /// </summary>
        public static string InvalidMinMaxCustomizeValuesMessage {
            get {
                return ResourceManager.GetString("InvalidMinMaxCustomizeValuesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目の表示設定の値が正しくありません「0:非表示,1:表示」の範囲で入力してください。 に類似した文字列を検索します。
        /// </summary>
        public static string InValidMobileDisplay {
            get {
                return ResourceManager.GetString("InValidMobileDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目の表示リストNoの値が正しくありません「0以上の整数値」を入力してください。 に類似した文字列を検索します。
        /// </summary>
        public static string InValidMobileListDisplayNo {
            get {
                return ResourceManager.GetString("InValidMobileListDisplayNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目の値が正しくありません。数字を入力してください。 に類似した文字列を検索します。
        /// </summary>
        public static string InvalidValueMessageFormat {
            get {
                return ResourceManager.GetString("InvalidValueMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Latitude に類似した文字列を検索します。
        /// </summary>
        public static string Latitude {
            get {
                return ResourceManager.GetString("Latitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプリケーション認証に失敗しましたサポート担当者に問い合わせてください に類似した文字列を検索します。
        /// </summary>
        public static string LoginAuthError {
            get {
                return ResourceManager.GetString("LoginAuthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログインできませんでした に類似した文字列を検索します。
        /// </summary>
        public static string LoginError {
            get {
                return ResourceManager.GetString("LoginError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログインに5回失敗したためロックされています。サポート担当者に問い合わせてください に類似した文字列を検索します。
        /// </summary>
        public static string LoginLockError {
            get {
                return ResourceManager.GetString("LoginLockError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログイン成功 に類似した文字列を検索します。
        /// </summary>
        public static string LoginSuccess {
            get {
                return ResourceManager.GetString("LoginSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端末申請中です。管理者の承認をお待ちください に類似した文字列を検索します。
        /// </summary>
        public static string LoginTerminalApplyError {
            get {
                return ResourceManager.GetString("LoginTerminalApplyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   この端末は使用できません に類似した文字列を検索します。
        /// </summary>
        public static string LoginTerminalApproveError {
            get {
                return ResourceManager.GetString("LoginTerminalApproveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規バージョンがリリースされています アプリケーションを更新してください に類似した文字列を検索します。
        /// </summary>
        public static string LoginVersionError {
            get {
                return ResourceManager.GetString("LoginVersionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログアウト に類似した文字列を検索します。
        /// </summary>
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログアウト タイムアウト に類似した文字列を検索します。
        /// </summary>
        public static string LogoutTimeout {
            get {
                return ResourceManager.GetString("LogoutTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Longitude に類似した文字列を検索します。
        /// </summary>
        public static string Longitude {
            get {
                return ResourceManager.GetString("Longitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「Market Place」から得られたアクセストークンの取得に失敗しました。「Market Place」側の設定内容、アプリケーションの各種キーの設定内容を確認してください。 に類似した文字列を検索します。
        /// </summary>
        public static string MessageFailedToAcquireAccsessToken {
            get {
                return ResourceManager.GetString("MessageFailedToAcquireAccsessToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「SFDC」から採番情報を取得できませんでした。「SFDC」側の設定内容を確認してください。 に類似した文字列を検索します。
        /// </summary>
        public static string MessageFailedToIssueASerialNumber {
            get {
                return ResourceManager.GetString("MessageFailedToIssueASerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   採番設定読込失敗 に類似した文字列を検索します。
        /// </summary>
        public static string MessageFaledToLoadAutoNumberingSetting {
            get {
                return ResourceManager.GetString("MessageFaledToLoadAutoNumberingSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   採番設定不正 に類似した文字列を検索します。
        /// </summary>
        public static string MessageInvalidAutoNumberingSetting {
            get {
                return ResourceManager.GetString("MessageInvalidAutoNumberingSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力データ不正 に類似した文字列を検索します。
        /// </summary>
        public static string MessageInvalidInputData {
            get {
                return ResourceManager.GetString("MessageInvalidInputData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Carbon Copyの連携に失敗したためProject変更に失敗しました。管理者にお問い合わせください に類似した文字列を検索します。
        /// </summary>
        public static string MessageModifySelectorFailedByCarbonCopy {
            get {
                return ResourceManager.GetString("MessageModifySelectorFailedByCarbonCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レコード件数が最大桁数を超えました |7 に類似した文字列を検索します。
        /// </summary>
        public static string MessageReachTheMaximumNumberOfDigits {
            get {
                return ResourceManager.GetString("MessageReachTheMaximumNumberOfDigits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Carbon Copyの連携に失敗したためCluster置換に失敗しました。管理者にお問い合わせください に類似した文字列を検索します。
        /// </summary>
        public static string MessageReplaceClusterFailedByCarbonCopy {
            get {
                return ResourceManager.GetString("MessageReplaceClusterFailedByCarbonCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不明なエラー に類似した文字列を検索します。
        /// </summary>
        public static string MessageUnknownError {
            get {
                return ResourceManager.GetString("MessageUnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目には、１8けたの文字を入力してください  に類似した文字列を検索します。
        /// </summary>
        public static string MustBeOnlyOneElementMessageFormat {
            get {
                return ResourceManager.GetString("MustBeOnlyOneElementMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ドライブ に類似した文字列を検索します。
        /// </summary>
        public static string MyDrive {
            get {
                return ResourceManager.GetString("MyDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録 に類似した文字列を検索します。
        /// </summary>
        public static string RegistUser {
            get {
                return ResourceManager.GetString("RegistUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「{0}」項目が指定されていません に類似した文字列を検索します。
        /// </summary>
        public static string RequiredElementMessageFormat {
            get {
                return ResourceManager.GetString("RequiredElementMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   共有ドライブ に類似した文字列を検索します。
        /// </summary>
        public static string SharedDrives {
            get {
                return ResourceManager.GetString("SharedDrives", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新 に類似した文字列を検索します。
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 アミ子使用可能フラグ に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserAmiVoiceEnable {
            get {
                return ResourceManager.GetString("UpdatetUserAmiVoiceEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 承認者署名 に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserApprovalSign {
            get {
                return ResourceManager.GetString("UpdatetUserApprovalSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 送信先メールアドレス に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserEmail {
            get {
                return ResourceManager.GetString("UpdatetUserEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 利用終了日 に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserEndTime {
            get {
                return ResourceManager.GetString("UpdatetUserEndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 ユーザプロファイル名 に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserGroup {
            get {
                return ResourceManager.GetString("UpdatetUserGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 利用者 に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserName {
            get {
                return ResourceManager.GetString("UpdatetUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 パスワード に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserPassWd {
            get {
                return ResourceManager.GetString("UpdatetUserPassWd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ更新 利用開始日 に類似した文字列を検索します。
        /// </summary>
        public static string UpdatetUserStartTime {
            get {
                return ResourceManager.GetString("UpdatetUserStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cancel に類似した文字列を検索します。
        /// </summary>
        public static string VoiceCommon_cancel {
            get {
                return ResourceManager.GetString("VoiceCommon_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Done に類似した文字列を検索します。
        /// </summary>
        public static string VoiceCommon_ok {
            get {
                return ResourceManager.GetString("VoiceCommon_ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Redo に類似した文字列を検索します。
        /// </summary>
        public static string VoiceCommon_redo {
            get {
                return ResourceManager.GetString("VoiceCommon_redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Retry に類似した文字列を検索します。
        /// </summary>
        public static string VoiceCommon_retry {
            get {
                return ResourceManager.GetString("VoiceCommon_retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Undo に類似した文字列を検索します。
        /// </summary>
        public static string VoiceCommon_undo {
            get {
                return ResourceManager.GetString("VoiceCommon_undo", resourceCulture);
            }
        }
    }
}
