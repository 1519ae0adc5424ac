using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage
{
  /// <summary>
  /// IWpro出力ファイル情報モデル
  /// </summary>
  /// <seealso cref="ExternalOutputFileData" />
  [Serializable]
  public class IWproOutputFileData : ExternalOutputFileData
  {
    /// <summary>
    /// 種別
    /// </summary>
    public new IWproItemType Type { get; set; }

    /// <summary>
    /// 倉庫ID
    /// </summary>
    public int OfficeId { get; set; }

    /// <summary>
    /// 文書棚ID
    /// </summary>
    public int CabinetId { get; set; }

    /// <summary>
    /// 子
    /// </summary>
    public new List<IWproOutputFileData> Children { get; set; }
  }
}
