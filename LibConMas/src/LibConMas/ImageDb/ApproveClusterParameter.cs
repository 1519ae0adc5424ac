/*
 * Holds the settings of an approval field as three integer properties plus Required, and turns
 * them into parameter text with MakeParameterText and back with ParseParameterText.
 * ApproveSignType chooses the approval method, and IsApproveStamp and IsApproveSign are boolean
 * views of its values 0 and 1. The constructor and the ParameterText setter parse with the same
 * key mapping, so a key added to the getter has to be added to both parsers.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// クラスタパラメータ(承認)
    /// </summary>
    public class ApproveClusterParameter : ClusterParameter
    {
        /// <summary>
        /// 必須ユーザー
        /// </summary>
        public static readonly string ItemRequired = "Required";

        /// <summary>
        /// 承認方法
        /// </summary>
        public static readonly string ItemSignType = "SignType";

        /// <summary>
        /// クイック保存
        /// </summary>
        public static readonly string ItemQuickSave = "QuickSave";

        /// <summary>
        /// 必須チェック
        /// </summary>
        public static readonly string ItemRequiredCheck = "RequiredCheck";

        /// <summary>
        /// クラスタ種別
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.Approve; }
        }

        /// <summary>
        /// 承認方法
        /// </summary>
        public int ApproveSignType { get; set; }

        /// <summary>
        /// クイック保存
        /// </summary>
        public int QuickSave { get; set; }

        /// <summary>
        /// 必須チェック
        /// </summary>
        public int RequiredCheck { get; set; }

        /// <summary>
        /// 承認スタンプ
        /// </summary>
        public bool IsApproveStamp
        {
            // True only for 0; any other number, including values above 1 read from text, makes
            // both this and IsApproveSign false.
            get { return ApproveSignType == 0; }
            set
            {
                // Assigning false leaves ApproveSignType unchanged, so the method is switched by
                // setting the other property to true.
                if (value == true)
                {
                    ApproveSignType = 0;
                }
            }
        }

        /// <summary>
        /// 承認(署名)
        /// </summary>
        public bool IsApproveSign
        {
            get { return ApproveSignType == 1; }
            set
            {
                if (value == true)
                {
                    ApproveSignType = 1;
                }
            }
        }

        /// <summary>
        /// パラメータテキスト
        /// </summary>
        public override string ParameterText
        {
            get
            {
                // Keys alternate with their values in the array, and all four pairs are written
                // even when a value is 0.
                return MakeParameterText(new object[]
                {
                    ItemRequired, Required,         //必須ユーザー
                    ItemSignType, ApproveSignType,
                    ItemQuickSave, QuickSave,
                    ItemRequiredCheck, RequiredCheck
                });
            }
            set
            {
                // Only properties whose keys appear in the text are overwritten; unknown keys are
                // skipped and missing keys leave current values in place.
                var pList = ParseParameterText(value);
                foreach (var item in pList)
                {
                    // A value that int.Parse rejects, such as "x" or a number beyond the int
                    // range, is caught here, so only that property keeps its old value and the
                    // remaining pairs are still read.
                    try
                    {
                        if (item.Key == ItemRequired) Required = int.Parse(item.Value);              //必須ユーザー
                        else if (item.Key == ItemSignType) ApproveSignType = int.Parse(item.Value);
                        else if (item.Key == ItemQuickSave) QuickSave = int.Parse(item.Value);
                        else if (item.Key == ItemRequiredCheck) RequiredCheck = int.Parse(item.Value);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// パラメータ生成
        /// </summary>
        /// <param name="inputParameter">パラメータ文字列</param>
        public ApproveClusterParameter(string inputParameter)
        {
            // Only the exact empty string takes the default path; any other text, even one with no
            // known keys, is parsed and leaves unmatched properties of this class at 0.
            if (inputParameter == "")
            {
                //既定値
                Required = 0;
                ApproveSignType = 0;
                QuickSave = 0;
                RequiredCheck = 0;
            }
            else
            {
                //前回パラメータ
                var pList = ParseParameterText(inputParameter);
                // Same mapping as the ParameterText setter; if a key occurs twice in the parsed
                // sequence, the later value overwrites the earlier one.
                foreach (var item in pList)
                {
                    try
                    {
                        if (item.Key == ItemRequired) Required = int.Parse(item.Value);              //必須ユーザー
                        else if (item.Key == ItemSignType) ApproveSignType = int.Parse(item.Value);
                        else if (item.Key == ItemQuickSave) QuickSave = int.Parse(item.Value);
                        else if (item.Key == ItemRequiredCheck) RequiredCheck = int.Parse(item.Value);
                    }
                    catch { }
                }
            }
        }
    }
}
