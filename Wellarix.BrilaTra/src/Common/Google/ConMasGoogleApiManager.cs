using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Http;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.Standard.Db;
using File = Google.Apis.Drive.v3.Data.File;

namespace Wellarix.BrilaTra.Common.Google
{
  /// <summary>
  /// Google Drive API マネージャ基底クラス(認証方式ごとの派生クラスが Authorize とフォルダ一覧を持ちます)
  /// 接続先は appSettings OutsideServicesBaseUri が設定されていればそちら(OutsideServicesUri)です。
  /// </summary>
  public abstract class ConMasGoogleApiManager
  {
    public const string AUTH_RESULT_CREDENTIAL = "CREDENTIAL";
    public const string AUTH_RESULT_EMAIL = "EMAIL";
    public const string AUTH_RESULT_KEY_ID = "KEY_ID";
    public const int LIST_FILE_LIMIT = 1000;
    private const string FOLDER_MIME_TYPE = "application/vnd.google-apps.folder";

    protected string credential;
    protected string userId;
    protected string termId;

    protected ConMasGoogleApiManager(string credential, string userId, string termId)
    {
      this.credential = ResolveTokenUri(credential);
      this.userId = userId;
      this.termId = termId;
    }

    /// <summary>
    /// 認証します。成功時は AUTH_RESULT_CREDENTIAL に ICredential、失敗時は空です。
    /// </summary>
    public abstract Dictionary<string, object> Authorize();

    protected abstract string GetGoogleDriveFolders(FilesResource.ListRequest request, string driveId, string parentId, string pageToken, List<ExternalOutputFileData> list);

    protected abstract IEnumerable<ExternalOutputFileData> GetLocalDriveFolders(FilesResource.ListRequest request);

    public abstract string GetDriveAndFolderIdPath(string folderId);

    public abstract string GetFolderNamePath(string folderId);

    /// <summary>
    /// 全ページのフォルダ一覧
    /// </summary>
    protected List<ExternalOutputFileData> GetGoogleDriveFolders(FilesResource.ListRequest request, string driveId, string parentId)
    {
      var list = new List<ExternalOutputFileData>();
      string pageToken = null;
      do
      {
        pageToken = GetGoogleDriveFolders(request, driveId, parentId, pageToken, list);
      } while (!string.IsNullOrEmpty(pageToken));
      return list;
    }

    /// <summary>
    /// ルート(マイドライブと共有ドライブ)の一覧
    /// </summary>
    public IEnumerable<ExternalOutputFileData> GetGoogleDriveFolders()
    {
      var service = CreateDriveService();
      if (service == null) return new List<ExternalOutputFileData>();
      var ret = GetLocalDriveFolders(service.Files.List()).ToList();
      var drives = service.Drives.List();
      drives.PageSize = 100;
      foreach (var drive in drives.Execute().Drives ?? new List<global::Google.Apis.Drive.v3.Data.Drive>())
      {
        ret.Add(new ExternalOutputFileData() { Name = drive.Name, Id = drive.Id, Type = Linkage.ItemType.Drive, DriveId = drive.Id, Closed = true, Children = new List<ExternalOutputFileData>() });
      }
      return ret;
    }

    /// <summary>
    /// フォルダ直下のフォルダ一覧
    /// </summary>
    public List<ExternalOutputFileData> GetGoogleDriveFolders(string driveId, string folderId)
    {
      var service = CreateDriveService();
      if (service == null) return new List<ExternalOutputFileData>();
      return GetGoogleDriveFolders(service.Files.List(), driveId, folderId);
    }

    public string GetDriveName(string driveId)
    {
      using (var service = CreateDriveService())
        return service?.Drives.Get(driveId).Execute().Name;
    }

    /// <summary>
    /// フォルダが存在する(ゴミ箱に無い)か
    /// </summary>
    public bool IsExistFolder(string folderId)
    {
      var folder = GetFile(folderId);
      return folder != null && folder.MimeType == FOLDER_MIME_TYPE && folder.Trashed != true;
    }

    /// <summary>
    /// フォルダにファイルを追加できるか
    /// </summary>
    public bool IsEditableFolder(string folderId)
    {
      var folder = GetFile(folderId);
      return folder != null && (folder.Capabilities?.CanAddChildren ?? folder.Capabilities?.CanEdit ?? true);
    }

    /// <summary>
    /// 親フォルダ直下の同名のファイル(フォルダ)。無ければ null。
    /// </summary>
    public File GetFileByName(string parentId, string name, bool isFolder)
    {
      var service = CreateDriveService();
      if (service == null) return null;
      var request = service.Files.List();
      request.Q = string.Format("'{0}' in parents and name = '{1}' and trashed = false and mimeType {2} '{3}'",
        parentId, name.Replace("\\", "\\\\").Replace("'", "\\'"), isFolder ? "=" : "!=", FOLDER_MIME_TYPE);
      request.Fields = "files(id, name, parents, mimeType)";
      request.SupportsAllDrives = true;
      request.IncludeItemsFromAllDrives = true;
      return request.Execute().Files?.FirstOrDefault();
    }

    public File CreateFolder(string name, string parentId)
    {
      var service = CreateDriveService();
      if (service == null) return null;
      var request = service.Files.Create(new File() { Name = name, MimeType = FOLDER_MIME_TYPE, Parents = new List<string>() { parentId } });
      request.Fields = "id, name, parents";
      request.SupportsAllDrives = true;
      return request.Execute();
    }

    /// <summary>
    /// ファイルをフォルダにアップロードします。失敗時は null。
    /// </summary>
    public File UploadFile(string parentId, string path)
    {
      var service = CreateDriveService();
      if (service == null) return null;
      using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
      {
        var request = service.Files.Create(new File() { Name = Path.GetFileName(path), Parents = new List<string>() { parentId } },
          stream, System.Web.MimeMapping.GetMimeMapping(path));
        request.Fields = "id, name, parents";
        request.SupportsAllDrives = true;
        var progress = request.Upload();
        if (progress.Exception != null) Global.logger.Error(string.Format("Google API upload failed. (filepath:{0})", path), progress.Exception);
        return progress.Status == global::Google.Apis.Upload.UploadStatus.Completed ? request.ResponseBody : null;
      }
    }

    private File GetFile(string fileId)
    {
      if (string.IsNullOrEmpty(fileId)) return null;
      var service = CreateDriveService();
      if (service == null) return null;
      try
      {
        var request = service.Files.Get(fileId);
        request.Fields = "id, name, mimeType, trashed, parents, driveId, capabilities";
        request.SupportsAllDrives = true;
        return request.Execute();
      }
      catch (Exception e)
      {
        Global.logger.Error(string.Format("Google API get file failed. (Id:{0})", fileId), e);
        return null;
      }
    }

    /// <summary>
    /// 認証済みの DriveService(認証できなければ null)
    /// </summary>
    protected DriveService CreateDriveService()
    {
      var auth = Authorize();
      if (!auth.ContainsKey(AUTH_RESULT_CREDENTIAL)) return null;
      return CreateDriveService((ICredential)auth[AUTH_RESULT_CREDENTIAL]);
    }

    protected DriveService CreateDriveService(ICredential credential)
    {
      var initializer = new global::Google.Apis.Services.BaseClientService.Initializer()
      {
        HttpClientInitializer = (IConfigurableHttpClientInitializer)credential
      };
      var baseUri = OutsideServicesUri.Resolve("https://www.googleapis.com/drive/v3/");
      if (baseUri != "https://www.googleapis.com/drive/v3/") initializer.BaseUri = baseUri;
      return new DriveService(initializer);
    }

    /// <summary>
    /// 認証情報(JSON)の token_uri を接続先の設定に合わせます。
    /// </summary>
    private static string ResolveTokenUri(string credential)
    {
      try
      {
        var json = JObject.Parse(credential);
        if (json["token_uri"] == null) json["token_uri"] = "https://oauth2.googleapis.com/token";
        json["token_uri"] = OutsideServicesUri.Resolve((string)json["token_uri"]);
        return json.ToString();
      }
      catch (Exception)
      {
        return credential;
      }
    }
  }

  /// <summary>
  /// 有効な Google 認証情報(mst_google_credential)から API マネージャを作ります。
  /// </summary>
  public static class ConMasGoogleApiManagerFactory
  {
    /// <summary>
    /// 有効な認証情報が無い、またはサービスアカウント以外の場合は null。
    /// </summary>
    public static ConMasGoogleApiManager CreateManager(ConnectionManager cm, string userId, string termId)
    {
      var credential = MstGoogleCredentialManager.SelectEnableCredential(cm);
      if (credential == null || string.IsNullOrEmpty(credential.Credential)) return null;
      switch (credential.CredentialType)
      {
        case GoogleCredentialType.ServiceAccount:
          return new ConMasGoogleServiceAccountApiManager(credential.Credential, userId, termId);
        default:
          Global.logger.Error("Google API credential type not supported. (" + credential.CredentialType + ")");
          return null;
      }
    }
  }
}
