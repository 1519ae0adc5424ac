using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage.Box
{
  /// <summary>
  /// Uploads files for one report to the Box folder set up for its definition and logs one row per
  /// file (log_box_upload), in the same way as GoogleDriveOutputOperator.
  /// </summary>
  public class BoxOutputOperator : IOutputOperator
  {
    private ConnectionManager cm;

    private int repTopId;
    private string userId;
    private string termId;
    private DateTime now;
    private DefExternalOutputFolder defExternalOutputFolder;

    public BoxOutputOperator(ConnectionManager cm, int repTopId, int defTopId, string userId, string termId, DateTime now)
    {
      this.cm = cm;
      this.repTopId = repTopId;
      this.userId = userId;
      this.termId = termId;
      this.now = now;
      this.defExternalOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(this.cm, defTopId, (int)ExternalOutputConstants.ExternalSystemType.Box);
    }

    public bool IsOutputEnabled()
    {
      if (this.defExternalOutputFolder == null || string.IsNullOrEmpty(this.defExternalOutputFolder.BaseFolderId))
      {
        Global.logger.Info("Box output folder setting not exists.");
        return false;
      }
      return true;
    }

    public bool UploadFiles(List<string> filePathList, Func<string, string> replaceFolderNameFunc)
    {
      bool ret = true;
      var boxApiManager = new ConMasBoxApiManager(this.cm, this.userId, this.termId);
      string parentId = null;
      string folderNamePath = null;
      if (!boxApiManager.IsEnabled)
      {
        Global.logger.Error("Box API credential not exists.");
        ret = false;
      }
      else
      {
        try
        {
          parentId = this.defExternalOutputFolder.BaseFolderId;
          if (!boxApiManager.IsEditableFolder(parentId))
          {
            Global.logger.Error(string.Format("base folder is not exist or not editable. (Id:{0})", parentId));
            parentId = null;
          }
          else
          {
            folderNamePath = boxApiManager.GetFolderNamePath(parentId);
            // 出力フォルダパスの各階層を、無ければ作成します
            foreach (var folderPath in Regex.Split(this.defExternalOutputFolder.OutputFolderPath ?? string.Empty, @"\\|/").Where(p => !string.IsNullOrEmpty(p)))
            {
              var folderName = replaceFolderNameFunc.Invoke(folderPath);
              if (string.IsNullOrEmpty(folderName)) continue;
              var outputFolder = boxApiManager.GetItemByName(parentId, folderName, "folder") ?? boxApiManager.CreateFolder(folderName, parentId);
              parentId = (string)outputFolder["id"];
              folderNamePath += string.Format("/{0}", outputFolder["name"]);
            }
          }
        }
        catch (Exception e)
        {
          Global.logger.Error("Box output folder get or create failed.", e);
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
            up = boxApiManager.UploadFile(parentId, path);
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

        LogBoxUploadManager.Insert(this.cm, new LogBoxUpload()
        {
          RepTopId = repTopId,
          FolderId = parentId,
          FolderPath = folderNamePath,
          FileId = (string)up?["id"],
          FileName = up != null ? (string)up["name"] : Path.GetFileName(path),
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
