using System;
using System.Runtime.Serialization;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 文書の区分(ライブラリ)です。AUTO は区分を問わず文書IDで探します。
    /// </summary>
    public enum DocumentCategory
    {
        AUTO,
        Common,
        Report,
        Image,
    }

    /// <summary>
    /// ライブラリ文書ファイルの保存先(mst_common LIBRARY/FILE_LOCATION)です。
    /// </summary>
    public enum LibraryFileLocation
    {
        /// <summary>ライブラリフォルダ(LibraryDocumentFileManager)</summary>
        FileStorage = 0,
        /// <summary>データベースサーバー(document_file 列)</summary>
        Server = 1,
    }

    /// <summary>
    /// 閲覧参照種別です。値(EnumMember)がDBの reference_type に入ります。
    /// </summary>
    public enum ReferenceTypeOptions
    {
        [EnumMember(Value = "URL")] URL,
        [EnumMember(Value = "PDF")] PDF,
        [EnumMember(Value = "EXCEL")] EXCEL,
        [EnumMember(Value = "PowerPoint")] PowerPoint,
        [EnumMember(Value = "Word")] Word,
        [EnumMember(Value = "PHOTO")] PHOTO,
        [EnumMember(Value = "MOVIE")] MOVIE,
        [EnumMember(Value = "SOUND")] SOUND,
        [EnumMember(Value = "XVL")] XVL,
        [EnumMember(Value = "AIModel")] AIModel,
        [EnumMember(Value = "OTHERS")] OTHERS,
        [EnumMember(Value = "PATH")] PATH,
    }

    /// <summary>
    /// 選択肢の列挙値の拡張です。
    /// </summary>
    public static partial class OptionExtensions
    {
        /// <summary>
        /// 列挙値の値(EnumMember の Value、無ければ数値の文字列)を返します。
        /// </summary>
        public static string Value(this Enum option)
        {
            var member = option.GetType().GetField(option.ToString());
            var attribute = member == null ? null : (EnumMemberAttribute)Attribute.GetCustomAttribute(member, typeof(EnumMemberAttribute));
            return attribute != null && attribute.Value != null ? attribute.Value : Convert.ToInt64(option).ToString();
        }
    }
}
