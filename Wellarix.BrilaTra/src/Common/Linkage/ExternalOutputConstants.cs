using System;

namespace Wellarix.BrilaTra.Common.Linkage
{
  public class ExternalOutputConstants
  {

    /// <summary>
    /// 外部連携出力フォルダ選択種別
    /// </summary>
    public enum OutputFolderSelectType
    {
      /// <summary>
      /// ツリー選択
      /// </summary>
      SelectTree = 0,

      /// <summary>
      /// ID入力
      /// </summary>
      InputId = 1,

      /// <summary>
      /// 新しいフォルダのパスを指定
      /// </summary>
      NewFolderPath = 2,

      // 画面ごとの別名
      Tree = SelectTree,
      TREE_SELECT = SelectTree,
      FolderSelect = SelectTree,
      /// <summary>未指定(既定のツリー選択)</summary>
      Unspecified = SelectTree,
      Input = InputId,
      INPUT_ID = InputId,
      FolderId = InputId,
    }

    /// <summary>
    /// 外部連携システム種別
    /// </summary>
    [Flags]
    public enum ExternalSystemType
    {
      /// <summary>
      /// GoogleDrive
      /// </summary>
      GoogleDrive = 1,

      /// <summary>
      /// Box
      /// </summary>
      Box = 2,

      /// <summary>
      /// Bim360
      /// </summary>
      Bim360 = 4,
      BIM360 = Bim360,

      /// <summary>
      /// IWpro
      /// </summary>
      IWpro = 8
    }
  }
}
