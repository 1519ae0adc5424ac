using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage.Bim360
{
  /// <summary>
  /// Uploads files for one report to the BIM 360 folder (project|folder) set up for its definition and logs one row per
  /// file (log_bim360_upload), in the same way as GoogleDriveOutputOperator.
  /// </summary>
  public class Bim360OutputOperator : IOutputOperator
  {
    /// <summary>フォルダ名に使えない文字(出力設定画面で出力フォルダパスを確かめます)</summary>
    public static readonly char[] INVALID_CHARS = { '\\', ':', '*', '?', '"', '<', '>', '|' };

    private ConnectionManager cm;

    private int repTopId;
    private string userId;
    private string termId;
    private DateTime now;
    private DefExternalOutputFolder defExternalOutputFolder;

    public Bim360OutputOperator(ConnectionManager cm, int repTopId, int defTopId, string userId, string termId, DateTime now)
    {
      this.cm = cm;
      this.repTopId = repTopId;
      this.userId = userId;
      this.termId = termId;
      this.now = now;
      this.defExternalOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(this.cm, defTopId, (int)ExternalOutputConstants.ExternalSystemType.Bim360);
    }

    public bool IsOutputEnabled()
    {
      if (this.defExternalOutputFolder == null || string.IsNullOrEmpty(this.defExternalOutputFolder.BaseFolderId))
      {
        Global.logger.Info("BIM360 output folder setting not exists.");
        return false;
      }
      return true;
    }

    public bool UploadFiles(List<string> filePathList, Func<string, string> replaceFolderNameFunc)
    {
      bool ret = true;
      var bim360ApiManager = new ConMasBim360ApiManager(this.cm, this.userId, this.termId);
      // 基点フォルダは "プロジェクトID|フォルダID"
      var ids = (this.defExternalOutputFolder.BaseFolderId ?? string.Empty).Split('|');
      string projectId = ids.Length == 2 ? ids[0] : null;
      string parentId = null;
      string folderNamePath = null;
      if (!bim360ApiManager.IsEnabled)
      {
        Global.logger.Error("BIM360 API credential not exists.");
        ret = false;
      }
      else if (projectId != null)
      {
        try
        {
          var baseFolder = bim360ApiManager.GetFolder(projectId, ids[1]);
          if (baseFolder == null)
          {
            Global.logger.Error(string.Format("base folder is not exist. (Id:{0})", this.defExternalOutputFolder.BaseFolderId));
          }
          else
          {
            parentId = (string)baseFolder["id"];
            folderNamePath = (string)baseFolder.SelectToken("attributes.displayName") ?? (string)baseFolder.SelectToken("attributes.name");
            // 出力フォルダパスの各階層を、無ければ作成します
            foreach (var folderPath in Regex.Split(this.defExternalOutputFolder.OutputFolderPath ?? string.Empty, @"\\|/").Where(p => !string.IsNullOrEmpty(p)))
            {
              var folderName = replaceFolderNameFunc.Invoke(folderPath);
              if (string.IsNullOrEmpty(folderName)) continue;
              var outputFolder = bim360ApiManager.GetFolderByName(projectId, parentId, folderName) ?? bim360ApiManager.CreateFolder(projectId, parentId, folderName);
              parentId = (string)outputFolder["id"];
              folderNamePath += string.Format("/{0}", folderName);
            }
          }
        }
        catch (Exception e)
        {
          Global.logger.Error("BIM360 output folder get or create failed.", e);
          parentId = null;
          folderNamePath = null;
        }
      }

      // アップロード
      foreach (var path in filePathList.Where(p => !string.IsNullOrEmpty(p)))
      {
        string errorCode = null;
        JObject up = null;
        if (string.IsNullOrEmpty(parentId))
        {
          errorCode = ExternalOutputOperator.ERROR_CODE_FOLDER_NOT_FOUND;
          ret = false;
        }
        else
        {
          try
          {
            up = bim360ApiManager.UploadFile(projectId, parentId, path);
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

        LogBim360UploadManager.Insert(this.cm, new LogBim360Upload()
        {
          RepTopId = repTopId,
          FolderId = parentId,
          FolderPath = folderNamePath,
          FileId = (string)up?["id"],
          FileName = up != null ? (string)up.SelectToken("attributes.displayName") : Path.GetFileName(path),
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
      throw new NotSupportedException();
    }
  }
}
