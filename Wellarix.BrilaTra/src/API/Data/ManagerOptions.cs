using System;
using System.Runtime.Serialization;
using Wellarix.BrilaTra.Properties.IRResources;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票の公開区分(rep_top.public_status)です。
    /// </summary>
    public enum PublicStatusReportOptions
    {
        Private = 0,
        Public = 1,
    }

    /// <summary>
    /// 端末タイプ(mst_terminal.term_type)です。
    /// </summary>
    public enum TermTypeOptions
    {
        [EnumMember(Value = "iPad")] iPad,
        [EnumMember(Value = "Designer")] Designer,
        [EnumMember(Value = "Manager")] Manager,
        [EnumMember(Value = "i-Repo FreeDraw")] FreeDraw,
    }

    /// <summary>
    /// 端末の承認状態(mst_terminal.approver が空なら承認待ち)です。
    /// </summary>
    public enum ApproverOptions
    {
        Unapproved = 0,
        Approved = 1,
    }

    public static partial class OptionExtensions
    {
        /// <summary>
        /// 列挙値の表示名(リソース「列挙型名_値名」、無ければ値名)を返します。
        /// </summary>
        public static string Text(this Enum option)
        {
            string text = IRResource.ResourceManager.GetString(option.GetType().Name + "_" + option.ToString());
            return string.IsNullOrEmpty(text) ? option.ToString() : text;
        }
    }
}
