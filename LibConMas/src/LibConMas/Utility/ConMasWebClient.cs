/*
 * Sends form-encoded requests to one server URL and parses each UTF-8 response body as XML,
 * returning either the whole element or a number taken from it. Nearly every request method
 * follows the same path: set the process-wide Expect100Continue flag, create the shared
 * WebClientEx if the field is null, usually copy Timeout onto it, fill a NameValueCollection with
 * a command and its arguments, post it with UploadValues, and parse the reply. Callers set the
 * public properties first (ServerUrl, Command, credentials, master identifiers). Several methods
 * send whatever is currently in Command, so it must already hold the matching server command. The
 * two logon calls also copy definitionApproveMode into ServerSettings. Static helpers DES-encrypt
 * and decrypt Base64 strings, and GetLicenseStatus uses them to read license flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace LibConMas.Utility
{
    /// <summary>
    /// ConMas Server へ接続を行う為のクラス
    /// </summary>
    public class ConMasWebClient
    {
        /// <summary>
        /// 通信用クラス
        /// </summary>
        private WebClientEx webClient;

        /// <summary>
        /// 環境変数を格納するクラス
        /// </summary>
        private ServerCommon _serverSettings;

        #region プロパティ

        /// <summary>
        /// サーバのURL
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// 端末ID
        /// </summary>
        public string TermId { get; set; }

        /// <summary>
        /// ログインユーザID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 要求するコマンド
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// マスタID
        /// </summary>
        public string MasterId { get; set; }

        /// <summary>
        /// マスタキー
        /// </summary>
        public string MasterKey { get; set; }

        /// <summary>
        /// マスタ種別
        /// </summary>
        public string MasterType { get; set; }

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// サーバへUPするクライアント名称（継承元）
        /// </summary>
        public string Client { get; set; }

        /// <summary>
        /// サーバへUPするアプリケーションバージョン
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Meidトークン
        /// </summary>
        public string TokenText { get; set; }

        /// <summary>
        /// 自動ログオンを利用するか
        /// </summary>
        public bool AutoLogon { get; set; }

        /// <summary>
        /// 通信時100Continueを利用するか
        /// </summary>
        public bool Expect100Continue { get; set; }

        /// <summary>
        /// 通信待機時間
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// ＡＤ認証を利用するか
        /// </summary>
        public bool UseADAuthentication { get; set; }
        /// <summary>
        /// Meid認証を利用するか
        /// </summary>
        public bool UseMeidAuthentication { get; set; }
        /// <summary>
        /// 環境変数
        /// </summary>
        public ServerCommon ServerSettings => _serverSettings;

        #endregion

        #region 初期化

        /// <summary>
        /// Creates the shared transport and an empty ServerSettings once per instance. Every
        /// request method reuses the same client, so the headers, proxy and timeout set by one call
        /// stay on it for the next.
        /// </summary>
        public ConMasWebClient()
        {
            webClient = new WebClientEx();
            _serverSettings = new ServerCommon();
        }

        #endregion

        #region 後始末

        /// <summary>
        /// Releases the shared transport. The field keeps its reference, so the null checks in the
        /// request methods do not recreate it after this call.
        /// </summary>
        public void Dispose()
        {
            webClient.Dispose();
        }

        #endregion

        /// <summary>
        /// ログオン要求を行います。
        /// </summary>
        /// <returns>ユーザ種別 -1は失敗</returns>
        public int RequestLogon()
        {
            // ServicePointManager.Expect100Continue is a process-wide static, not a per-client
            // option. Setting it before each request puts this instance's flag in force, but it
            // also changes the setting for any other HTTP code in the same process.
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            // Starts at -1 so a failed or empty code reads as failure. Exceptions from the request
            // or from XML parsing are not caught and reach the caller.
            int resultKind = -1;

            // The constructor already creates the client, so this branch runs only when the field
            // is null. The same guard is repeated in every request method.
            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            // Timeout and the AD flag are copied from the properties on every logon, so changing
            // them between calls takes effect on the next request.
            webClient.Timeout = this.Timeout;
            webClient.UseADAuthentication = this.UseADAuthentication;
            // Clears any headers left on the shared client before the logon headers are set.
            // Without this, a bearer header from an earlier Meid logon would stay on the client
            // after switching to user and password logon.
            webClient.Headers.Clear();
            if (this.UseMeidAuthentication)
            {
                webClient.Headers.Add("Authorization", String.Format("Bearer {0}", this.TokenText));
            }

            // Maps the flags to the server's code. AD wins when both flags are set: with both true
            // the code is "1", yet the bearer header is still added and user and password are
            // still left out, because those branches test the Meid flag only.
            var authenticationType = "0";
            if (this.UseADAuthentication)
            {
                authenticationType = "1";
            }
            else if (this.UseMeidAuthentication)
            {
                authenticationType = "2";
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            // With Meid, identity comes from the bearer token alone, so user and password are not
            // posted at all.
            if (!this.UseMeidAuthentication)
            {
                param.Add("user", this.UserId);
                param.Add("password", this.Password);
            }
            param.Add("client", this.Client);
            param.Add("version", this.AppVersion);
            param.Add("terminalId", this.TermId);
            param.Add("appName", "ConMasDesigner");
            param.Add("authenticationType", authenticationType);
            // The extra mode=AD pair is sent only in the AD case, in addition to
            // authenticationType "1".
            if (this.UseADAuthentication)
            {
                param.Add("mode", "AD");
            }


            var response = webClient.UploadValues(this.ServerUrl, param);

            // Parse throws an XmlException if the body is not XML, for example an HTML error page
            // from a proxy.
            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));

            // Throws a NullReferenceException if loginResult or code is missing. A non-numeric
            // code makes Int32.Parse throw a FormatException. For example, "3" becomes 3, and an
            // empty string leads to -1 below.
            var ret = result.Element("loginResult").Element("code").Value;
            if (ret != "")
            {
                resultKind = Int32.Parse(ret);
            }
            else
            {
                resultKind = -1;
            }

            #region サーバから環境変数を受ける
            //サーバ設定
            if (result.Element("definitionApproveMode") != null)
            {
                // Stored only when the element is present. Otherwise ServerSettings keeps the
                // value from an earlier logon, or its initial value.
                _serverSettings.DefinitionApproveMode = result.Element("definitionApproveMode").Value;
            }
            //パスワード有効期限切れ
            if (result.Element("passwordSetting") != null && result.Element("passwordSetting").Element("passwordExpiration") != null)
            {
                // An expiration value of "1" replaces whatever logon code was parsed above with
                // -79909, even when the logon itself returned a normal code. Any other value
                // leaves the code unchanged.
                if (result.Element("passwordSetting").Element("passwordExpiration").Value == "1")
                {
                    resultKind = -79909;
                }
            }
            #endregion

            return resultKind;
        }

        /// <summary>
        /// ログインユーザ情報を要求を行います
        /// </summary>
        /// <returns>ユーザ情報の戻り値</returns>
        public List<int> RequestUserData()
        {
            // Sends only the command. The server must identify the user from the session state the
            // shared client carries after a successful logon.
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            List<int> resultData = new List<int>();

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);

            var response = webClient.UploadValues(this.ServerUrl, param);

            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));

            try
            {
                // The group element holds comma-separated integers. For example, "1,3,,7" yields
                // 1, 3 and 7, because RemoveEmptyEntries drops the empty piece.
                var strGroups = result.Element("userInfo").Element("group").Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var group in strGroups)
                {
                    if (!string.IsNullOrEmpty(group))
                    {
                        // A non-numeric entry throws here. Groups added before it stay in the
                        // list, so "1,x" followed by an error code of 5 returns 1, -99909 and 5.
                        resultData.Add(Int32.Parse(group));
                    }
                }
            }
            catch
            {
                #region エラー
                // エラーの場合 とりあえずエラーを返す
                var code = result.Element("error").Element("code").Value;
                // The catch reads error/code. If that element is also missing, a
                // NullReferenceException is thrown from inside the catch and reaches the caller.
                // An empty code returns whatever groups were collected, possibly none.
                if (!string.IsNullOrEmpty(code))
                {
                    // A list led by -99909 marks an error result. The server's error code follows
                    // it as the second element.
                    resultData.Add(-99909);
                    resultData.Add(Int32.Parse(code));
                }
                #endregion
            }

            return resultData;
        }

        /// <summary>
        /// Builds the same logon request as RequestLogon but returns the whole reply. It applies
        /// neither the login code parsing nor the password-expiration override, so the caller must
        /// read loginResult itself.
        /// </summary>
        public XElement RequestLogonXml()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;
            webClient.UseADAuthentication = this.UseADAuthentication;
            // Clears headers for the same reason as in RequestLogon: a bearer header must not
            // carry over into a non-Meid logon.
            webClient.Headers.Clear();
            if (this.UseMeidAuthentication)
            {
                webClient.Headers.Add("Authorization", String.Format("Bearer {0}", this.TokenText));
            }

            var authenticationType = "0";
            if (this.UseADAuthentication)
            {
                authenticationType = "1";
            }
            else if (this.UseMeidAuthentication)
            {
                authenticationType = "2";
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            if (!this.UseMeidAuthentication)
            {
                param.Add("user", this.UserId);
                param.Add("password", this.Password);
            }
            param.Add("client", this.Client);
            param.Add("version", this.AppVersion);
            param.Add("terminalId", this.TermId);
            param.Add("appName", "ConMasDesigner");
            param.Add("authenticationType", authenticationType);
            if (this.UseADAuthentication)
            {
                param.Add("mode", "AD");
            }

            var response = webClient.UploadValues(this.ServerUrl, param);

            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));

            #region サーバから環境変数を受ける
            //サーバ設定
            if (result.Element("definitionApproveMode") != null)
            {
                // This is the only server setting copied here. The password-expiration element is
                // left in the returned XML for the caller.
                _serverSettings.DefinitionApproveMode = result.Element("definitionApproveMode").Value;
            }
            #endregion

            return result;
        }

        /// <summary>
        /// ログアウト要求を行います
        /// </summary>
        /// <returns>結果ステータス</returns>
        public int RequestLogout()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            int resultKind = -1;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);

            var response = webClient.UploadValues(this.ServerUrl, param);

            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));

            // Logout reports through error/code, not loginResult. A missing element throws, and an
            // empty code returns -1.
            var ret = result.Element("error").Element("code").Value;
            if (ret != "")
            {
                resultKind = Int32.Parse(ret);
            }
            else
            {
                resultKind = -1;
            }

            return resultKind;
        }

        /// <summary>
        /// 端末登録要求を行います
        /// </summary>
        /// <returns>結果ステータス</returns>
        public int RequestRegistTerminal()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            int resultKind = -1;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            // Comment is posted as set on the instance. A null property adds a key with a null
            // value to the collection.
            param.Add("comment", this.Comment);

            var response = webClient.UploadValues(this.ServerUrl, param);

            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));

            var ret = result.Element("error").Element("code").Value;
            if (ret != "")
            {
                resultKind = Int32.Parse(ret);
            }
            else
            {
                resultKind = -1;
            }

            return resultKind;
        }


        /// <summary>
        /// ライブラリ一覧を要求します。
        /// </summary>
        /// <returns>レスポンスのデータ</returns>
        public XElement RequestLibrary(string labelId, int publicStatus)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            // Uses fixed sorting: sortId "2" is the code the sort methods below map "update" to,
            // in descending order, so the newest updates come first.
            param.Add("command", "GetDefinitionList");
            param.Add("labelId", labelId);
            param.Add("publicStatus", publicStatus.ToString());
            param.Add("sortId", "2");
            param.Add("sortType", "desc");

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// ライブラリをソートして要求します。
        /// </summary>
        /// <param name="labelId">検索対象のラベルID</param>
        /// <param name="publicStatus">検索対象の一般公開制限</param>
        public XElement RequestSortLibrary(string labelId, int publicStatus, string sortId, string sortType)
        {
            // Delegates with editStatus -1, which selects the plain label filter in the overload
            // below.
            return RequestSortLibrary(labelId, publicStatus, sortId, sortType, -1);
        }

        /// <summary>
        /// ライブラリをソートして要求します。
        /// </summary>
        /// <param name="labelId">検索対象のラベルID</param>
        /// <param name="publicStatus">検索対象の一般公開制限</param>
        /// <param name="editStatus">編集可能かどうか</param>
        public XElement RequestSortLibrary(string labelId, int publicStatus, string sortId, string sortType, int editStatus)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            // Turns the readable sort names into the server's numeric codes. Matching is
            // case-sensitive, and an unmatched value passes through unchanged, so "2" is sent as
            // "2" and "Name" is sent as "Name".
            switch (sortId)
            {
                case "name":
                    sortId = "0";
                    break;
                case "regist":
                    sortId = "1";
                    break;
                case "update":
                    sortId = "2";
                    break;
                case "ID":
                    sortId = "3";
                    break;
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", "GetDefinitionList");
            // With editStatus -1 the caller's labelId is used. With any other value, labelId is
            // replaced by "-9" and editStatus is sent, so the caller's labelId is ignored in that
            // case.
            if (editStatus == -1)
            {
                param.Add("labelId", labelId);
            }
            else
            {
                param.Add("labelId", "-9");
                param.Add("editStatus", editStatus.ToString());
            }

            param.Add("publicStatus", publicStatus.ToString());
            param.Add("sortId", sortId);
            param.Add("sortType", sortType);

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// ライブラリを検索して要求します。
        /// </summary>
        /// <param name="publicStatus">検索対象の一般公開制限</param>
        public XElement RequestSearchLibrary(int publicStatus, string sortId, string sortType,
            string word, bool? Name, bool? DefId, bool? Remarks)
        {
            // Delegates with editStatus -1, which leaves editStatus out of the request.
            return RequestSearchLibrary(publicStatus, sortId, sortType, word, Name, DefId, Remarks, -1);
        }

        /// <summary>
        /// ライブラリを検索して要求します。
        /// </summary>
        /// <param name="publicStatus">検索対象の一般公開制限</param>
        /// <param name="editStatus">編集可能かどうか</param>
        public XElement RequestSearchLibrary(int publicStatus, string sortId, string sortType,
            string word, bool? Name, bool? DefId, bool? Remarks, int editStatus)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            switch (sortId)
            {
                case "name":
                    sortId = "0";
                    break;
                case "regist":
                    sortId = "1";
                    break;
                case "update":
                    sortId = "2";
                    break;
                case "ID":
                    sortId = "3";
                    break;
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", "GetDefinitionList");

            // -1 means no public-status filter: the parameter is omitted rather than sent.
            if (publicStatus != -1)
            {
                param.Add("publicStatus", publicStatus.ToString());
            }

            // The search always covers sheets and sets and never books or labels. labelId "-9" is
            // the same value the edit-status branch of RequestSortLibrary sends in place of a
            // label.
            param.Add("itemTargetSheet", "true");
            param.Add("itemTargetSet", "true");
            param.Add("itemTargetBook", "false");
            param.Add("itemTargetLabel", "false");
            param.Add("labelId", "-9");
            param.Add("word", word);
            // Nullable bool ToString gives "True" or "False" with a capital letter, and an empty
            // string when the value is null. These three flags therefore differ in case from the
            // lowercase "true"/"false" literals above.
            param.Add("wordTargetName", Name.ToString());
            param.Add("wordTargetId", DefId.ToString());
            param.Add("wordTargetRemarks", Remarks.ToString());

            param.Add("sortId", sortId);
            param.Add("sortType", sortType);

            // Sent only when a value other than -1 is given, matching the delegating overload's
            // default.
            if (editStatus != -1)
            {
                param.Add("editStatus", editStatus.ToString());
            }

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }


        /// <summary>
        /// ライブラリ取得要求を行います
        /// </summary>
        public XElement RequestLibraryHistory(string top_id)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", "GetDefinitionList");
            // labelId "-1" and publicStatus "-1" are sent with topId, so the result lists
            // definitions for that top id sorted by update time, newest first.
            param.Add("labelId", "-1");
            param.Add("publicStatus", "-1");
            param.Add("topId", top_id);
            param.Add("sortId", "2");
            param.Add("sortType", "desc");

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// 最新のTopIdを取得
        /// </summary>
        /// <param name="topId">topId</param>
        public XElement RequestNewestTopId(string topId)
        {
            // Timeout is not copied here, so the client keeps whatever value the last method that
            // set it left.
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", "GetDefinitionList");
            // Searches id text only, skipping labels, for the given top id. Sorting by update time
            // in descending order puts the most recently updated match first.
            param.Add("labelId", "-9");
            param.Add("itemTargetLabel", "false");
            param.Add("publicStatus", "-1");
            param.Add("word", topId);
            param.Add("wordTargetId", "true");
            param.Add("sortId", "2");
            param.Add("sortType", "desc");

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// サムネイル情報を要求します
        /// </summary>
        /// <returns>レスポンスのデータ</returns>
        public XElement RequestThumbnail(string topId)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            // Asks for the definition detail of one top id. The whole reply is returned without
            // checking its error element.
            param.Add("command", "GetDefinitionDetail");
            param.Add("topId", topId);

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// 解析定義を要求します
        /// </summary>
        /// <returns>ConMas定義データのXElement</returns>
        public XElement RequestDefinition(string topId)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            // Returns the parsed definition document as is. Error replies are also returned as XML
            // for the caller to inspect.
            param.Add("command", "GetDefinitionData");
            param.Add("topId", topId);
            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// 音声入力の文法データを要求します
        /// </summary>
        /// <returns>文法データのXElement</returns>
        public XElement RequestGrammarData(string topId)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", "GetVoiceGrammar");
            // The top id is posted under the name defTopId, not topId as in the definition
            // requests.
            param.Add("defTopId", topId);
            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// 音声入力用の共通コマンド文法を取得します。
        /// </summary>
        public XElement RequestCommonGrammarData()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            // Takes no argument. The common grammar is requested by command name alone.
            param.Add("command", "GetVoiceCommonGrammar");
            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// 定義のアップロード要求を行います
        /// </summary>
        /// <returns>サーバのエラーコード　取得できない場合-1</returns>
        public int UploadDefinition(string filePath, string orgTopId, bool withApprove, string approveComment = "")
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            int resultKind = -1;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            // The command goes in the query string because UploadFile sends the file as the body.
            // Appending with "?" requires ServerUrl to have no query string of its own.
            var command = "?command=RegistDefinition";
            if (withApprove)
            {
                // Approval adds approveType 1 and the comment. EscapeDataString keeps characters
                // such as "&" or "=" in the comment from splitting the query, and a null comment
                // is sent as empty.
                command += $"&approveType={"1"}&comment={Uri.EscapeDataString(approveComment ?? "")}";
            }

            // ファイルのアップロードにPOSTを使う
            var response = webClient.UploadFile(this.ServerUrl + command, filePath);
            
            // 返り値はテキストにまとめて送られてくるので、
            // 戻り値チェックの為に、XML形式に加工し直す
            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
            // Same error/code handling as the other status requests: an empty code gives -1, and a
            // missing element or non-numeric code throws.
            var ret = result.Element("error").Element("code").Value;
            if (ret != "")
            {
                resultKind = Int32.Parse(ret);
            }
            else
            {
                resultKind = -1;
            }

            return resultKind;
        }

        /// <summary>
        /// Posts an unlock command for one top id and returns the server's error code. An empty
        /// code gives -1.
        /// </summary>
        public int UnlockDefinition(string topId)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            int resultKind = -1;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", "UnlockDefinition");
            param.Add("topId", topId);

            var response = webClient.UploadValues(this.ServerUrl, param);

            // 返り値はテキストにまとめて送られてくるので、
            // 戻り値チェックの為に、XML形式に加工し直す
            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
            var ret = result.Element("error").Element("code").Value;
            if (ret != "")
            {
                resultKind = Int32.Parse(ret);
            }
            else
            {
                resultKind = -1;
            }

            return resultKind;
        }

        #region Master関連コマンド

        /// <summary>
        /// Posts Command with MasterType. Both properties must be set before the call.
        /// </summary>
        public XElement GetCustomMasterLabel()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            param.Add("masterType", this.MasterType);

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        public XElement GetMasterList(string topId)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            param.Add("masterType", this.MasterType);
            // The defTopId argument is added only for master type "1". For any other type, topId
            // is ignored.
            if (MasterType == "1")
                param.Add("defTopId", topId);

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        /// <summary>
        /// The parameter named MasterKey hides the property of the same name, so the argument is
        /// posted and the property is not read.
        /// </summary>
        public XElement GetMasterID(string MasterKey)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            param.Add("masterKey", MasterKey);

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }


        /// <summary>
        /// The argument MasterID is posted as masterId. The MasterId property is not read here.
        /// </summary>
        public XElement GetMasterKey(string MasterID)
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            param.Add("masterId", MasterID);

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        public XElement GetMasterFieldList()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            // MasterKey takes priority: MasterId is sent only when MasterKey is null or empty.
            // isColumn "true" is added in both cases.
            if (!string.IsNullOrEmpty(MasterKey))
                param.Add("masterKey", MasterKey);
            else
                param.Add("masterId", MasterId);
            param.Add("isColumn", "true");

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        public XElement GetMasterRecordList()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            // Reads the MasterId property. masterType is fixed at "0" whatever MasterType holds,
            // and max is fixed at "0".
            param.Add("masterId", MasterId);
            param.Add("masterType", "0");
            param.Add("max", "0");

            var response = webClient.UploadValues(this.ServerUrl, param);

            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        #endregion

        /// <summary>
        /// デザイナのインストーラファイルの取得URLの文字列を要求します
        /// </summary>
        public string GetDesignerInstallerUrl()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            var response = webClient.UploadValues(this.ServerUrl, param);
            XElement result = XElement.Parse(System.Text.Encoding.UTF8.GetString(response));

            // The return value has three meanings: the installer URL, the server's error code when
            // no url element exists, or "-1" when neither element is present. Callers must tell
            // these apart by content.
            string url;
            try
            {
                // A missing url element makes Element return null, and reading Value then throws.
                // The empty catch blocks below depend on that exception.
                url = result.Element("url").Value;
            }
            catch
            {
                //構成エラー
                try
                {
                    url = result.Element("error").Element("code").Value;
                }
                catch
                {
                    url = "-1";
                }
            }

            return url;
        }

        /// <summary>
        /// ファイルをダウンロードします
        /// </summary>
        public void DownloadFile(string url, string targetPath)
        {
            // Unlike the request methods, this neither touches Expect100Continue nor posts a
            // command. It fetches the given URL directly to targetPath using the shared client's
            // current timeout and proxy.
            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;

            webClient.DownloadFile(url, targetPath);
        }

        /// <summary>
        /// プロクシ情報を更新する
        /// </summary>
        /// <param name="ProxySetting">接続設定の有無</param>
        /// <param name="ProxyServerIp">プロキシサーバーの設定</param>
        /// <param name="ProxyServerPort">ポートの番号</param>
        /// <param name="ProxyUserId">ユーザID</param>
        /// <param name="ProxyPassWord">パスワード</param>
        public void ProxySetting(bool ProxySetting, string ProxyServerIp, int ProxyServerPort, string ProxyUserId, string ProxyPassWord)
        {
            // When ProxySetting is false nothing changes, so any proxy set by an earlier call
            // stays on the shared client.
            if (webClient == null)
            {
                webClient = new WebClientEx();
            }

            if (ProxySetting)
            {
                // Clears the proxy first so that, when no server or user is given, the client is
                // left with no proxy rather than a stale one.
                webClient.Proxy = null;

                if (ProxyServerIp != "" && ProxyServerIp != null)
                {
                    // The host and port pair becomes the proxy address. Credentials are attached
                    // only when a user id is present, otherwise the proxy is used without
                    // authentication.
                    WebProxy proxy = new WebProxy(ProxyServerIp, ProxyServerPort);
                    if (ProxyUserId != "" && ProxyUserId != null)
                    {
                        proxy.Credentials = new NetworkCredential(ProxyUserId, ProxyPassWord);
                    }
                    webClient.Proxy = proxy;
                }
                else
                {
                    if (ProxyUserId != "" && ProxyUserId != null)
                    {
                        // With credentials but no address, a WebProxy with no address is assigned
                        // so the credentials are still carried on the client.
                        WebProxy proxy = new WebProxy();
                        proxy.Credentials = new NetworkCredential(ProxyUserId, ProxyPassWord);
                        webClient.Proxy = proxy;
                    }
                }
            }
        }

        /// <summary>
        /// 認証モードを取得要求を行います
        /// </summary>
        public XElement GetAuthenticationType()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }
            webClient.Timeout = this.Timeout;
            // Copies the AD flag onto the client but, unlike the logon methods, leaves the headers
            // as they are.
            webClient.UseADAuthentication = this.UseADAuthentication;

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        #region 文字列の暗号化
        /// <summary>
        /// Returns aDefault for null input or an empty result, and otherwise the string form of the
        /// object. For example, (5, "x") gives "5", ("", "x") gives "x", and (null, "x") gives "x".
        /// </summary>
        public static string DefaultString(object aTarget, string aDefault)
        {
            if (aTarget == null)
            {
                return aDefault;
            }

            string ret = aDefault;
            if (aTarget is string)
            {
                ret = (string)aTarget;
            }
            else
            {
                ret = aTarget.ToString();
            }

            if (ret.Length <= 0)
            {
                return aDefault;
            }

            return ret;
        }

        /// <summary>
        /// UTF-8 text is DES-encrypted with a key derived from the key string, then Base64-encoded.
        /// DecryptString reverses this only when given the same key string.
        /// </summary>
        public static string EncryptString(string str, string key)
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;

            byte[] bufIn = enc.GetBytes(str);

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bufKey = enc.GetBytes(key);

            // DES needs an 8-byte key and IV, so both are fitted from the same key bytes by
            // ResizeBytesArray. With a key of at most 8 bytes, the key and IV come out identical.
            des.Key = ResizeBytesArray(bufKey, des.Key.Length);
            des.IV = ResizeBytesArray(bufKey, des.IV.Length);

            MemoryStream ms = new MemoryStream();
            ICryptoTransform encryptor = des.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);

            cs.Write(bufIn, 0, bufIn.Length);
            // Writes the final padded block. With the provider's default padding, a 5-byte input
            // becomes 8 bytes (12 Base64 characters) and an 8-byte input becomes 16 bytes (24
            // characters).
            cs.FlushFinalBlock();

            // Read before the streams are closed, since closing the CryptoStream also closes the
            // MemoryStream it wraps.
            byte[] bufOut = ms.ToArray();

            cs.Close();
            ms.Close();

            return System.Convert.ToBase64String(bufOut);
        }

        public static string DecryptString(string str, string key)
        {
            System.Text.Encoding enc = System.Text.Encoding.UTF8;

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bufKey = enc.GetBytes(key);

            des.Key = ResizeBytesArray(bufKey, des.Key.Length);
            des.IV = ResizeBytesArray(bufKey, des.IV.Length);

            // FromBase64String throws a FormatException on invalid Base64. A wrong key usually
            // shows up as a CryptographicException when the padding is checked while reading.
            byte[] bufIn = Convert.FromBase64String(str);

            MemoryStream ms = new MemoryStream(bufIn);
            ICryptoTransform decryptor = des.CreateDecryptor();
            CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cs, enc);

            string ret = reader.ReadToEnd();

            reader.Close();
            cs.Close();
            ms.Close();

            return ret;
        }

        /// <summary>
        /// Fits a byte array to newSize. Shorter input is zero-padded: 3 bytes become b0 b1 b2 0 0
        /// 0 0 0 for size 8. Longer input is folded by XOR: 10 bytes give b0^b8, b1^b9, b2 … b7.
        /// </summary>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            byte[] newBytes = new byte[newSize];
            if (bytes.Length <= newSize)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                int pos = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Works because the new array starts as zeros, so the first pass copies bytes
                    // and later passes XOR over them. pos wraps to 0 at the end of the array.
                    newBytes[pos++] ^= bytes[i];
                    if (pos >= newBytes.Length)
                    {
                        pos = 0;
                    }
                }
            }
            return newBytes;
        }
        #endregion

        public static string encryptKey = "<ENCRYPT_KEY>";
        public static string FILE_LICENSE = "License.xml";

        /// <summary>
        /// Decrypts the license element with encryptKey and applies each key=value pair to flags
        /// that start as Excel true and both limits false. A missing license element throws a
        /// NullReferenceException. Bad Base64 or a wrong key throws from DecryptString.
        /// </summary>
        public LicenseStatus GetLicenseStatus(XElement resultXml)
        {
            // 初期化
            var result = new LicenseStatus()
            {
                Excel = true,
                ScanditLimitted = false,
                EdgeOcrLimitted = false
            };

            // 復号
            var keys = ConMasWebClient.DecryptString(resultXml.Element("license").Value, ConMasWebClient.encryptKey).Split(new char[] { ';' });
            // Pieces without "=" are skipped, and unknown keys are ignored. A repeated key is
            // applied again, so the last occurrence wins.
            foreach (var item in keys)
            {
                var pair = item.Split(new char[] { '=' });
                // Only the first two parts are used, so "Excel=0=1" is read as Excel with value
                // "0".
                if (pair.Length >= 2)
                {
                    switch (pair[0])
                    {
                        case "Excel":
                            // Only "0" turns a flag off. Any other value, including an empty one
                            // as in "Excel=", turns it on.
                            if (pair[1] == "0")
                            {
                                result.Excel = false;
                            }
                            else
                            {
                                result.Excel = true;
                            }
                            break;
                        case "i-RepoScanLimited":
                            if (pair[1] == "0")
                            {
                                result.ScanditLimitted = false;
                            }
                            else
                            {
                                result.ScanditLimitted = true;
                            }
                            break;
                        case "i-RepoEdgeOCRLimited":
                            if (pair[1] == "0")
                            {
                                result.EdgeOcrLimitted = false;
                            }
                            else
                            {
                                result.EdgeOcrLimitted = true;
                            }
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Posts only Command and returns the raw reply, whose license element GetLicenseStatus
        /// decodes. Timeout is not copied here.
        /// </summary>
        public XElement GetLicense()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);

            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

        public XElement GetUser()
        {
            System.Net.ServicePointManager.Expect100Continue = this.Expect100Continue;

            if (webClient == null)
            {
                webClient = new WebClientEx();
            }

            NameValueCollection param = new NameValueCollection();
            param.Add("command", this.Command);
            // Asks for the user data as XML without imprint data. Timeout is not copied, so the
            // last value set on the shared client applies.
            param.Add("type", "xml");
            param.Add("withImprint", "false");
            var response = webClient.UploadValues(this.ServerUrl, param);
            return XElement.Parse(System.Text.Encoding.UTF8.GetString(response));
        }

    }
}
