/*
 * Reads an encrypted license element, decrypts it with Utility.DecryptString and splits the text
 * into semicolon-separated name=value entries that fill the counts, flags and expiry dates of one
 * LicenseManager. The three constructors differ only in where the element comes from: the License
 * file under the ClientSettings app setting, an explicit path that is remembered for later
 * activation, or an element passed in. Each constructor calls Initialize first, so the defaults
 * are in place before parsing overrides them. CanUseConMasApi and GetDisplayExpirations read the
 * parsed state. ValidLicenseManager compares the Activate entry with this machine's MachineGuid
 * from the 64-bit registry, and may call ActivateLicense, which rewrites the license file with a
 * fresh Activate entry.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Microsoft.Win32;

namespace Wellarix.Standard.Util
{
  /// <summary>
  /// ライセンス情報管理クラス
  /// </summary>
  public class LicenseManager
  {
    #region フィールド
    /// <summary> MachineGuidのレジストリキー </summary>
    private const string LOCATION = "Software\\Microsoft\\Cryptography";

    /// <summary> MachineGuidの値名 </summary>
    private const string NAME = "MachineGuid";

    /// <summary>
    /// 製品ライセンス情報
    /// </summary>
    public XElement XLicense
    {
      // Set by SetLicenseInfo to the element exactly as received, still encrypted; the decrypted
      // text is not kept on the instance.
      get;
      set;
    }

    /// <summary> ユーザライセンス数 </summary>
    public int? User
    {
      // Stays null when the license text has no User entry or its value is not an integer; a later
      // User entry overwrites an earlier one.
      get;
      set;
    }

    /// <summary> デザイナライセンス数 </summary>
    public int? Designer
    {
      get;
      set;
    }

    /// <summary>
    /// Count from the iPad entry; null when the entry is absent or not an integer.
    /// </summary>
    public int? iPad
    {
      get;
      set;
    }

    /// <summary> ライセンス種別(2050:トライアル) </summary>
    public string Type
    {
      // Raw text of the Type entry, stored without any check.
      get;
      set;
    }

    /// <summary> ライセンス有効期限(yyyyMMdd) </summary>
    public string Expiration
    {
      // Raw yyyyMMdd text; ConvertDateExpiration derives ExpirationDate from it, and
      // ValidLicenseManager accepts the license outright whenever this is non-null, even if the
      // date did not parse.
      get;
      set;
    }

    /// <summary>有効期限</summary>
    public DateTime? ExpirationDate { get; set; }

    /// <summary> ライセンス情報画面、子画面アクセスライセンス有無 </summary>
    public bool Tab
    {
      // Becomes true only when the Tab value is exactly "1"; any other value leaves it unchanged
      // rather than resetting it to false.
      get;
      set;
    }

    /// <summary> アクセスライセンス表示内容 </summary>
    public TabOptionManager TabOption
    {
      // Initialize sets this to a manager built from an empty string, so it is non-null with all
      // options false until a TabOption entry replaces it.
      get;
      set;
    }

    /// <summary>
    /// 作業指示書ライセンス数
    /// </summary>
    public int? Report { get; set; }

    /// <summary>
    /// 業種別定義データライセンス数
    /// </summary>
    public int? Definition { get; set; }

    /// <summary>
    /// ドキュメントデータライセンス数
    /// </summary>
    public int? Document { get; set; }

    /// <summary>
    /// Excel出力オプション
    /// </summary>
    public bool Excel { get; set; }

    /// <summary> API連携オプション </summary>
    public bool ApiOption { get; set; }

    /// <summary> 容量ライセンス </summary>
    public decimal? Strage { get; set; }

    /// <summary>
    /// Mobile Iron導入情報(true...Mobile Iron導入該当)(ライセンスチェック不要)
    /// </summary>
    public bool MobileIron { get; set; }

    /// <summary>
    /// IrPlus and BizMobile are set only by an entry value of exactly "1"; nothing in this class
    /// ever sets them back to false.
    /// </summary>
    public bool IrPlus { get; set; }
    public bool BizMobile { get; set; }

    #region AmiVoice
    /// <summary> AmiVoiceライセンス有無 </summary>
    public bool AmiVoice { get; set; }

    /// <summary> AmiVoiceライセンス（数量） </summary>
    public int? AmiVoiceUser { get; set; }

    /// <summary> トライアル期限(yyyyMMdd) </summary>
    private string AmiVoiceExpire { get; set; }

    /// <summary> AmiVoiceトライアル期限 </summary>
    public DateTime? AmiVoiceExpireDate { get; set; }
    #endregion

    #region AirWatch
    /// <summary> AirWatchライセンス有無 </summary>
    public bool AirWatch { get; set; }

    /// <summary> 有効期限(yyyyMMdd) </summary>
    private string AirWatchExpiration { get; set; }

    /// <summary>
    /// Backing field, so that the AirWatchExpirationDate setter can store the date and then recheck
    /// the AirWatch flag.
    /// </summary>
    private DateTime? innerAirWatchExpirationDate;

    /// <summary> 有効期限日付 </summary>
    public DateTime? AirWatchExpirationDate
    {
      get
      {
        return innerAirWatchExpirationDate;
      }
      // Stores the date first, then clears AirWatch if the flag is already on and the date is
      // before today. The check runs only at assignment time, so during parsing an AirWatch entry
      // that comes after the expiry entry turns the flag on again with no recheck.
      set
      {
        innerAirWatchExpirationDate = value;
        if (AirWatch)
        {
          // Local time is used, and both sides are cut to .Date, so time of day plays no part: an
          // expiry of yesterday clears the flag, while an expiry of today keeps it.
          DateTime today = DateTime.Now;
          if (innerAirWatchExpirationDate.HasValue && today.Date > innerAirWatchExpirationDate.Value.Date)
          {
            // 利用期限切れは利用無しとして扱う。
            AirWatch = false;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// ConMasIoTゲートウェイ
    /// </summary>
    public bool ConMasIoTGateway { get; set; }

    /// <summary>
    /// ConMasIoTゲートウェイの有効期限
    /// </summary>
    public DateTime? ConMasIoTGatewayExpire { get; set; }

    #region マッピングツール連携
    /// <summary>
    /// マッピングツール連携
    /// </summary>
    public bool MappingTool
    {
      // Read by CanUseConMasApi together with MappingToolExpire; set from an entry value of
      // exactly 1.
      get;
      set;
    }

    /// <summary>
    /// マッピングツール連携の有効期限
    /// </summary>
    public DateTime? MappingToolExpire
    {
      get;
      set;
    }
    #endregion マッピングツール連携

    #region ワークフロー
    /// <summary>ワークフロー利用有無</summary>
    public bool WorkFlow
    {
      // Turned on by a positive WorkFlow count, which is stored in WorkFlowUser; a count of 0 or a
      // negative count leaves both the flag and the count unset.
      get;
      set;
    }

    /// <summary>ワークフローライセンス（ワークフロー登録ユーザー数）</summary>
    public int? WorkFlowUser
    {
      get;
      set;
    }
    /// <summary> 作業指示書登録数(yyyyMMdd) </summary>
    private string WorkFlowExpire { get; set; }

    /// <summary>WorkFlow有効期限</summary>
    public DateTime? WorkFlowExpireDate { get; set; }
    #endregion

    /// <summary>
    /// nXProjectHub
    /// </summary>
    public bool NXprojectHub
    {
      // Set from the nXProjectHub entry, whose name starts with a lowercase n.
      get;
      set;
    }

    /// <summary>
    /// nXProjectHubの有効期限
    /// </summary>
    public DateTime? NXprojectHubExpire
    {
      get;
      set;
    }

    #region FreeDraw
    /// <summary>FreeDraw利用有無</summary>
    public bool FreeDraw
    {
      get;
      set;
    }

    /// <summary>FreeDrawライセンス（ワークフロー登録ユーザー数）</summary>
    public int? FreeDrawUser
    {
      get;
      set;
    }
    /// <summary> 作業指示書登録数(yyyyMMdd) </summary>
    private string FreeDrawExpire { get; set; }

    /// <summary>FreeDraw有効期限</summary>
    public DateTime? FreeDrawExpireDate { get; set; }
    #endregion

    #region Scandit
    /// <summary>Scandit利用有無</summary>
    public bool Scandit
    {
      // Also turned on by an i-RepoScanLimited entry, so this flag can be true without any Scandit
      // entry in the text.
      get;
      set;
    }

    /// <summary>Scanditライセンス（スキャンアプリの利用数）</summary>
    public int? ScanditTerminal
    {
      get;
      set;
    }

    /// <summary>Scandit有効期限</summary>
    public DateTime? ScanditExpire
    {
      get;
      set;
    }
    #endregion

    #region i-RepoWeb
    /// <summary>i-RepoWeb利用有無</summary>
    public bool IRepoWeb
    {
      // Set only by an i-RepoWeb value of exactly "1".
      get;
      set;
    }

    /// <summary>i-RepoWeb有効期限</summary>
    public DateTime? IRepoWebExpireDate { get; set; }
    #endregion

    #region i-RepoChat
    /// <summary>i-RepoChat利用有無</summary>
    public bool IRepoChat
    {
      get;
      set;
    }

    /// <summary>作業指示書履歴ライセンス（外部連携）</summary>
    public int? IRepoChatUser
    {
      get;
      set;
    }
    /// <summary> 作業指示書登録数(yyyyMMdd) </summary>
    private string IRepoChatExpire { get; set; }

    /// <summary>i-RepoChat有効期限</summary>
    public DateTime? IRepoChatExpireDate { get; set; }
    #endregion

    #region i-RepoLink
    /// <summary>i-RepoLink利用有無</summary>
    public bool IRepoLink { get; set; }

    /// <summary>i-RepoLink有効期限</summary>
    public DateTime? IRepoLinkExpireDate { get; set; }
    #endregion

    #region 限定ライセンス
    /// <summary>
    /// i-RepoScan限定有無
    /// true: i-RepoScan限定ライセンス
    /// false: 通常ライセンス
    /// </summary>
    public bool IRepoScanLimited { get; set; }
    #endregion

    #region FreeDrawOnly
    /// <summary>FreeDrawフルオプション無し利用有無</summary>
    public bool FreeDrawOnly { get; set; }

    /// <summary>FreeDrawフルオプション無し ライセンス有効期限</summary>
    public DateTime? FreeDrawOnlyExpire { get; set; }
    #endregion

    #region FreeDrawOnlyApiOption
    /// <summary>FreeDrawフルオプション無し API連携オプション利用有無</summary>
    public bool FreeDrawOnlyApiOption { get; set; }

    /// <summary>FreeDrawフルオプション無し API連携オプション有効期間</summary>
    public DateTime? FreeDrawOnlyApiOptionExpire { get; set; }
    #endregion

    #region アクティベート
    /// <summary>
    /// アクティベート（アクティベート候補。 MachineGuid）
    /// </summary>
    public string Activate { get; set; }

    /// <summary>
    /// アクティベート許可日
    /// </summary>
    public DateTime? ActivateAllowDate { get; set; }
    #endregion

    /// <summary>
    ///  Motionboardへの課金管理APIオプションを持っているかどうか 
    /// </summary>
    public bool MotionboardCloudAPIOption { get; set; }

    /// <summary>
    /// EdgeOCR利用条件の充足状況
    /// true：以下のプロパティがnullでない
    /// EdgeOCRTokenId, EdgeOCRExpire, EdgeOCRLimited
    /// false：それ以外の場合
    /// </summary>
    public bool EdgeOCR
    {
      // Computed with no setter. It is true only when a non-empty token, an expiry date and a
      // positive limit were all parsed, and GetDisplayExpirations relies on this to read
      // EdgeOCRExpire.Value.
      get
      {
        return !string.IsNullOrEmpty(this.EdgeOCRTokenId) &&
                this.EdgeOCRExpire != null &&
                this.EdgeOCRLimited != null;
      }
    }

    /// <summary>
    /// EdgeOCRのAPIキー
    /// </summary>
    public string EdgeOCRTokenId { get; set; }

    /// <summary>
    /// EdgeOCR 及び i-RepoEdgeOCRLimitedの有効期限
    /// </summary>
    public DateTime? EdgeOCRExpire { get; set; }

    /// <summary>
    /// EdgeOCR利用数制限値
    /// </summary>
    public int? EdgeOCRLimited { get; set; }

    /// <summary>
    /// i-RepoEdgeOCRLimited有無
    /// </summary>
    public bool IRepoEdgeOCRLimited { get; set; }

    /// <summary>
    /// EdgeOCRのAPIキー（先頭7文字＋…）
    /// </summary>
    public string EdgeOCRTokenIdSubstring
    {
      get
      {
        // Passes the token and 7 to Utility.SubstringWithEllipses; the result depends entirely on
        // that helper.
        return Utility.SubstringWithEllipses(this.EdgeOCRTokenId, 7);
      }
    }

    /// <summary>
    /// License.xmlファイル有無を返します
    /// </summary>
    /// <returns>True:存在する</returns>
    public static bool ExistsLisence()
    {
      // Looks in the same place as the parameterless constructor. Path.Combine throws
      // ArgumentNullException when the ClientSettings app setting is missing, so this can throw
      // instead of returning false.
      string sClientSettings = ConfigurationManager.AppSettings["ClientSettings"];

      // Utility.FILE_LICENSE supplies the file name that is joined to the settings folder.
      string sLicenseFilePath = Path.Combine(sClientSettings, Utility.FILE_LICENSE);

      return File.Exists(sLicenseFilePath);
    }
    #endregion

    #region コンストラクタ
    /// <summary> コンストラクタで指定されたLicense.xmlのパス(null:ClientSettingsのLicense.xml) </summary>
    private string licenseFilePath;

    /// <summary>
    /// licenseFilePath is left null here, so a later ActivateLicense() falls back to this same
    /// ClientSettings path.
    /// </summary>
    public LicenseManager()
    {
      // 既定値
      this.Initialize();

      string sClientSettings = ConfigurationManager.AppSettings["ClientSettings"];

      string sLicenseFilePath = Path.Combine(sClientSettings, Utility.FILE_LICENSE);

      // XElement.Load throws if the file is missing. The license text must be in a child element
      // named license under the root.
      XElement xLicense = XElement.Load(sLicenseFilePath).Element("license");
      this.SetLicenseInfo(xLicense);
    }

    /// <summary>
    /// 指定パスのLicense.xmlからLicenseManagerを作成するコンストラクタ
    /// (アクティベートもこのファイルに対して行う)
    /// </summary>
    /// <param name="licenseFilePath">License.xmlのパス</param>
    public LicenseManager(string licenseFilePath)
    {
      // 既定値
      this.Initialize();

      // The path is stored before parsing, so a later ActivateLicense() writes back to this file
      // and not to the ClientSettings default.
      this.licenseFilePath = licenseFilePath;
      XElement xLicense = XElement.Load(licenseFilePath).Element("license");
      this.SetLicenseInfo(xLicense);
    }

    /// <summary>
    /// XLicenseからLicenseManagerを作成するコンストラクタ
    /// </summary>
    /// <param name="xLicense">XElement license</param>
    public LicenseManager(XElement xLicense)
    {
      // 既定値
      this.Initialize();

      // No path is recorded here; a later ActivateLicense() reads and writes the ClientSettings
      // License file.
      this.SetLicenseInfo(xLicense);
    }
    #endregion コンストラクタ

    #region API連携可否判定
    /// <summary>
    /// API連携が可能かを判定する。
    ///  usableIfOnlyMotionboardCloudAPIOption：
    ///    API連携オプションを持っていないが、Motionbaord課金管理機能に課金していたら連携可能とするかどうか。
    ///    既定値はtrue（連携可能とする）
    /// </summary>
    /// <returns>API連携可能と判定した場合はtrue</returns>
    public bool CanUseConMasApi(bool usableIfOnlyMotionboardCloudAPIOption = true)
    {
      // result is true when ApiOption is off and none of the seven options below is both enabled
      // and unexpired. Each comparison is lifted to nullable, so an enabled option with a null
      // expiry compares false and counts as unexpired. For example, WorkFlow true with
      // WorkFlowExpireDate null makes result false; an expiry of today also counts as unexpired,
      // because Today < Today is false.
      bool result; // API連携オプションが無く、apiOption指定に依存しないオプションで期限切れでないものも無いかどうか
      // Initialize makes ApiOption true, so only an explicit ApiOption=0 entry reaches the option
      // checks.
      if (!this.ApiOption)
      {
        result = !(
                this.ConMasIoTGateway && !(this.ConMasIoTGatewayExpire < DateTime.Today) ||
                this.MappingTool && !(this.MappingToolExpire < DateTime.Today) ||
                this.WorkFlow && !(this.WorkFlowExpireDate < DateTime.Today) ||
                this.NXprojectHub && !(this.NXprojectHubExpire < DateTime.Today) ||
                this.IRepoWeb && !(this.IRepoWebExpireDate < DateTime.Today) ||
                this.IRepoChat && !(this.IRepoChatExpireDate < DateTime.Today) ||
                this.IRepoLink && !(this.IRepoLinkExpireDate < DateTime.Today)
          );
      }
      else
        result = false;

      // With no API option and no live option, the answer depends on the caller's flag and the
      // Motionboard entry. Passing false forces false here, even when MotionboardCloudAPIOption is
      // set.
      if (result)
      {
        // API連携オプションも期限切れでないオプションも無い場合は、
        // Motionboard課金管理機能に課金しているかどうかを返す
        return usableIfOnlyMotionboardCloudAPIOption && this.MotionboardCloudAPIOption;
      }
      else
        return true;
    }
    #endregion API連携可否判定

    #region ライセンス情報セット
    /// <summary>
    /// Excel and ApiOption default to true because the parser can only switch them off on a value
    /// of "0". Strage starts at 0, so ValidLicenseManager's Strage &gt; 0 check passes only when a
    /// positive Strage entry was parsed.
    /// </summary>
    private void Initialize()
    {
      this.TabOption = new TabOptionManager(string.Empty);
      this.Excel = true;
      this.ApiOption = true;
      this.Strage = 0;
    }

    /// <summary>
    /// ライセンス情報セット
    /// </summary>
    /// <param name="xLicense">暗号化されたライセンス情報本文</param>
    private void SetLicenseInfo(XElement xLicense)
    {
      // Stored before decryption, so XLicense is set even if decryption or parsing later throws.
      this.XLicense = xLicense;

      string sLicense = Utility.DecryptString(xLicense.Value, Utility.encryptKey);
      // iValue is shared by every integer case and is overwritten by each TryParse; a failed parse
      // sets it to 0, but no property is assigned from it in that case.
      int iValue = -1;

      // ライセンス情報 paramName1=data1;paramName2=data2;paramName3...
      //  例）User=1;Designer=1;Type=2950;Expiration=20180430;Tab=1;Report=5;...
      string[] sLicenseParams = sLicense.Split(new char[] { ';' });
      foreach (string sLicenseParam in sLicenseParams)
      {
        // Every '=' splits, and only the first two pieces are used. A value that itself contains
        // '=' is cut at that character: "EdgeOCRTokenID=ab=cd" stores "ab".
        string[] sValues = sLicenseParam.Split(new char[] { '=' });
        // A segment without '=' is skipped. "Name=" still gives two pieces and is processed with
        // an empty value.
        if (sValues.Length < 2) continue;

        // Names are matched exactly and case-sensitively, and unknown names are ignored. For
        // repeated names, direct assignments let the later entry win, while the "set true only"
        // cases cannot be undone by a later entry.
        switch (sValues[0])
        {
          case "User":
            if (int.TryParse(sValues[1], out iValue)) this.User = iValue;
            break;

          case "Designer":
            if (int.TryParse(sValues[1], out iValue)) this.Designer = iValue;
            break;
          case "iPad":
            if(int.TryParse(sValues[1], out iValue)) this.iPad = iValue;
            break;
          case "Type":
            this.Type = sValues[1];
            break;

          // ConvertDateExpiration sets ExpirationDate only when the text parses. An unparsable
          // value replaces Expiration but leaves any earlier ExpirationDate in place.
          case "Expiration":
            this.Expiration = sValues[1];
            this.ConvertDateExpiration();
            break;

          case "Tab":
            if (sValues[1] == "1") this.Tab = true;
            break;

          // Replaces the default empty TabOptionManager; the value is a comma list handled by that
          // class's constructor.
          case "TabOption":
            this.TabOption = new TabOptionManager(sValues[1]);
            break;

          case "Report":
            if (int.TryParse(sValues[1], out iValue)) this.Report = iValue;
            break;

          case "Definition":
            if (int.TryParse(sValues[1], out iValue)) this.Definition = iValue;
            break;

          case "Document":
            if (int.TryParse(sValues[1], out iValue)) this.Document = iValue;
            break;

          // Any value other than "0", including an empty one, keeps the default true set by
          // Initialize.
          case "Excel":
            if (sValues[1] == "0") this.Excel = false;
            break;

          case "ApiOption":
            if (sValues[1] == "0") this.ApiOption = false;
            break;

          case "Strage":
            decimal dValue = 0;
            
            // decimal.TryParse without a format provider uses the current culture, so the decimal
            // separator the value may use depends on the machine.
            if (decimal.TryParse(sValues[1], out dValue)) this.Strage = dValue;
            break;

          case "MobileIron":
            if (sValues[1] == "1")
              this.MobileIron = true;
            break;

          case "IrPlus":
            if (sValues[1] == "1") this.IrPlus = true;
            break;

          case "BizMobile":
            if (sValues[1] == "1") this.BizMobile = true;
            break;

          // A positive count sets both the flag and AmiVoiceUser; 0, a negative number or
          // non-numeric text leaves both untouched.
          case "AmiVoice":
            // AmiVoice
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.AmiVoice = true;
              this.AmiVoiceUser = iValue;
            }
            break;
          case "AmiVoiceExpire":
            this.AmiVoiceExpire = sValues[1];
            // The conversion's useful effect is that it assigns AmiVoiceExpireDate; the returned
            // value is not needed for that.
            DateTime? dateAV = this.ConvertDateAmiVoiceTrial();

            break;

          case "AirWatch":
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
              this.AirWatch = true;
            break;

          // Matched on the exact name AirWarchExpire. The date goes through the
          // AirWatchExpirationDate setter, which can clear AirWatch only if the AirWatch entry
          // came earlier in the text.
          case "AirWarchExpire":
            this.AirWatchExpiration = sValues[1];
            this.ConvertDateAirWatchExpiration();
            break;

          case "ConMasIoTGateway":
            // Assigned directly, so any value other than 1 sets the flag to false, and the last
            // ConMasIoTGateway entry decides.
            this.ConMasIoTGateway = int.TryParse(sValues[1], out iValue) && iValue == 1 ? true : false;
            break;

          case "ConMasIoTGatewayExpire":
            DateTime iotGatewayDateValue;
            // An exact yyyyMMdd parse with the invariant culture. A malformed or impossible date
            // leaves the previous expiry unchanged, which is null when none was set before.
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out iotGatewayDateValue))
              this.ConMasIoTGatewayExpire = iotGatewayDateValue;
            break;

          case "MappingTool":
            this.MappingTool = int.TryParse(sValues[1], out iValue) && iValue == 1 ? true : false;
            break;

          case "MappingToolExpire":
            DateTime mappingDateValue;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out mappingDateValue))
              this.MappingToolExpire = mappingDateValue;
            break;

          // 作業指示書登録数
          case "WorkFlow":
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.WorkFlow = true;
              this.WorkFlowUser = iValue;
            }
            break;

          // 作業指示書登録数 作業指示書（外部連携）有効期限(yyyyMMdd)
          case "WorkFlowExpire":
            // The raw text is stored first because ConvertDateWorkFlowTrial reads the property,
            // not the local value.
            this.WorkFlowExpire = sValues[1];
            this.ConvertDateWorkFlowTrial();
            break;

          case "nXProjectHub":
            this.NXprojectHub = int.TryParse(sValues[1], out iValue) && iValue == 1 ? true : false;
            break;

          case "nXProjectHubExpire":
            DateTime nXpHub;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out nXpHub))
              this.NXprojectHubExpire = nXpHub;
            break;

          #region FreeDraw
          case "FreeDraw":
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.FreeDraw = true;
              this.FreeDrawUser = iValue;
            }
            break;

          // Matched on the exact name FreeDrawExprie; ConvertDateFreeDrawExpiration then fills
          // FreeDrawExpireDate.
          case "FreeDrawExprie":
            this.FreeDrawExpire = sValues[1];
            this.ConvertDateFreeDrawExpiration();
            break;
          #endregion

          #region Scandit
          case "Scandit":
            // Scandit and i-RepoScanLimited both write ScanditTerminal, so whichever of them comes
            // later in the text sets the count.
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.Scandit = true;
              this.ScanditTerminal = iValue;
            }
            break;

          case "ScanditExpire":
            DateTime sExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out sExp))
              this.ScanditExpire = sExp;
            break;
          #endregion

          #region i-RepoWeb
          case "i-RepoWeb":
            if (sValues[1] == "1")
            {
              this.IRepoWeb = true;
            }
            break;

          case "i-RepoWebExpire":
            DateTime iRepoWebExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out iRepoWebExp))
              this.IRepoWebExpireDate = iRepoWebExp;
            break;
          #endregion

          #region i-RepoChat
          // 作業指示書登録数ライセンス
          case "i-RepoChat":
            // A positive count sets IRepoChat and IRepoChatUser; i-RepoChatExpire is converted
            // separately into IRepoChatExpireDate.
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.IRepoChat = true;
              this.IRepoChatUser = iValue;
            }
            break;

          // 作業指示書登録数 有効期限(yyyyMMdd)
          case "i-RepoChatExpire":
            this.IRepoChatExpire = sValues[1];
            this.ConvertDateIRepoChatExpiration();
            break;
          #endregion

          #region i-RepoLink
          case "i-RepoLink":
            if (sValues[1] == "1")
            {
              this.IRepoLink = true;
            }
            break;

          case "i-RepoLinkExpire":
            DateTime iRepoLinkExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out iRepoLinkExp))
              this.IRepoLinkExpireDate = iRepoLinkExp;
            break;
          #endregion
          #region FreeDrawOnly
          case "FreeDrawOnly":
            if (sValues[1] == "1")
            {
              this.FreeDrawOnly = true;
            }
            break;

          case "FreeDrawOnlyExpire":
            DateTime freeDrawOnlyExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out freeDrawOnlyExp))
              this.FreeDrawOnlyExpire = freeDrawOnlyExp;
            break;
          #endregion
          #region FreeDrawOnlyApiOption
          case "FreeDrawOnlyApiOption":
            if (sValues[1] == "1")
            {
              this.FreeDrawOnlyApiOption = true;
            }
            break;

          case "FreeDrawOnlyApiOptionExpire":
            DateTime freeDrawOnlyApiOptionExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out freeDrawOnlyApiOptionExp))
              this.FreeDrawOnlyApiOptionExpire = freeDrawOnlyApiOptionExp;
            break;
          #endregion

          #region nXProject限定ライセンス
          // i-RepoScan限定ライセンス
          case "i-RepoScanLimited":
            // Besides marking the limited licence, this turns on Scandit and overwrites its
            // terminal count, so both share the same fields from here on.
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.IRepoScanLimited = true;
              this.Scandit = true;
              this.ScanditTerminal = iValue;
            }
            break;

          // i-RepoScanLimited ライセンス有効期限
          case "i-RepoScanLimitedExpire":
            DateTime iRepoLimExp;
            // Writes the same ScanditExpire field as the ScanditExpire entry; the later entry in
            // the text wins.
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out iRepoLimExp))
              this.ScanditExpire = iRepoLimExp;
            break;
          #endregion

          #region アクティベート
          case "Activate":
            // Stored raw; IsMachineGUID compares this text exactly with the registry MachineGuid.
            this.Activate = sValues[1];
            break;

          case "ActivateAllowDate":
            DateTime allowDate;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out allowDate))
            {
              this.ActivateAllowDate = allowDate;
            }
            break;
          #endregion

          case "MotionboardCloudAPIOption":
            if (sValues[1] == "1")
            {
              this.MotionboardCloudAPIOption = true;
            }
            break;
          // The entry name ends in uppercase ID, unlike the property, and the value is cut at any
          // '=' it contains.
          case "EdgeOCRTokenID":
            this.EdgeOCRTokenId = sValues[1];
            break;
          case "EdgeOCRExpire":
            DateTime edgeOCRExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out edgeOCRExp))
            {
              this.EdgeOCRExpire = edgeOCRExp;
            }
            break;
          case "EdgeOCRLimited":
            // EdgeOCRLimited is written by both this entry and i-RepoEdgeOCRLimited, so the later
            // positive value wins; zero or a negative value never clears a value already set.
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.EdgeOCRLimited = iValue;
            }
            break;
          case "i-RepoEdgeOCRLimited":
            if (int.TryParse(sValues[1], out iValue) && iValue > 0)
            {
              this.IRepoEdgeOCRLimited = true;
              this.EdgeOCRLimited = iValue;
            }
            break;
          case "i-RepoEdgeOCRLimitedExpire":
            DateTime iRepoLimEdgeOCRExp;
            if (DateTime.TryParseExact(sValues[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out iRepoLimEdgeOCRExp))
            {
              // Shares EdgeOCRExpire with the EdgeOCRExpire entry, so the last parsable date of
              // the two names is kept.
              this.EdgeOCRExpire = iRepoLimEdgeOCRExp;
            }
            break;
        }
      }
    }

    /// <summary>
    /// ライセンスの有効期限をDateTimeに変換します
    /// </summary>
    /// <returns></returns>
    private DateTime? ConvertDateExpiration()
    {
      // Each Convert method follows the same steps. The text goes through int.TryParse, then the
      // custom numeric format "0000/00/00" inserts slashes from the right and pads with zeros, and
      // then a culture-dependent DateTime.TryParse runs. For example, 12345678 becomes
      // "1234/56/78", which fails on month 56; 1234567 becomes "0123/45/67".
      DateTime? result = null;

      if (!string.IsNullOrEmpty(this.Expiration))
      {
        int work;
        if (int.TryParse(this.Expiration, out work))
        {
          string s = work.ToString("0000/00/00");
          DateTime expDate;
          if (DateTime.TryParse(s, out expDate))
          {
            result = expDate;
            // The property is assigned only on success, so a failed conversion keeps whatever date
            // an earlier entry set.
            this.ExpirationDate = result;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// AmiVoiceトライアルの有効期限をDateTimeに変換します
    /// </summary>
    /// <returns></returns>
    private DateTime? ConvertDateAmiVoiceTrial()
    {
      DateTime? result = null;

      if (!string.IsNullOrEmpty(this.AmiVoiceExpire))
      {
        int work;
        // Same conversion as ConvertDateExpiration, here applied to AmiVoiceExpire and
        // AmiVoiceExpireDate.
        if (int.TryParse(this.AmiVoiceExpire, out work))
        {
          string s = work.ToString("0000/00/00");
          DateTime expDate;
          if (DateTime.TryParse(s, out expDate))
          {
            result = expDate;
            this.AmiVoiceExpireDate = result;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// 作業指示書トライアルの有効期限をDateTimeに変換します
    /// </summary>
    /// <returns></returns>
    private DateTime? ConvertDateWorkFlowTrial()
    {
      DateTime? result = null;

      if (!string.IsNullOrEmpty(this.WorkFlowExpire))
      {
        int work;
        // Same conversion, for WorkFlowExpire and WorkFlowExpireDate.
        if (int.TryParse(this.WorkFlowExpire, out work))
        {
          string s = work.ToString("0000/00/00");
          DateTime expDate;
          if (DateTime.TryParse(s, out expDate))
          {
            result = expDate;
            this.WorkFlowExpireDate = result;
          }
        }

      }

      return result;
    }

    /// <summary>
    /// Air Watchの有効期限をDateTimeに変換します
    /// </summary>
    /// <returns></returns>
    private DateTime? ConvertDateAirWatchExpiration()
    {
      DateTime? result = null;

      if (!string.IsNullOrEmpty(this.AirWatchExpiration))
      {
        int work;
        if (int.TryParse(this.AirWatchExpiration, out work))
        {
          string s = work.ToString("0000/00/00");
          DateTime expDate;
          if (DateTime.TryParse(s, out expDate))
          {
            result = expDate;
            // Assigning through the property setter also applies the AirWatch expiry check.
            this.AirWatchExpirationDate = result;
          }
        }

      }

      return result;
    }

    /// <summary>
    /// 作業指示書トライアルの有効期限をDateTimeに変換します
    /// </summary>
    /// <returns></returns>
    private DateTime? ConvertDateFreeDrawExpiration()
    {
      DateTime? result = null;

      if (!string.IsNullOrEmpty(this.FreeDrawExpire))
      {
        int work;
        // Same conversion, for FreeDrawExpire and FreeDrawExpireDate.
        if (int.TryParse(this.FreeDrawExpire, out work))
        {
          string s = work.ToString("0000/00/00");
          DateTime expDate;
          if (DateTime.TryParse(s, out expDate))
          {
            result = expDate;
            this.FreeDrawExpireDate = result;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// i-REPO作業記録外部連携有効期限(yyyyMMdd)をDateTimeに変換します
    /// </summary>
    /// <returns></returns>
    private DateTime? ConvertDateIRepoChatExpiration()
    {
      DateTime? result = null;

      if (!string.IsNullOrEmpty(this.IRepoChatExpire))
      {
        int work;
        // Same conversion, for IRepoChatExpire and IRepoChatExpireDate.
        if (int.TryParse(this.IRepoChatExpire, out work))
        {
          string s = work.ToString("0000/00/00");
          DateTime expDate;
          if (DateTime.TryParse(s, out expDate))
          {
            result = expDate;
            this.IRepoChatExpireDate = result;
          }
        }

      }

      return result;
    }
    #endregion

    #region License手動登録画面 - 登録・確認メソッド
    /// <summary>
    /// CD(画面上のメッセージCD)文字列を格納します
    /// </summary>
    public string ErrorCDValidLicense { get; set; }

    /// <summary>
    /// ライセンス情報インスタンスの正当性チェック
    /// True: 正当なライセンス情報が設定されている
    /// False: リセットされたライセンス情報になっている
    /// </summary>
    /// <returns></returns>
    public bool ValidLicenseManager(bool isActivate = true)
    {
      // デフォルト値以外がセットされているなら、正当なライセンス情報とみなす
      if (this.Expiration != null ||
          (this.Strage != null && this.Strage > 0))
      {
        // Any Expiration entry at all, or a positive Strage, accepts the license without any
        // activation check, and ErrorCDValidLicense is left untouched.
        return true;
      }

      // アクティベートされている

      #region アクティベートチェック
      if (
        !string.IsNullOrWhiteSpace(this.Activate))
      {
        // Keyが正しいか
        if (!this.IsMachineGUID())
        {
          // There is an Activate value, but it differs from this machine's MachineGuid.
          // IsMachineGUID throws if the registry key or value is missing, so that case raises an
          // exception rather than reaching this line.
          this.ErrorCDValidLicense = "LicenseUnauthorized2";
          Global.logger.Error("License error 不正コピー②");
          return false;
        }
      }
      #endregion アクティベートチェック
      else
      {
        #region アクティベート許可日時チェック
        // 許可日時が設定されているか
        if (this.ActivateAllowDate == null)
        {
          // With neither an Activate value nor a parsed ActivateAllowDate, the license is
          // rejected.
          this.ErrorCDValidLicense = "LicenseUnauthorized1";
          Global.logger.Error("License error 不正コピー①");
          return false;
        }

        // アクティベート許可日時が過ぎていないか
        if (this.ActivateAllowDate < DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd 00:00:00")))
        {
          // The allow date is compared with today's midnight, built by formatting and reparsing
          // the current time. An allow date of today therefore passes, and one of yesterday fails.
          this.ErrorCDValidLicense = "LicenseActivateExpireError";
          Global.logger.Error("License error アクティベーション期限切れ");
          return false;
        }
        #endregion アクティベート許可日時チェック

        // Activation rewrites the file through ActivateLicense(). This instance's Activate and
        // ActivateAllowDate properties keep their parsed values.
        if (isActivate)
        {
          this.ActivateLicense();
        }
      }

      return true;
    }

    /// <summary>
    /// 指定パスのLicense.xmlの正当性チェックとアクティベートを行います(8.1.24070への更新時)。
    /// </summary>
    /// <param name="licenseFilePath">License.xmlのパス</param>
    /// <returns>True: 正当なライセンス情報</returns>
    public bool ActivateLicenseFor8_1_24070(string licenseFilePath)
    {
      // The instance's parsed values still come from its constructor; only the target file for
      // ActivateLicense() changes.
      this.licenseFilePath = licenseFilePath;
      return this.ValidLicenseManager(true);
    }

    /// <summary>
    /// Activateの値とKeyが一致しているかをチェックします
    /// </summary>
    /// <returns></returns>
    private bool IsMachineGUID()
    {
      bool result = false;

      string value = this.Activate;
      // Opening the 64-bit view reads the same MachineGuid whether the process itself runs as
      // 32-bit or 64-bit.
      using (RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
      {
        using (RegistryKey key = HKLM.OpenSubKey(LOCATION))
        {
          if (key == null)
          {
            throw new Exception("RegistryKey Nothing Error.");
          }

          object retvalue = key.GetValue(NAME);
          if (retvalue == null)
          {
            throw new Exception("RegistryKey Name Nothing Error.");
          }

          // An ordinal, case-sensitive comparison; a null Activate never matches, because the
          // registry value has already been checked to be non-null.
          if (value == retvalue.ToString())
          {
            result = true;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// レジストリよりMachineGuidを取得する。
    /// </summary>
    /// <returns></returns>
    private string GetMachineGuid()
    {
      object value = null;

      // Same registry lookup as IsMachineGUID, but it returns the value instead of comparing it;
      // it throws when the key or the value is missing.
      using (RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
      {
        using (RegistryKey key = HKLM.OpenSubKey(LOCATION))
        {
          if (key == null)
          {
            throw new Exception("RegistryKey Nothing Error.");
          }

          value = key.GetValue(NAME);
          if (value == null)
          {
            throw new Exception("RegistryKey Name Nothing Error.");
          }
        }
      }

      return value.ToString();
    }

    /// <summary>
    /// License.xmlのActivateキー設定を行います。
    /// </summary>
    public void ActivateLicense()
    {
      string sClientSettings = ConfigurationManager.AppSettings["ClientSettings"];

      // Uses the path given to the path constructor or to ActivateLicenseFor8_1_24070, and
      // otherwise the ClientSettings License file.
      string sLicenseFilePath = this.licenseFilePath ?? Path.Combine(sClientSettings, Utility.FILE_LICENSE);

      // The file is read and decrypted again instead of using XLicense, so the entries kept are
      // those on disk at the time of the call.
      XElement license = XElement.Load(sLicenseFilePath).Element("license");

      string decodeMsg = Utility.DecryptString(license.Value, Utility.encryptKey);

      // ライセンス情報 paramName1=data1;paramName2=data2;paramName3...
      // ActivateActivateAllowDateパラメータ以外は残す。
      List<string> licenseKeyValues = new List<string>();
      string[] sLicenseParams = decodeMsg.Split(new char[] { ';' });
      foreach (string sLicenseParam in sLicenseParams)
      {
        // Keeps segments that contain '=' and whose name is neither Activate nor
        // ActivateAllowDate. Empty segments are dropped, so "User=1;ActivateAllowDate=x;" becomes
        // "User=1" before Activate is appended.
        if (sLicenseParam.Split(new char[] { '=' }).Length > 1
            && sLicenseParam.Split(new char[] { '=' })[0] != "Activate"
            && sLicenseParam.Split(new char[] { '=' })[0] != "ActivateAllowDate")
        {
          licenseKeyValues.Add(sLicenseParam);
        }
      }

      // Activate値を追加する。
      licenseKeyValues.Add($"Activate={GetMachineGuid()}");

      // ファイルへ保存する。
      XElement newLicenseIno = new XElement("ConMas", new XElement("license"));
      // Values are re-joined with ';' and encrypted with the same key used for decryption, so
      // SetLicenseInfo can read the result.
      newLicenseIno.Element("license").Value = Utility.EncryptString(string.Join(";", licenseKeyValues), Utility.encryptKey);
      // Overwrites the file with a new ConMas root holding only the license child; any other
      // content of the original file is not carried over.
      newLicenseIno.Save(sLicenseFilePath);
    }

    /// <summary>
    /// License.xmlのActivateキー設定を行います。
    /// </summary>
    public void ActivateLicense(XElement xLicense)
    {
      string sClientSettings = ConfigurationManager.AppSettings["ClientSettings"];

      // This overload always writes to the ClientSettings License file and ignores any stored
      // licenseFilePath.
      string sLicenseFilePath = Path.Combine(sClientSettings, Utility.FILE_LICENSE);

      // Works from the element that was passed in rather than from the file on disk, then filters
      // and re-encrypts it in the same way as the parameterless overload.
      string decodeMsg = Utility.DecryptString(xLicense.Value, Utility.encryptKey);

      // ライセンス情報 paramName1=data1;paramName2=data2;paramName3...
      // ActivateActivateAllowDateパラメータ以外は残す。
      List<string> licenseKeyValues = new List<string>();
      string[] sLicenseParams = decodeMsg.Split(new char[] { ';' });
      foreach (string sLicenseParam in sLicenseParams)
      {
        if (sLicenseParam.Split(new char[] { '=' }).Length > 1
            && sLicenseParam.Split(new char[] { '=' })[0] != "Activate"
            && sLicenseParam.Split(new char[] { '=' })[0] != "ActivateAllowDate")
        {
          licenseKeyValues.Add(sLicenseParam);
        }
      }

      // Activate値を追加する。
      licenseKeyValues.Add($"Activate={GetMachineGuid()}");

      // ファイルへ保存する。
      XElement newLicenseIno = new XElement("ConMas", new XElement("license"));
      newLicenseIno.Element("license").Value = Utility.EncryptString(string.Join(";", licenseKeyValues), Utility.encryptKey);
      // Replaces the ClientSettings License file with a ConMas root whose license child holds the
      // re-encrypted entries.
      newLicenseIno.Save(sLicenseFilePath);
    }

    /// <summary>
    /// ライセンスの有効期限を表すディクショナリに、有効の記載がある有効期限を追加して
    /// 作って返します。
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> GetDisplayExpirations()
    {
      // The keys are distinct constants: an empty key for the main license, "i-Repo Scan " and
      // "EdgeOCR ", each with a trailing space. Each Add runs at most once per call, so no
      // duplicate-key exception can occur.
      string expirationFormat = "yyyy/MM/dd";
      Dictionary<string, string> expirationDictionary = new Dictionary<string, string>();

      if (this.ExpirationDate.HasValue)
      {
        // ライセンス情報画面の処理で、value側"有効"を表示する仕様となっている。
        // 既存設定データとの整合を維持しvvalueは現行のまま変更しない。
        expirationDictionary.Add("", this.ExpirationDate.Value.ToString(expirationFormat));
      }
      // ScanditExpire may come from either a ScanditExpire entry or an i-RepoScanLimitedExpire
      // entry.
      if (this.ScanditExpire.HasValue)
      {
        expirationDictionary.Add("i-Repo Scan ", this.ScanditExpire.Value.ToString(expirationFormat));
      }

      if (this.EdgeOCR)
      {
        // .Value cannot throw here, because EdgeOCR is true only when EdgeOCRExpire is non-null.
        expirationDictionary.Add("EdgeOCR ", this.EdgeOCRExpire.Value.ToString(expirationFormat));
      }

      return expirationDictionary;
    }
    #endregion

    #region ライセンス情報表示用
    public class TabOptionManager
    {
      #region プロパティー
      /// <summary>自動生成</summary>
      public bool AutoGenerate { get; set; }

      /// <summary>データ出力</summary>
      public bool DataOutput { get; set; }

      /// <summary>ライブラリ</summary>
      public bool Library { get; set; }

      /// <summary>スケジュール管理</summary>
      public bool Schdule { get; set; }

      /// <summary>カスタムマスタ</summary>
      public bool CustomMaster { get; set; }
      #endregion

      /// <summary>
      /// Null or empty input leaves all five flags false, which is the state Initialize uses. Names
      /// are matched exactly, with no trimming and case-sensitively, so "AutoGenerate, Library"
      /// sets only AutoGenerate; unknown names are ignored, and Schdule must be spelled as written.
      /// </summary>
      public TabOptionManager(string tabObtion)
      {
        if (string.IsNullOrEmpty(tabObtion)) return;
        foreach (string option in tabObtion.Split(new char[] { ',' }))
        {
          switch (option)
          {
            case "AutoGenerate":
              this.AutoGenerate = true;
              break;
            case "DataOutput":
              this.DataOutput = true;
              break;
            case "Library":
              this.Library = true;
              break;
            case "Schdule":
              this.Schdule = true;
              break;
            case "CustomMaster":
              this.CustomMaster = true;
              break;
          }
        }
      }
    }
    #endregion
  }
}
