/*
 * Accepts an uploaded XML data file and rewrites the input parameters of gateway Action clusters
 * in a stored definition. RegistData loads the definition into the inherited xInputReport field,
 * checks its lock state, the user's roles and the publish status, and takes a token lock when
 * needed. UpdateInputParameter then checks every requested sheet, cluster and parameter, and edits
 * xInputReport in memory. The edited parameters are rebuilt as a semicolon-separated string by
 * DivideInputParams, SplitWithEscape and ReplaceInputParams. The actionPost target list is stored
 * as percent-escaped camelCase JSON from GetActionPostString. Finally Replace or Entry saves the
 * result, and the finally block releases any lock this request took.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Wellarix.BrilaTra.Biz.API {

	/// <summary>
	/// 定義書登録_トークン同時入室Bizクラス
	/// </summary>
	public class DefinitionInputParameterBiz : DefinitionBiz {
        #region 定数

        /// <summary>
        /// Cluster types that may not be named as actionPost targets in UpdateInputParameter. The
        /// check is an exact, case-sensitive List.Contains on the target cluster's "type" value.
        /// </summary>
        private readonly List<string> UNSUPPORTED_ACTIONPOST_CLUSTER_TYPE = new List<string>
        {
            "Action",
            "DrawingImage",
            "DrawingPinNo",
            "PinItemTableNo",
            "Create",
            "Inspect",
            "Approve"
        };

        #endregion

        /// <summary>
        /// 定義書登録_トークン同時入室
        /// </summary>
        /// <param name="page">公式WebAPI基底クラス</param>
        /// <returns>登録処理結果</returns>
        public XElement RegistData(ConMasPage page) {
            // The page is stored first because later helpers read it; HasUpdateRole and the
            // publish check both take the user id from page.AuthManager.
            this.page = page;

            int defTopId;

            // Only the first uploaded file is ever read; a request with no file at all gets error
            // code 2.
            if (page.Request.Files.Count == 0) {
                return CommonErrorGenerator.GenerateError(2, "dataFile not exist.");
            }

            // The loading and checks before the try block are not covered by its catch clauses, so
            // an exception thrown here leaves this method instead of becoming an error response.
            XElement xDataFile = XElement.Load(XmlReader.Create(page.Request.Files[0].InputStream));
            if (xDataFile.Element("top") == null) return CommonErrorGenerator.GenerateError(2, "invalid dataFile. \"top\" element not exist.");

            // For example, a defTopId of "abc" yields fieldErrorNumeric and an empty or missing
            // element yields fieldErrorNoValue; both are returned with "[defTopId]" filled into
            // the resource message.
            APIBiz.ResultCode result = TryXElementToInt(xDataFile.Element("top").Element("defTopId"), out defTopId);

            if (result != APIBiz.ResultCode.success) {
                return CommonErrorGenerator.GenerateError((int)result, GetResultMessage(result, "[defTopId]"));
            } else if (!IsExistDef(defTopId)) {
                return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.dataNotFound, GetResultMessage(APIBiz.ResultCode.dataNotFound, $"defTopId={defTopId}"));
            }

            // xInputReport is the definition that UpdateInputParameter edits in place and that
            // Replace or Entry later persist, so it must be loaded before either runs.
            xInputReport = GetDefinition(page, defTopId);

            // Tracks whether this request took the token lock, so that a lock held through another
            // path is never released here.
            bool lockAcquired = false;

            try {
                // 書類の状態チェック
                if (xInputReport.Element("top").Element("locked").Value == "1") {
                    // ユーザーロック済みは、トークンロック不可
                    return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.exclusiveError, GetResultMessage(APIBiz.ResultCode.exclusiveError, $"defTopId={defTopId}"));
                }
                // Lockedが未割り当ての場合は、トークンロック取得
                if (xInputReport.Element("top").Element("locked").Value == "2") {
                    // The token lock is taken only when the state is "2". The finally block below
                    // unlocks it whatever the outcome, including the early returns inside the try.
                    if (!Executelock(defTopId, false)) {
                        return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.exclusiveError, GetResultMessage(APIBiz.ResultCode.exclusiveError, $"defTopId={defTopId}"));
                    }
                    lockAcquired = true;
                }

                // 書類の更新権限があるかのチェック
                if (!HasUpdateRole(defTopId)) {
                    // Code 3 is the access-rights error; the lock, if taken, is still released by
                    // the finally block.
                    return CommonErrorGenerator.GenerateError(3, $"definition updates are not allowed. defTopId={defTopId}"); // アクセス権限エラー
                }

                // 公開ステータスチェック
                if (xInputReport.Element("top").Element("publicStatus").Value == "2"
                    && !IsDefinisionApproveRole(page.AuthManager.UserInfo.UserId)) {

                    // When publicStatus is "2", the request only continues if
                    // IsDefinisionApproveRole returns true for the current user.
                    return CommonErrorGenerator.GenerateError(3, $"definition publish are not allowed."); // アクセス権限エラー
                }

                // All validation happens inside this call, and it throws APIException on the first
                // problem. Edits already made to xInputReport stay in memory only, because the
                // save steps below are skipped.
                UpdateInputParameter(xDataFile);

                if (xInputReport.Element("top").Element("publicStatus").Value != "2"
                    || GetReserveDef(defTopId)) {
                    // 更新中定義書、予約定義書の場合
                    Replace();
                } else {
                    // 公開中定義書でかつ更新中でない場合
                    int defTopOrgId = GetDefTopOrg(defTopId);     // 編集中の書類
                    // The new revision number is one past the highest existing one for the
                    // original definition; for example, a maximum of 3 gives Entry(4).
                    int updateHistCount = GetMaxRevNo(defTopOrgId)+ 1;     // 次の改訂番号を取得

                    Entry(updateHistCount);
                }
            } catch (APIException ae) {
                Global.logger.Error("Invalid update data.", ae);
                // APIException carries the result code and remark chosen at the point of failure,
                // so validation errors reach the caller with their specific code.
                return CommonErrorGenerator.GenerateError(ae.Code, ae.Remarks);
            } catch (Exception e) {
                Global.logger.Error("Update InputParameter failed.", e);
                // The exception details are logged only; the error response carries a generic
                // message.
                return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.otherError, "Update InputParameter failed.");
            } finally {
                // Unlocks only when this request took the token lock.
                if (lockAcquired) {
                    ExecuteUnlock(defTopId);    // ロック解除
                }
            }

            // Reached only when no check failed, so the response carries just the success code.
            return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.success);
        }

        /// <summary>
        /// 受領したデータを元に、指定した定義書の入力値編集情報と比較するのに使用する情報フォーマットへ変換する。
        /// </summary>
        /// <param name="xDest">受領データ Root</param>
        private void UpdateInputParameter(XElement xDest) {
            // Every "top" element in the upload is applied to the same loaded definition. Each
            // sheet and cluster named in the upload must already exist in that definition.
            foreach (var destTop in xDest.Elements("top")) {
                if (destTop.Element("sheets") == null) throw new APIException(2, "invalid dataFile. \"sheets\" element not exist.");
                foreach (var destSheet in destTop.Element("sheets").Elements("sheet")) {
                    int sheetNo;
                    APIBiz.ResultCode ret = TryXElementToInt(destSheet.Element("sheetNo"), out sheetNo);

                    if (ret != APIBiz.ResultCode.success) throw new APIException((int)ret, GetResultMessage(ret, "[sheetNo]"));

                    // The comparison is on the text of the parsed number, so an upload sheetNo of
                    // "007" parses to 7 and matches a stored "7".
                    XElement srcSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where((sheet) => sheet.Element("sheetNo").Value == sheetNo.ToString()).FirstOrDefault();
                    if (srcSheet == null) throw new APIException((int)APIBiz.ResultCode.dataNotFound, GetResultMessage(APIBiz.ResultCode.dataNotFound, $"sheetNo={sheetNo}"));
                    if (destSheet.Element("clusters") == null) throw new APIException(2, "invalid dataFile. \"clusters\" element not exist.");

                    foreach (var destCluster in destSheet.Element("clusters").Elements("cluster")) {
                        int clusterId;
                        ret = TryXElementToInt(destCluster.Element("clusterId"), out clusterId);

                        if (ret != APIBiz.ResultCode.success) throw new APIException((int)ret, GetResultMessage(ret, "[clusterId]"));

                        // Clusters are looked up only inside the matched sheet, so the same
                        // clusterId on another sheet is never picked.
                        XElement srcCluster = srcSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == clusterId.ToString()).FirstOrDefault();
                        if (srcCluster == null) throw new APIException((int)APIBiz.ResultCode.dataNotFound, GetResultMessage(APIBiz.ResultCode.dataNotFound, $"sheetNo={sheetNo},clusterId={clusterId}"));

                        // ActionTypeのクラスター以外はNG。
                        if (srcCluster.Element("type") == null || srcCluster.Element("type").Value != "Action") throw new APIException((int)APIBiz.ResultCode.invalidAPICluster, $"Invalid Cluster Type(sheetNo={sheetNo},clusterId={clusterId}).");

                        // ActionTypeがconmasIotGateway以外のActionTypeの場合もNG。
                        var paramArray = DivideInputParams(srcCluster.Element("inputParameters").Value);
                        // paramArray holds the stored parameters as parallel key and value arrays;
                        // a missing ActionType key and any ActionType other than conmasIotGateway
                        // are both rejected.
                        int actionTypeIdx = Array.IndexOf(paramArray[0], "ActionType");
                        if (actionTypeIdx == -1 || paramArray[1][actionTypeIdx] != "conmasIotGateway") throw new APIException((int)APIBiz.ResultCode.invalidAPICluster, $"Invalid Action Type(sheetNo={sheetNo},clusterId={clusterId}).");

                        // 各入力値を検証して取得。
                        string[] acceptableParams = new string[] { "URLToOpen", "TokenText", "StartupTime", "ScheduledTime", "GatewayMethod" };
                        // Parallel to acceptableParams. A slot left null means the upload did not
                        // send that key, and ReplaceInputParams then keeps the stored value.
                        string[] values = new string[acceptableParams.Length];
                        // Stays -1 when GatewayMethod is not sent; in that case the stored
                        // actionPost element is left untouched.
                        int gatewayType = -1;

                        if (destCluster.Element("inputParameters") == null) throw new APIException(2, "invalid dataFile. \"inputParameters\" element not exist.");

                        foreach (var param in destCluster.Element("inputParameters").Elements("inputParameter")) {
                            // A missing or empty key is rejected before any other test.
                            if (param.Element("key") == null || string.IsNullOrEmpty(param.Element("key").Value)) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[InputParameterKey]"));
                            string key = param.Element("key").Value;

                            // サポートしていないKeyが存在する。
                            if (!acceptableParams.Contains(key)) throw new APIException((int)APIBiz.ResultCode.invalidAPICluster, $"Invalid InputParameter Key(key={key}).");

                            // 重複したKeyが存在する。
                            if (destCluster.Element("inputParameters").Elements("inputParameter").Where((param2) => param2.Element("key") != null && param2.Element("key").Value == key).Count() > 1) throw new APIException((int)APIBiz.ResultCode.invalidAPICluster, $"Duplicate InputParameter Key(key={key}).");

                            // Duplicates were already rejected by rescanning all inputParameter
                            // elements for each key; an empty value is an error for every key.
                            if (param.Element("value") == null || string.IsNullOrEmpty(param.Element("value").Value)) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[InputParameterValue]"));
                            string value = param.Element("value").Value;

                            // 起動時刻／定時刻はフォーマットをチェック。
                            if (key == "StartupTime") {
                                // StartupTime must be exactly six digits of hours, minutes and
                                // seconds, for example "083000"; "8:30:00" fails.
                                var format = "HHmmss";
                                DateTime date;
                                if (!DateTime.TryParseExact(value, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)) throw new APIException((int)APIBiz.ResultCode.invalidFormatDatetime, GetResultMessage(APIBiz.ResultCode.fieldErrorDatetime, $"InputParameterValue={value}"));
                            } else if (key == "ScheduledTime") {
                                // ScheduledTime must be two-digit hours and minutes with a colon,
                                // for example "08:30"; "8:30" and "24:00" both fail.
                                var format = "HH:mm";
                                DateTime date;
                                if (!DateTime.TryParseExact(value, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)) throw new APIException((int)APIBiz.ResultCode.invalidFormatDatetime, GetResultMessage(APIBiz.ResultCode.fieldErrorDatetime, $"InputParameterValue={value}"));
                            } else if (key == "GatewayMethod") {
                                // GatewayMethodからactionPostに設置させる対象要素を取得する。
                                if (value == "0") {
                                    // Value "0" means the stored actionPost is emptied after the
                                    // parameters are written.
                                    gatewayType = 0;
                                } else if (value == "1") {
                                    // Value "1" requires an actionPost element with a clusters
                                    // element holding at least one cluster, each checked below.
                                    if (destCluster.Element("actionPost") == null) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[actionPost]"));
                                    if (destCluster.Element("actionPost").Element("clusters") == null) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[actionPost clusters]"));
                                    if (destCluster.Element("actionPost").Element("clusters").Elements("cluster").Count() == 0) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[actionPost cluster]"));

                                    // Each target is resolved against the definition and then
                                    // enriched with its stored name and type. GetActionPostString
                                    // reads those two added elements later.
                                    foreach (var xCluster in destCluster.Element("actionPost").Element("clusters").Elements("cluster")) {
                                        // A target without a sheetNo element refers to the sheet
                                        // being edited. A target with an empty sheetNo element is
                                        // an error.
                                        XElement xTarget = null;
                                        if (xCluster.Element("sheetNo") == null) {
                                            // sheetNoの要素自体が存在しない場合は同じシートのClusterを対象とする。
                                            if (xCluster.Element("clusterId") == null || string.IsNullOrEmpty(xCluster.Element("clusterId").Value)) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[actionPost clusterId]"));

                                            // sheetNo, clusterId 両方を参照し、読み取りの専用のClusterを確定する。
                                            xTarget = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(x => x.Element("sheetNo").Value == sheetNo.ToString() && x.Element("clusterId").Value == xCluster.Element("clusterId").Value).FirstOrDefault();
                                        } else {
                                            // sheetNoの要素自体が存在する場合。
                                            if (string.IsNullOrEmpty(xCluster.Element("sheetNo").Value)) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[actionPost sheetNo]"));
                                            // The lookup runs over the clusters of every sheet and
                                            // matches on each cluster's own sheetNo and clusterId
                                            // elements, so a target may sit on another sheet.
                                            if (xCluster.Element("clusterId") == null || string.IsNullOrEmpty(xCluster.Element("clusterId").Value)) throw new APIException((int)APIBiz.ResultCode.fieldErrorNoValue, GetResultMessage(APIBiz.ResultCode.fieldErrorNoValue, "[actionPost clusterId]"));

                                            // sheetNo, clusterId 両方を参照し、読み取りの専用のClusterを確定する。
                                            xTarget = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(x => x.Element("sheetNo").Value == xCluster.Element("sheetNo").Value && x.Element("clusterId").Value == xCluster.Element("clusterId").Value).FirstOrDefault();
                                        }

                                        // 未存在
                                        if (xTarget == null) throw new APIException((int)APIBiz.ResultCode.dataNotFound, GetResultMessage(APIBiz.ResultCode.dataNotFound, $"sheetNo={xCluster.Element("sheetNo")?.Value ?? sheetNo.ToString()},clusterId={xCluster.Element("clusterId").Value}"));

                                        // ActionPostに設定できないClusterタイプなら弾く。
                                        if (UNSUPPORTED_ACTIONPOST_CLUSTER_TYPE.Contains(xTarget.Element("type").Value)) throw new APIException((int)APIBiz.ResultCode.invalidAPICluster, $"Invalid actionPost Cluster Type(sheetNo={xCluster.Element("sheetNo")?.Value ?? sheetNo.ToString()},clusterId={xCluster.Element("clusterId").Value}).");

                                        // 存在する場合は、設定情報を追加。
                                        xCluster.Add(new XElement("name", xTarget.Element("name").Value));
                                        // These elements are added to the uploaded XML, not to the
                                        // definition, and exist only to feed GetActionPostString.
                                        xCluster.Add(new XElement("type", xTarget.Element("type").Value));

                                    }
                                    // Set only after every target cluster passed, so a failure
                                    // leaves no partial actionPost decision.
                                    gatewayType = 1;
                                } else {
                                    // Any GatewayMethod other than "0" or "1" is rejected.
                                    throw new APIException((int)APIBiz.ResultCode.invalidAPICluster, $"Invalid InputParameter Value(key={key}).");
                                }
                            }
                            // The index is always found, because the key was checked against
                            // acceptableParams above.
                            int index = Array.IndexOf(acceptableParams, key);
                            values[index] = value;
                        }
                        // Same two-row shape as paramArray, so ReplaceInputParams can treat both
                        // sides alike.
                        var source = new string[][] { acceptableParams, values };
                        // The stored parameter string is rebuilt here, before actionPost is
                        // changed, so both edits apply to the same cluster.
                        srcCluster.Element("inputParameters").Value = ReplaceInputParams(paramArray, source);

                        // actionPostの要素を追加・削除。
                        if (gatewayType == 0) {
                            // The actionPost element is kept but emptied, not removed.
                            if (srcCluster.Element("actionPost") != null) {
                                srcCluster.Element("actionPost").Value = string.Empty;
                            }
                        } else if (gatewayType == 1) {
                            // A cluster without actionPost gets a new element, so the JSON always
                            // has somewhere to go.
                            if (srcCluster.Element("actionPost") == null) {
                                srcCluster.Add(new XElement("actionPost"));
                            }

                            // The JSON built from the enriched upload clusters is passed through
                            // RFC3986Uri.EscapeDataString before storage.
                            srcCluster.Element("actionPost").Value = (RFC3986Uri.EscapeDataString(GetActionPostString(destCluster.Element("actionPost"))));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 指定したメッセージコードのメッセージを、引数を確定させて取得する。
        /// </summary>
        /// <param name="code">APIの実行結果（またはメッセージコード）</param>
        /// <param name="field">メッセージ埋め込みのフィールド文字列</param>
        /// <returns>指定されたメッセージコードのメッセージ文字列</returns>
        private string GetResultMessage(APIBiz.ResultCode code, string field) {
            // The resource key is the enum member's name, for example dataNotFound, looked up in
            // IRResource.Culture.
            var text = IRResource.ResourceManager.GetString(code.ToString(), IRResource.Culture);

            if (!string.IsNullOrEmpty(field)) {
                // Replaces the ":info" placeholder; for example, field "defTopId=5" fills that
                // text into the dataNotFound message. An empty field leaves the placeholder as it
                // is.
                text = text.Replace(":info", field);
            }

            return text;
        }

        /// <summary>
        /// 指定したXElementの値の値を数値化してトライする。
        /// </summary>
        /// <param name="xInput">要素含むXML要素</param>
        /// <param name="keyValue">数値化して取得する値</param>
        /// <returns>数値化処理の成功状態</returns>
        private APIBiz.ResultCode TryXElementToInt(XElement xInput, out int keyValue) {
            // Callers only use keyValue on success. A null or empty element leaves -1, but a
            // failed int.TryParse overwrites it with 0.
            keyValue = -1;

            if (xInput == null || string.IsNullOrEmpty(xInput.Value)) {
                return APIBiz.ResultCode.fieldErrorNoValue;
            } else if (!int.TryParse(xInput.Value, out keyValue)) {
                // int.TryParse also accepts surrounding whitespace and a leading sign, so " 7"
                // succeeds as 7.
                return APIBiz.ResultCode.fieldErrorNumeric;
            } else {
                return APIBiz.ResultCode.success;
            }
        }

        /// <summary>
        /// 指定した定義書IDの定義書が存在するかを取得する。
        /// </summary>
        /// <param name="defTopId">定義書ID</param>
        /// <returns>存在確認結果</returns>
        private bool IsExistDef(int defTopId) {
            // Existence is judged by row count alone; no column value is read.
            bool returnBool = false;

            using (var cmd = DbFactory.CreateCommand()) {
                cmd.Connection = ConnectionManager.GetConnection();

                // Rows with deleted other than 0 are ignored, so a deleted definition counts as
                // not found.
                cmd.CommandText = @"SELECT def_top_id FROM def_top WHERE def_top_id = :def_top_id AND deleted = 0";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));

                using (var ds = CommandUtility.GetDataSet(cmd)) {
                    // Tables[0] is the result of the single SELECT.
                    if (ds.Tables[0].Rows.Count > 0) returnBool = true;
                }
            }
            return returnBool;
        }

        /// <summary>
        /// 定義書の更新権限が存在するかを判定する。
        /// </summary>
        /// <param name="defTopId">定義書ID</param>
        /// <returns>更新権限確認結果</returns>
        private bool HasUpdateRole(int defTopId) {
            // Asks the validator whether the current user holds the Updater privilege on this one
            // definition.
            PrivilegeValidator privilegeValidator = new PrivilegeValidator(ConnectionManager, page.AuthManager.UserInfo.UserId);
            return privilegeValidator.GrantedToSpecificDefinitions(PrivilegeValidator.PrivilegeOptions.Updater, new List<int>() { defTopId });
        }

        /// <summary>
        /// 定義書のロック解除を行う。
        /// </summary>
        /// <param name="defTopId">定義書ID</param>
        private void ExecuteUnlock(int defTopId) {
            // Gives the two-argument ExecuteUnlock overload a command bound to the shared
            // connection; the using block disposes the command afterwards.
            using (var cmd = DbFactory.CreateCommand()) {
                cmd.Connection = ConnectionManager.GetConnection();
                ExecuteUnlock(cmd, defTopId);
            }
        }

        /// <summary>
        /// 入力値の値を各カラムに分割する。
        /// </summary>
        /// <param name="sourceString">編集対象の入力値文字列</param>
        /// <returns>入力値編集情報</returns>
        private string[][] DivideInputParams(string sourceString) {
            // Doubled semicolons stay joined inside one entry and are kept in their doubled form,
            // so unchanged values can be written back exactly as stored.
            var splits = SplitWithEscape(sourceString, ';');

            var keys = new string[splits.Length];
            var values = new string[splits.Length];

            for (int i = 0; i < splits.Length; ++i) {
                // Splits only at the first '=', so "TokenText=a=b" gives key TokenText and value
                // "a=b".
                var pairs = splits[i].Split(new char[] { '=' }, 2);
                // An entry without '=' leaves null in both arrays at its index.
                if (pairs.Length < 2) continue;
                keys[i] = pairs[0];
                values[i] = pairs[1];
            }

            // Row 0 holds the keys and row 1 the values, at matching indexes. An empty input gives
            // two empty arrays, which fails the ActionType check in UpdateInputParameter.
            return new string[][] { keys, values };
        }

        /// <summary>
        /// 入力値の値を新しい値に置き換える。
        /// </summary>
        /// <param name="sources">編集対象入力値編集情報</param>
        /// <param name="replaces">編集元入力値編集情報</param>
        /// <returns>入力値編集後文字列</returns>
        private string ReplaceInputParams(Array sources, Array replaces) {
            // Rebuilds the string in two passes: first the stored keys in their stored order, then
            // new keys that were not stored. Example: stored
            // "ActionType=conmasIotGateway;TokenText=old" with TokenText "a;b" and ScheduledTime
            // "08:30" gives "ActionType=conmasIotGateway;TokenText=a;;b;ScheduledTime=08:30".
            var returnParam = new System.Text.StringBuilder();

            // Both arguments are expected to hold two string arrays, keys at index 0 and values at
            // index 1.
            for (int i = 0; i < ((string[])sources.GetValue(0)).Length; ++i) {
                if (i > 0) returnParam.Append(";");

                var key = ((string[])sources.GetValue(0))[i];
                var index = Array.IndexOf((string[])replaces.GetValue(0), key);

                // A null or empty replacement counts as "not sent", so the stored value wins.
                if (index > -1 && !string.IsNullOrEmpty(((string[])replaces.GetValue(1))[index])) {
                    if (key == "URLToOpen") {
                        // URLToOpen doubles only semicolons; the other keys also double commas.
                        returnParam.Append(key + "=" + ((string[])replaces.GetValue(1))[index].Replace(";", ";;"));
                    } else {
                        returnParam.Append(key + "=" + ((string[])replaces.GetValue(1))[index].Replace(";", ";;").Replace(",", ",,"));
                    }
                } else {
                    // Stored values are written back verbatim because they still carry their
                    // escaping from SplitWithEscape.
                    returnParam.Append(key + "=" + ((string[])sources.GetValue(1))[i]);
                }
            }

            ((string[])replaces.GetValue(0)).Where((key) => !((string[])sources.GetValue(0)).Contains(key)).ToList().ForEach
            (
                (key) => {
                    // Second pass: keys that were sent but not stored are appended in
                    // acceptableParams order. Empty values are skipped, and a separator is added
                    // only if something is already written.
                    var index = Array.IndexOf((string[])replaces.GetValue(0), key);

                    if (!string.IsNullOrEmpty(((string[])replaces.GetValue(1))[index])) {
                        if (returnParam.Length > 0) returnParam.Append(";");

                        if (key == "URLToOpen") {
                            returnParam.Append(key + "=" + ((string[])replaces.GetValue(1))[index].Replace(";", ";;"));
                        } else {
                            returnParam.Append(key + "=" + ((string[])replaces.GetValue(1))[index].Replace(";", ";;").Replace(",", ",,"));
                        }

                    }
                }
            );

            // The result replaces the whole inputParameters value of the cluster.
            return returnParam.ToString();
        }

        /// <summary>
        /// Must run after UpdateInputParameter has added name and type to each upload cluster; it
        /// reads those elements and nothing else of the definition.
        /// </summary>
        private string GetActionPostString(XElement xActionPost) {

            // The top-level ActionPost fields keep their empty-string defaults here; only Clusters
            // is filled.
            var model = new ActionPost();

            // A target without a sheetNo element becomes the shape without a sheetNo property, so
            // the JSON mirrors what the upload named.
            foreach (var xCluster in xActionPost.Element("clusters").Elements("cluster")) {
                if (xCluster.Element("sheetNo") == null) {
                    model.Clusters.Add(new ActionPostClusterNoSheetNo() {
                        ClusterId = xCluster.Element("clusterId").Value,
                        Name = xCluster.Element("name").Value,
                        Type = xCluster.Element("type").Value
                    });
                } else {
                    model.Clusters.Add(new ActionPostClusterNormal() {
                        SheetNo = xCluster.Element("sheetNo").Value,
                        ClusterId = xCluster.Element("clusterId").Value,
                        Name = xCluster.Element("name").Value,
                        Type = xCluster.Element("type").Value
                    });
                }
            }

            // Json.NET writes each list item by its runtime type, and the resolver turns names
            // camelCase, for example "clusterId" and "displayValue". Unset string properties
            // appear as "" rather than null.
            return JsonConvert.SerializeObject(
                    model,
                    new JsonSerializerSettings {
                        ContractResolver = new CamelCasePropertyNamesContractResolver()
                    }
                );
        }

        /// <summary>
        /// Splits on the separator but treats a doubled separator as part of the text. Example with
        /// ';': "a=x;;y;b=z" gives "a=x;;y" and "b=z".
        /// </summary>
        private static string[] SplitWithEscape(string args, char separator) {
            // StringSplitOptions.None keeps the empty piece that sits between two adjacent
            // separators; the loop below relies on it.
            string[] splitArgs = args.Split(new char[] { separator }, StringSplitOptions.None);

            // Walks right to left so that merged text flows leftward. For "a;;b;;c", index 3
            // merges "b;;c" first, then index 1 forms "a;;b;;c". The first and last pieces are
            // never treated as the empty middle.
            for (int i = splitArgs.Length - 2; i > 0; i--) {
                if (splitArgs[i].Length == 0) {
                    // インデックスが(i-1),i,(i+1)で割り込まれているElementがあった場合は、
                    // i-1番目のElementに(separator,separator)と(i+1)番目のElementを置換。
                    splitArgs[i - 1] += new string(separator, 2) + splitArgs[i + 1];
                    // The piece just merged is emptied so the filter below drops it.
                    splitArgs[i + 1] = string.Empty;
                }
            }

            var list = new List<string>();

            foreach (var split in splitArgs) {
                // Empty pieces are dropped, which also removes those from a leading or trailing
                // separator.
                if (!string.IsNullOrEmpty(split)) list.Add(split);
            }

            return list.ToArray();
        }

        #region 例外クラス定義

        /// <summary>
        /// 想定できないデータ不整合が発生した場合の例外型
        /// </summary>
        public class APIException : Exception {
            /// <summary>
            /// Result code that RegistData returns to the caller for this failure.
            /// </summary>
            public int Code { get; set; }
            /// <summary>
            /// Response message text. It is kept apart from Exception.Message, which stays the
            /// default because no constructor passes a message to the base class.
            /// </summary>
            public string Remarks { get; set; }
            public APIException() { }
            public APIException(int code) {
                Code = code;
            }

            public override string ToString() {
                return base.ToString();
            }

            /// <summary>
            /// The constructor used throughout this class, with a result code and the message sent
            /// to the caller.
            /// </summary>
            public APIException(int code, string remarks) {
                Code = code;
                Remarks = remarks;
            }
		}
        #endregion

        #region ActionPost生成モデル

        /// <summary>
        /// Root of the serialized actionPost JSON; property names become camelCase on output.
        /// </summary>
        public class ActionPost {
            public string Os { get; set; } = string.Empty;

            public string AppVersion { get; set; } = string.Empty;

            public string TerminalId { get; set; } = string.Empty;

            public string UserId { get; set; } = string.Empty;

            public string UserName { get; set; } = string.Empty;

            /// <summary>
            /// Typed by the empty base class, so one list can hold both cluster shapes.
            /// </summary>
            public List<ActionPostCluster> Clusters { get; set; } = new List<ActionPostCluster>();
        }

        /// <summary>
        /// Carries no members; it only lets the two cluster shapes share the Clusters list.
        /// </summary>
        public class ActionPostCluster { }

        /// <summary>
        /// Used when the upload named a sheetNo for the target. Value, DisplayValue and the edit
        /// fields are never set here and serialize as "".
        /// </summary>
        public class ActionPostClusterNormal : ActionPostCluster {
            public string SheetNo { get; set; } = string.Empty;

            public string ClusterId { get; set; } = string.Empty;

            public string Name { get; set; } = string.Empty;

            public string Type { get; set; } = string.Empty;

            public string Value { get; set; } = string.Empty;

            public string DisplayValue { get; set; } = string.Empty;

            public string EditUser { get; set; } = string.Empty;

            public string EditUserName { get; set; } = string.Empty;

            public string EditTime { get; set; } = string.Empty;
        }

        /// <summary>
        /// Used when the upload omitted sheetNo, so the JSON for this cluster has no sheetNo
        /// property at all.
        /// </summary>
        public class ActionPostClusterNoSheetNo : ActionPostCluster {
            public string ClusterId { get; set; } = string.Empty;

            public string Name { get; set; } = string.Empty;

            public string Type { get; set; } = string.Empty;

            public string Value { get; set; } = string.Empty;

            public string DisplayValue { get; set; } = string.Empty;

            public string EditUser { get; set; } = string.Empty;

            public string EditUserName { get; set; } = string.Empty;

            public string EditTime { get; set; } = string.Empty;
        }
        #endregion
    }
}
