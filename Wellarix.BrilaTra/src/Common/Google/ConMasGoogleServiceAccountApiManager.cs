/*
 * Lists Google Drive folders and resolves folder paths using a service-account credential supplied
 * as JSON text. Authorize parses that text into a Drive-scoped credential. GetDriveAndFolderIdPath
 * and GetFolderNamePath call Authorize on every use, build a Drive service from its result and
 * dispose the service when done. GetGoogleDriveFolders adds one page of folder entries per call
 * and returns the token for the next call. GetLocalDriveFolders groups the root folders it gets by
 * owner, under one "My Drive" node per owner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Properties.IRResources;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3;
using Google.Apis.Http;
using File = Google.Apis.Drive.v3.Data.File;

namespace Wellarix.BrilaTra.Common.Google
{
  /// <summary>
  /// Google API種別マネージャクラス
  /// </summary>
  public class ConMasGoogleServiceAccountApiManager : ConMasGoogleApiManager
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="credential">credential</param>
    /// <param name="userId">ユーザID</param>
    /// <param name="termId">端末ID</param>
    public ConMasGoogleServiceAccountApiManager(string credential, string userId, string termId) : base(credential, userId, termId)
    {
    }

    /// <summary>
    /// Google API認証処理
    /// </summary>
    /// <returns>認証結果 成功時：Dictionary[CREDENTIAL]=ICredential、Dictionary[EMAIL]=サービスアカウントID、Dictionary[KEY_ID]=キーID 失敗時：空</returns>
    public override Dictionary<string, object> Authorize()
    {
      // Stays empty unless the credential parses as a service account, so callers detect failure
      // by the absence of the AUTH_RESULT_CREDENTIAL key rather than by an exception.
      var result = new Dictionary<string, object>();
      try
      {
        // Parse errors land in the catch below; a credential that parses but is of another kind
        // fails the type check and also leaves the result empty.
        var credential = GoogleCredential.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(this.credential))).CreateScoped(DriveService.Scope.Drive).UnderlyingCredential;

        if(credential != null && credential is ServiceAccountCredential)
        {
          result.Add(ConMasGoogleApiManager.AUTH_RESULT_CREDENTIAL, credential);
          result.Add(ConMasGoogleApiManager.AUTH_RESULT_EMAIL, ((ServiceAccountCredential)credential).Id);
          result.Add(ConMasGoogleApiManager.AUTH_RESULT_KEY_ID, ((ServiceAccountCredential)credential).KeyId);
        }
      }
      catch (Exception ex)
      {
        // The failure is logged and swallowed, and the empty dictionary is returned.
        Global.logger.Error("Google API serviceAccount authorize failed.", ex);
      }
      return result;
    }

    /// <summary>
    /// Adds one page of folders to list, sorted by name and capped at LIST_FILE_LIMIT, and returns
    /// the token for the next page; the caller repeats with that token until it comes back null or
    /// empty.
    /// </summary>
    protected override string GetGoogleDriveFolders(FilesResource.ListRequest request, string driveId, string parentId, string pageToken, List<ExternalOutputFileData> list)
    {
      request.Fields = "nextPageToken, files(id, name, parents, owners)";

      // With a drive ID the search is limited to that shared drive; without one, the account's
      // default corpus applies.
      if (!string.IsNullOrEmpty(driveId)) {
        request.Corpora = "drive";
        request.DriveId = driveId;
        request.IncludeItemsFromAllDrives = true;
        request.SupportsAllDrives = true;
      }

      // Only folders that are not in the trash match, and when a parent ID is given, only its
      // direct children.
      if (string.IsNullOrEmpty(parentId))
      {
        request.Q = "trashed = false and mimeType = 'application/vnd.google-apps.folder'";
      }
      else
      {
        request.Q = string.Format("'{0}' in parents and trashed = false and mimeType = 'application/vnd.google-apps.folder'", parentId);
      }

      if (!string.IsNullOrEmpty(pageToken))
        request.PageToken = pageToken;

      request.PageSize = ConMasGoogleApiManager.LIST_FILE_LIMIT;
      request.OrderBy = "name";

      var response = request.Execute();

      var ret = response.Files;
      // Without a parent filter the query matches folders at every depth, so only those with no
      // Parents are kept as roots.
      if (string.IsNullOrEmpty(parentId)) ret = ret.Where(f => f.Parents == null).ToList();

      if ( ret != null && ret.Count > 0 )
      {
        foreach ( var f in ret )
        {
          list.Add( new ExternalOutputFileData() {
            Name = f.Name,
            Id = f.Id,
            Type = Linkage.ItemType.Folder,
            DriveId = driveId,
            Closed = true,
            Owner = f.Owners?[0].EmailAddress,
            Children = new List<ExternalOutputFileData>() } );
        }
      }

      return response.NextPageToken;
    }

    protected override IEnumerable<ExternalOutputFileData> GetLocalDriveFolders(FilesResource.ListRequest request)
    {
      foreach( var group in GetGoogleDriveFolders(request, null, null).GroupBy( f => f.Owner ) )
      {
        // Each owner's node is open, has an empty DriveId, and takes its name from the MyDrive
        // resource text followed by the owner in parentheses.
        var localRoot = new ExternalOutputFileData()
        { Name = string.Format("{0}({1})", Wellarix.BrilaTra.Biz.API.APIResources.BrilaTraResouces.MyDrive, group.Key), Type = Linkage.ItemType.Drive, DriveId = string.Empty, Closed = false, Owner = group.Key, Children = new List<ExternalOutputFileData>() };
        foreach (var item in group)
        {
          localRoot.Children.Add(item);
        }
        yield return localRoot;
      }
    }

      /// <summary>
      /// ID linkage path
      /// </summary>
      public override string GetDriveAndFolderIdPath(string folderId)
      {
          // Walks from folderId up through the first parent of each level, then reverses, so the
          // path runs root first: for C inside B inside root A it returns "A/B/C", where each
          // segment is the item's DriveId and Id joined by a colon.
          var ret = new List<string>();

          var auth = Authorize();
          // Without a service-account credential the method returns an empty string.
          if (!auth.ContainsKey(AUTH_RESULT_CREDENTIAL)) return string.Empty;
          var credential = (ICredential)auth[AUTH_RESULT_CREDENTIAL];

          var service = CreateDriveService(credential);

          var loop_folder_id = folderId;
          while (!string.IsNullOrEmpty(loop_folder_id))
          {
              try
              {
                  var fileRequest = service.Files.Get(loop_folder_id);
                  fileRequest.Fields = "*";
                  fileRequest.SupportsAllDrives = true;

                  var folder = fileRequest.Execute();

                  // Only the first parent is followed; a missing or empty Parents ends the walk at
                  // the top.
                  loop_folder_id = folder.Parents == null || folder.Parents.Count == 0 ? null : folder.Parents[0];
                  ret.Add(string.Format("{0}:{1}", folder.DriveId, folder.Id));
              }
              catch (Exception e)
              {
                  Global.logger.Error("Google API get file failed.", e);
                  // A failed lookup ends the walk, so the returned path holds only the levels read
                  // before the failure.
                  loop_folder_id = null;
              }
          }

          service.Dispose();

          ret.Reverse();

          return string.Join("/", ret);
      }

      /// <summary>
      /// Performs the same upward walk as GetDriveAndFolderIdPath but collects names, returning an
      /// empty string when authorization fails.
      /// </summary>
      public override string GetFolderNamePath(string folderId)
      {
          var ret = new List<string>();

          var auth = Authorize();
          if (!auth.ContainsKey(AUTH_RESULT_CREDENTIAL)) return string.Empty;
          var credential = (ICredential)auth[AUTH_RESULT_CREDENTIAL];

          var service = CreateDriveService(credential);

          var loop_folder_id = folderId;
          while (!string.IsNullOrEmpty(loop_folder_id))
          {
              try
              {
                  var fileRequest = service.Files.Get(loop_folder_id);
                  fileRequest.Fields = "*";
                  fileRequest.SupportsAllDrives = true;

                  var folder = fileRequest.Execute();

                  loop_folder_id = folder.Parents == null || folder.Parents.Count == 0 ? null : folder.Parents[0];
                  // For a shared drive root, where DriveId equals the item's own Id, GetDriveName
                  // supplies the drive's name instead of the folder name.
                  ret.Add(string.IsNullOrEmpty(folder.DriveId) || folder.DriveId != folder.Id ? folder.Name : this.GetDriveName(folder.DriveId));
              }
              catch (Exception e)
              {
                  Global.logger.Error("Google API get file failed.", e);
                  loop_folder_id = null;
              }
          }

          service.Dispose();

          ret.Reverse();

          return string.Join("/", ret);
      }
  }
}
