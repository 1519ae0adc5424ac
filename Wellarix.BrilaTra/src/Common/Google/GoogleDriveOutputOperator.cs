/*
 * Uploads files into the Google Drive folder configured for a definition and records one upload
 * log row per file. The constructor loads that folder setting once. IsOutputEnabled reports
 * whether the setting has a base folder ID, and UploadFiles relies on the setting being present.
 * UploadFiles first resolves the target folder by checking the base folder and finding or creating
 * each configured subfolder. It then uploads every file into that folder.
 */
using Wellarix.BrilaTra.API.Data;
using Google.Apis.Drive.v3;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using File = Google.Apis.Drive.v3.Data.File;
using Path = System.IO.Path;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Google
{
  public class GoogleDriveOutputOperator : IOutputOperator
  {
    private ConnectionManager cm;

    private int repTopId;
    private string userId;
    private string termId;
    private DateTime now;
    private DefExternalOutputFolder defExternalOutputFolder;

    public GoogleDriveOutputOperator( ConnectionManager cm, int repTopId, int defTopId, string userId, string termId, DateTime now )
    {
      this.cm = cm;
      this.repTopId = repTopId;
      this.userId = userId;
      this.termId = termId;
      this.now = now;
      // Null when no Google Drive folder is set for defTopId, which IsOutputEnabled tests for.
      this.defExternalOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(this.cm, defTopId, (int)ExternalOutputConstants.ExternalSystemType.GoogleDrive );
    }

    public bool IsOutputEnabled()
    {
      if (this.defExternalOutputFolder == null || string.IsNullOrEmpty(this.defExternalOutputFolder.BaseFolderId))
      {
        Global.logger.Info("Google Drive output folder setting not exists.");
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Returns false if any file fails, but keeps going so that every non-empty path still gets a
    /// log row.
    /// </summary>
    public bool UploadFiles(List<string> filePathList, Func<string, string> replaceFolderNameFunc)
    {
      bool ret = true;

      // A null manager means no credential is available; parentId then stays null, and every file
      // is logged with the folder-not-found code.
      ConMasGoogleApiManager googleApiManager = ConMasGoogleApiManagerFactory.CreateManager(this.cm, this.userId, this.termId);
      if (googleApiManager == null)
      {
        Global.logger.Error("Google Drive API credential not exists.");
        ret = false;
      }

      var folderNamePath = googleApiManager?.GetFolderNamePath( this.defExternalOutputFolder.BaseFolderId );
      var parentId = googleApiManager == null ? null : this.defExternalOutputFolder.BaseFolderId;
      if (googleApiManager != null)
      {
        // A missing or read-only base folder clears parentId and the name path, so the subfolder
        // steps below do nothing and no file is uploaded.
        if (!googleApiManager.IsExistFolder(parentId) || !googleApiManager.IsEditableFolder(parentId))
        {
          Global.logger.Error(string.Format("base folder is not exist or not editable. (Id:{0})", parentId));
          parentId = null;
          folderNamePath = null;

        }

        if (!string.IsNullOrEmpty(this.defExternalOutputFolder.OutputFolderPath))
        {
          // The path is split on both backslash and slash, with empty segments dropped, so
          // "Out\Daily/" gives "Out" and "Daily". Each segment goes through replaceFolderNameFunc,
          // and a blank result is skipped.
          foreach (var folderPath in Regex.Split(this.defExternalOutputFolder.OutputFolderPath, @"\\|/").Where(p => !string.IsNullOrEmpty(p)))
          {
            try
            {
              var folderName = replaceFolderNameFunc.Invoke(folderPath);
              if (string.IsNullOrEmpty(folderName)) continue;
              if (parentId != null)
              {
                // An existing child folder with the same name is reused; otherwise a new one is
                // created. Either way, its Id becomes the parent for the next segment.
                var outputFolder = googleApiManager.GetFileByName(parentId, folderName, true);
                if (outputFolder == null)
                {
                  outputFolder = googleApiManager.CreateFolder(folderName, parentId);
                }
                // A null folder here sets parentId to null. That stops further segments and makes
                // each upload fail with the folder-not-found code.
                parentId = outputFolder?.Id;
                folderNamePath += string.Format("/{0}", outputFolder?.Name);
              }
            }
            catch (Exception e)
            {
              Global.logger.Error(string.Format("output folder get or create failed. (folder:{0})", folderPath), e);
              parentId = null;
              // Clearing both values makes the remaining segments do nothing as well.
              folderNamePath = null;
            }
          }
        }
      }

      // アップロード
      foreach (var path in filePathList.Where(p => !string.IsNullOrEmpty(p)))
      {
        string errorCode = null;

        File up = null;
        if (string.IsNullOrEmpty(parentId))
        {
          errorCode = ExternalOutputOperator.ERROR_CODE_FOLDER_NOT_FOUND;
          ret = false;
        }
        else
        {
          try
          {
            up = googleApiManager.UploadFile(parentId, path);
            if (up == null)
            {
              errorCode = ExternalOutputOperator.ERROR_CODE_ANY;
              ret = false;
            }
          }
          catch (Exception e)
          {
            Global.logger.Error(string.Format("file upload failed. (filepath:{0})", path), e);
            errorCode = ExternalOutputOperator.ERROR_CODE_ANY;
            ret = false;
          }
        }

        // The row is written whether or not the upload succeeded; on failure FileId is null and
        // FileName falls back to the local file name.
        LogGoogleDriveUploadManager.Insert( this.cm, new LogGoogleDriveUpload()
        {
          RepTopId = repTopId,
          FolderId = parentId,
          FolderPath = folderNamePath,
          FileId = up?.Id,
          FileName = up != null ? up.Name : Path.GetFileName(path),
          ErrorCode = errorCode,
          SysRegistTerm = this.termId,
          SysRegistUser = this.userId,
          SysRegistTime = this.now,
          SysUpdateTerm = this.termId,
          SysUpdateUser = this.userId,
          SysUpdateTime = this.now
        });
      }

      return ret;
    }

    public void OutputIntfaceFile(List<string> filePathList, RepTop repTop, DefTop defTop)
    {
      // Interface-file output is not provided for Google Drive.
      throw new NotSupportedException();
    }
  }
}
