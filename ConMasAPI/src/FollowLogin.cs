/*
 * Completes a login for the user named in the request and writes an XML loginResult. It
 * authenticates the user ID, then stores the terminal ID, terminal type and a free-draw flag in
 * the session. For any user other than the configured admin, it checks password expiry. An expired
 * password turns the result code from 0 into 1 and clears the user info. Whatever message exists
 * when processing ends is always written in the finally block, including error XML.
 */
using System;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Auth;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;

namespace ConMasAPI.Rests
{
    public class FollowLogin : ConMasPage
    {
        
        public FollowLogin()
        {
            // Set in the constructor, so the flag already holds false by the time Page_Load, and
            // with it base.Page_Load, runs.
            this.AuthenticAct = false;
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            Global.logger.Debug("start FollowLogin");
            Global.logger.Debug("After Login SessionId=" + Session.SessionID);
            XElement returnMessage = new XElement("conmas");

            string userID = string.Empty;
            string termID = string.Empty;
            
            try
            {
                base.Page_Load(sender, e);
                userID = Request.Params["user"];
                string termId = Request.Params["termId"];
                string termType = Request.Params["termType"];
                bool useFreeDrawAPI = false;
                // A missing or blank parameter leaves the flag false. Boolean.Parse accepts only
                // "true" or "false" (any case). Another value such as "1" throws a
                // FormatException, and the generic catch turns that into an error reply.
                if (!string.IsNullOrWhiteSpace(Request.Params["useFreeDrawOnlyAPI"]))
                {
                    useFreeDrawAPI = Boolean.Parse(Request.Params["useFreeDrawOnlyAPI"]);
                }

                //セッションをアクティブにするために認証処理する
                AuthManager.AuthenticateUserID(userID);

                

                

                // Either branch leaves the session holding this request's value, which is null
                // when the parameter is absent.
                if (Session["termId"] == null)
                {
                    Session.Add("termId", termId);
                }
                else
                {
                    Session["termId"] = termId;
                }

                if (Session["termType"] == null)
                {
                    Session.Add("termType", termType);
                }
                else
                {
                    Session["termType"] = termType;
                }

                

                // The flag is reset to "0" on every login, so a "1" from an earlier login on the
                // same session does not carry over. Only an explicit true in this request sets it
                // back to "1".
                if (Session["useFreeDrawOnlyAPI"] == null)
                {
                    Session.Add("useFreeDrawOnlyAPI", "0");
                }
                else
                {
                    Session["useFreeDrawOnlyAPI"] = "0";
                }

                if(useFreeDrawAPI == true){
                    Session["useFreeDrawOnlyAPI"] = "1";
                }

                // Success (code 0) is assumed here and overwritten below only when the password
                // has expired.
                returnMessage.Add(new XElement("loginResult",
                    new XElement("code", "0"),
                    new XElement("remark", string.Empty)));

                string conmasAdmin = ConMasUtility.GetConmasAdminUserId();
                // The configured admin user skips the expiry check and always keeps code 0 when no
                // exception occurs.
                if (userID != conmasAdmin)
                {
                    ConMasUtility conMasUtility = new ConMasUtility(connectionManager);
                    string expired = conMasUtility.CheckExpiration(userID);
                    if (expired == "1")
                    {
                        // The old element is removed before the new one is added, so the reply
                        // holds exactly one loginResult.
                        returnMessage.Element("loginResult").Remove();
                        returnMessage.Add(new XElement("loginResult",
                            new XElement("code", "1"),
                            new XElement("remark", "User Password Expiration")));
                        // Clearing the user info here means a later request on this session does
                        // not see this user as signed in.
                        AuthManager.UserInfo = null;
                    }
                }
                
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                // The message built so far is kept unchanged. The finally block still writes it
                // before the abort continues.
                Global.logger.Debug(Request.UserHostName, ex);
            }
            catch (Exception ex)
            {
                // Replaces the whole reply with an error element that carries only the exception
                // message. This path does not log the exception.
                returnMessage = CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_DEFAULT_ERROR_OUTPUT_TO_CLIENT, ex.Message);

                
            }
            finally
            {
                try
                {
                }
                catch (Exception ex)
                {
                    Global.logger.Error(ex);
                }
                finally
                {
                    // Runs on every path, so the client always gets exactly one XML document from
                    // this page.
                    Response.Write(returnMessage.ToString());
                }

            }
            
        }

        private XElement MakeResultFromFile()
        {
            // The path resolves to a Files folder one level above the directory that holds this
            // page. XElement.Load throws if the file is missing or is not valid XML.
            string filePath = Server.MapPath(@"./") + @"..\Files\ConMasIReporter\TestSample\Login.xml";
            return XElement.Load(filePath);
        }

        private void InsertOperationLog(XElement xResult, string userId)
        {
            // PasswordExpire is the default that is logged when the result has no loginResult/code
            // element.
            Wellarix.BrilaTra.Common.OperationLogData.OperationLoginContent opContent = Wellarix.BrilaTra.Common.OperationLogData.OperationLoginContent.PasswordExpire;
            Wellarix.BrilaTra.Auth.UserInfo user = new Wellarix.BrilaTra.Auth.UserInfo();
            user.UserId = userId;
            
            if (xResult.Element("loginResult") != null && xResult.Element("loginResult").Element("code") != null)
            {
                switch (xResult.Element("loginResult").Element("code").Value)
                {
                    case "-1":
                        //認証失敗
                        user.UserId = userId;
                        opContent = OperationLogData.OperationLoginContent.ConmasFail;
                        break;
                    case "0":
                        //認証成功
                        user.UserId = AuthManager.UserInfo.UserId;
                        user.UserName = AuthManager.UserInfo.UserName;
                        opContent = OperationLogData.OperationLoginContent.Login;
                        break;
                    case "1":
                        //パスワード有効期限切れ
                        user.UserId = userId;
                        opContent = OperationLogData.OperationLoginContent.PasswordExpire;
                        break;
                    case "5":
                        //多重ログイン
                        user.UserId = userId;
                        opContent = OperationLogData.OperationLoginContent.MultiLogin;
                        break;
                    default:
                        //その他エラー
                        user.UserId = userId;
                        opContent = OperationLogData.OperationLoginContent.ConmasFail;
                        break;
                }
            }

            // The using block disposes the log object even if LogOnApi throws.
            using (Wellarix.BrilaTra.Common.OperationLog operationLog = new Wellarix.BrilaTra.Common.OperationLog(connectionManager))
            {
                operationLog.LogOnApi(user, this.Session, Request, opContent);
            }
        }
        
    }
}
