/*
 * Fetches custom master data from the server as XML through a client obtained from an injected
 * factory, and retries once when the reply reports an expired session. The public getters pass a
 * command name, the current MasterType and a client call to GetXML or GetXMLAsync. Those push the
 * URL, command, type and optional id onto the client, invoke the call, and classify the reply
 * through _checkXML into LastErrorCode. An expired session runs the injected user-group delegate
 * before the retry, and that delegate also fills the cached UserGroupList. LastErrorCode holds the
 * outcome of the latest fetch only.
 */
using ConMasDesigner.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas.ImageDb;
using System.Windows;
using LibConMas.Utility;
using System.Xml.Linq;
using ConMasDesigner.Domain.Entities;

namespace ConMasDesigner.Domain.Service
{
    public class MasterInfoService
    {
        string requestURL;

        System.Func<ConMasWebClient> referenceWebClient;
        /// <summary>
        /// Re-evaluated on every read, so each use calls the factory and acts on whatever client it
        /// returns at that moment; a null result makes GetXML and GetXMLAsync return null without
        /// sending anything.
        /// </summary>
        ConMasWebClient webClient { get => referenceWebClient(); }

        const string TopId = "-1";
        System.Func<Task<List<int>>> _getUserGroupList;
        List<int> _userGroupList;
        /// <summary>
        /// Loads lazily on first read by blocking on the injected delegate's task; if no delegate
        /// was given the value stays null on every read.
        /// </summary>
        public List<int> UserGroupList { 
            get{
                if( _userGroupList == null)
                {
                    _refreshWebClient();
                }
                return _userGroupList;
                }
        }
        /// <summary>
        /// Awaiting counterpart of UserGroupList: it only fetches when nothing is cached, so a list
        /// loaded once is reused until a session refresh replaces it.
        /// </summary>
        public async Task<List<int>> GetUserGroupListAsync()
        {
            if (_userGroupList == null)
            {
                await _refreshWebClientAsync();
            }
            return _userGroupList;
        }

        public string MasterType { get; set; } = "0";
        // XML
        XElement doc;

        /// <summary>
        /// Total attempts per fetch, counting the first one, not the number of extra retries.
        /// </summary>
        const int retryCount = 2;

        // Returned Code(Common)
        const int SuccessCode = 0;
        const int UnknownErrorCode = -1;
        /// <summary>
        /// Code found in error/code when the session has expired; it is the only error code that
        /// leads to another attempt.
        /// </summary>
        const int NoSessionErrorCode = 5;

        /// <summary>
        /// All three arguments are stored as given; a null user-group delegate turns both refresh
        /// methods into no-ops.
        /// </summary>
        public MasterInfoService( string url, System.Func<ConMasWebClient> refWebClient, Func<Task<List<int>>> getUserGroupListMethod  )
        {
            requestURL = url;
            referenceWebClient = refWebClient;
            _getUserGroupList = getUserGroupListMethod;
        }
        // セッション情報更新
        public void _refreshWebClient()
        {
            if (null == _getUserGroupList)
            {
                return;
            }
            // Blocks until the delegate's task completes; an exception from the delegate surfaces
            // wrapped in an AggregateException.
            _userGroupList = _getUserGroupList().Result;
        }
        public async Task _refreshWebClientAsync()
        {
            if (null == _getUserGroupList)
            {
                return;
            }
            _userGroupList = await _getUserGroupList();
        }
        /// <summary>
        ///  ツリー状でカスタムマスタ情報をXMLで取得する
        /// </summary>
        public XElement GetTreeXml()
        {
            const string command = "GetCustomMasterLabel";
            string masterType = this.MasterType;

            System.Func<ConMasWebClient, XElement> getXmlMethod = (ConMasWebClient client) =>
            {
                return client.GetCustomMasterLabel();
            };
            return GetXML(command, masterType, getXmlMethod);
        }
        /// <summary>
        ///  ツリー状でカスタムマスタ情報をXMLで取得する
        /// </summary>
        public async Task<XElement> GetTreeXmlAsync()
        {
            const string command = "GetCustomMasterLabel";
            string masterType = this.MasterType;

            System.Func<ConMasWebClient, XElement> getXmlMethod = (ConMasWebClient client) =>
            {
                return client.GetCustomMasterLabel();
            };
            return await GetXMLAsync(command, masterType, getXmlMethod);
        }
        /// <summary>
        /// masterId is only written to the client's MasterId property; the request call itself
        /// always passes TopId.
        /// </summary>
        public XElement GetMasterListXml(int? masterId = null)
        {
            System.Func<ConMasWebClient, XElement> getXmlMethod = (ConMasWebClient client) =>
            {
                return client.GetMasterList(TopId);
            };
            return GetXML("GetMasterList", this.MasterType, getXmlMethod, masterId);
        }
        public async Task<XElement> GetMasterListXmlAsync(int? masterId = null)
        {
            System.Func<ConMasWebClient, XElement> getXmlMethod = (ConMasWebClient client) =>
            {
                return client.GetMasterList(TopId);
            };
            return await GetXMLAsync("GetMasterList", this.MasterType, getXmlMethod, masterId);
        }
        /// <summary>
        ///  マスタ情報取得コマンドを送信し、XMLで取得する。セッションが切れていた場合は再ログインを行いマスタ情報を取得する
        /// </summary>
        public XElement GetXML(string command, string masterType, System.Func<ConMasWebClient, XElement> getXmlMethod, int? masterId = null)
        {
            if (webClient != null)
            {
                XElement xml;
                int failedCount = 0;
                // Example with retryCount 2: the first reply carries code 5, so failedCount
                // becomes 1, the delegate runs and the loop repeats; a successful second reply
                // sets LastErrorCode to 0 and xml is returned, but a second code 5 ends the loop
                // at failedCount 2 and _checkErrorCode throws. Any other error code throws from
                // _checkXML on the first pass.
                do
                {
                    xml = _getXML(command, masterType, getXmlMethod, masterId);
                    _checkXML(xml);
                    failedCount++;
                    // The refresh also runs after the last attempt, even though no further request
                    // follows it.
                    if (LastErrorCode == NoSessionErrorCode)
                    {
                        _refreshWebClient();
                    }
                }
                while (this.LastErrorCode != SuccessCode && failedCount < retryCount);
                // Turns a session error that outlived all attempts into an exception carrying the
                // session message.
                _checkErrorCode();
                return xml;
            }
            return null;
        }
        /// <summary>
        ///  マスタ情報取得コマンドを送信し、XMLで取得する。セッションが切れていた場合は再ログインを行いマスタ情報を取得する
        /// </summary>
        public async Task<XElement> GetXMLAsync(string command, string masterType, System.Func<ConMasWebClient, XElement> getXmlMethod, int? masterId = null)
        {
            if (webClient != null)
            {
                int count = 0;
                XElement xml;
                do
                {
                    // The request itself stays synchronous here; only the session refresh is
                    // awaited.
                    xml = _getXML(command, masterType, getXmlMethod, masterId);
                    _checkXML(xml);
                    count++;
                    if (LastErrorCode == NoSessionErrorCode)
                    {
                        await _refreshWebClientAsync();
                    }
                }
                while (this.LastErrorCode != SuccessCode && count < retryCount);
                _checkErrorCode();
                return xml;
            }
            return null;
        }

        /// <summary>
        /// Called only after the retry loop, when LastErrorCode can only be 0 or 5, because
        /// _checkXML has already thrown for every other code.
        /// </summary>
        private void _checkErrorCode()
        {
            switch (this.LastErrorCode)
            {
                case SuccessCode:
                    break;
                case NoSessionErrorCode:
                    throw new ApplicationException(CommonObjects.LanguageFile.CustomMasterMessage19);
                default:
                    throw new ApplicationException(CommonObjects.LanguageFile.CustomMasterMessage14);
            }
        }

        /// <summary>
        ///  マスタ情報取得コマンドを送信し、XMLで取得する。
        /// </summary>
        XElement _getXML(string command, string masterType, System.Func<ConMasWebClient, XElement> getXmlMethod, int? masterId)
        {
            webClient.ServerUrl = requestURL;
            webClient.Command = command;
            webClient.MasterType = masterType;
            // With a null masterId the client's MasterId is left as it was, not cleared.
            if (masterId.HasValue)
            {
                webClient.MasterId = masterId.Value.ToString();
            }
            return getXmlMethod(webClient);
        }

        public int LastErrorCode { get; private set; }

        /// <summary>
        ///  マスタ情報のエラーコードを取得する
        /// </summary>
        private void _checkXML(XElement xelement)
        {
            // Any reply that has an error element counts as a failure unless its code is 5; only a
            // reply without one counts as success.
            XElement error = xelement.Element("error");
            if (error != null)
            {
                XElement code = error.Element("code");

                int errorCode;
                // An empty or non-numeric code leaves errorCode at 0, which is then handled as an
                // unknown error and throws.
                int.TryParse(code.Value, out errorCode);

                if (errorCode == NoSessionErrorCode)
                {
                    this.LastErrorCode = NoSessionErrorCode;
                    return;
                }

                // Set before throwing, so anyone catching the exception still sees -1 in
                // LastErrorCode.
                this.LastErrorCode = UnknownErrorCode;
                throw new ApplicationException(CommonObjects.LanguageFile.CustomMasterMessage14);
            }
            this.LastErrorCode = SuccessCode;
        }

        public async Task<MasterInfoData> GetMasterInfoData()
        {
            // The XML goes through the same retry and error handling, so this throws on the same
            // server errors; XElementMapper then copies the parsed elements onto a fresh
            // MasterInfoData.
            XElement xelements = await GetMasterListXmlAsync();
            MasterInfoData masterInfo = new MasterInfoData();
            XElementMapper.ToObject(masterInfo, xelements);
            return masterInfo;
        }
    }
}
