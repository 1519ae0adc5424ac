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
    internal class APIResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal APIResource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Wellarix.BrilaTra.Biz.API.APIResources.APIResource", typeof(APIResource).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   {1} の {0} 行目の数値又は日付型のデータの内容に異常があります。
        ///（ {2} ）
        /// &lt;br&gt;不正を含むことでデータ登録はされません。
        ///  と一致する型の日付データを入力して下さい。
        /// 入力された値： {3} に類似した文字列を検索します。
        /// </summary>
        internal static string csvError {
            get {
                return ResourceManager.GetString("csvError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   該当するデータがありません  に類似した文字列を検索します。
        /// </summary>
        internal static string dataNotFound {
            get {
                return ResourceManager.GetString("dataNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   排他エラー。  に類似した文字列を検索します。
        /// </summary>
        internal static string exclusiveError {
            get {
                return ResourceManager.GetString("exclusiveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 項目が不正です。 に類似した文字列を検索します。
        /// </summary>
        internal static string fieldError {
            get {
                return ResourceManager.GetString("fieldError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 項目は日付フォーマット不正です。 に類似した文字列を検索します。
        /// </summary>
        internal static string fieldErrorDatetime {
            get {
                return ResourceManager.GetString("fieldErrorDatetime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 項目のサイズが不正です。 に類似した文字列を検索します。
        /// </summary>
        internal static string fieldErrorInput {
            get {
                return ResourceManager.GetString("fieldErrorInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 項目がありません。 に類似した文字列を検索します。
        /// </summary>
        internal static string fieldErrorNoValue {
            get {
                return ResourceManager.GetString("fieldErrorNoValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} 項目は数値フォーマット不正です。 に類似した文字列を検索します。
        /// </summary>
        internal static string fieldErrorNumeric {
            get {
                return ResourceManager.GetString("fieldErrorNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {1} のオープンに失敗しました。
        ///（ {2} ）
        /// にアクセスできない可能性があります。
        /// &lt;br&gt;ファイルを閉じて再度インポートを実施して下さい。
        ///  に類似した文字列を検索します。
        /// </summary>
        internal static string fileOpenError {
            get {
                return ResourceManager.GetString("fileOpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {1} の読込に失敗しました。
        ///（原因： {2} ）
        ///&lt;br&gt;忘れずにErrorRowsシートで確認してください。
        ///インポートできないデータが存在した時エラーとなります。
        ///　に類似した文字列を検索します。
        /// </summary>
        internal static string fileReadError {
            get {
                return ResourceManager.GetString("fileReadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ライセンスの認証ができませんでした  に類似した文字列を検索します。
        /// </summary>
        internal static string licenceError {
            get {
                return ResourceManager.GetString("licenceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データが破損しているためにエラーが発生しました に類似した文字列を検索します。
        /// </summary>
        internal static string recordError {
            get {
                return ResourceManager.GetString("recordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データベースのバージョンが上位となっています に類似した文字列を検索します。
        /// </summary>
        internal static string recordErrorDb {
            get {
                return ResourceManager.GetString("recordErrorDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {1} の {0} 行目のレコードにエラーが発生しました。
        ///（ {2} ）
        /// &lt;br&gt;不正を含むことでデータ登録はされません。
        ///  に類似した文字列を検索します。
        /// </summary>
        internal static string recordErrorFormat {
            get {
                return ResourceManager.GetString("recordErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   取込みは完了しました  に類似した文字列を検索します。
        /// </summary>
        internal static string reportCompleted {
            get {
                return ResourceManager.GetString("reportCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   正常終了  に類似した文字列を検索します。
        /// </summary>
        internal static string success {
            get {
                return ResourceManager.GetString("success", resourceCulture);
            }
        }
    }
}
