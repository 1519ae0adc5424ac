using System.Runtime.Serialization;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 管理サイトのデータ入力の種別です(値は入力処理を選ぶ名前、SystemDataInputModel.DataInputCommandType と同じ)。
    /// </summary>
    public enum DataInputTypeOptions
    {
        [EnumMember(Value = "RegistGroup")] RegistGroup,
        [EnumMember(Value = "RegistUser")] RegistUser,
        [EnumMember(Value = "RegistGroupAffiliation")] RegistGroupAffiliation,
        [EnumMember(Value = "RegistDefenitionLabelMaster")] RegistDefenitionLabelMaster,
        [EnumMember(Value = "RegistReportLabelMaster")] RegistReportLabelMaster,
        [EnumMember(Value = "RegistTerminal")] RegistTerminal,
        [EnumMember(Value = "RegistCommon")] RegistCommon,
        [EnumMember(Value = "RegistDefenitionLabel")] RegistDefenitionLabel,
        [EnumMember(Value = "RegistReportLabelDefenition")] RegistReportLabelDefenition,
        [EnumMember(Value = "RegistReportLabel")] RegistReportLabel,
        [EnumMember(Value = "RegistDefenitionReference")] RegistDefenitionReference,
        [EnumMember(Value = "RegistReportReference")] RegistReportReference,
        [EnumMember(Value = "RegistReference")] RegistReference,
        [EnumMember(Value = "UpdateSelectItem")] UpdateSelectItem,
        [EnumMember(Value = "RegistDefinitionRole")] RegistDefinitionRole,
        [EnumMember(Value = "RegistReportRole")] RegistReportRole,
        [EnumMember(Value = "AutoGenerate")] AutoGenerate,
        [EnumMember(Value = "RegistUserMeId")] RegistUserMeId,
    }

    /// <summary>
    /// データ入力・出力のファイル形式です(APIBiz.FileType の名前)。
    /// </summary>
    public enum FileTypeOptions
    {
        [EnumMember(Value = "csv")] csv,
        [EnumMember(Value = "xml")] xml,
    }
}
