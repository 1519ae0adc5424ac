using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage
{
  /// <summary>
  /// 外部連携出力ファイル情報モデル
  /// </summary>
  [Serializable]
  public class ExternalOutputFileData
  {
    /// <summary>
    /// ID
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// フォルダ名
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 種別
    /// </summary>
    public ItemType Type { get; set; }

    /// <summary>
    /// ドライブID
    /// </summary>
    public string DriveId { get; set; }

    /// <summary>
    /// 閉じたフォルダ
    /// </summary>
    public bool Closed { get; set; }

    /// <summary>
    /// マイドライブオーナー
    /// </summary>
    public string Owner { get; set; }

    /// <summary>
    /// 子
    /// </summary>
    public List<ExternalOutputFileData> Children { get; set; }
  }
}
