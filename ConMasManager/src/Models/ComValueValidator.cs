using System.Linq;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 共通設定(mst_common)の値の入力チェック。
    /// いま数値が入っている設定(表示件数など、プログラムが数値として読む設定)には数値しか入れられない
    /// </summary>
    public class ComValueValidator
    {
        /// <summary>チェック結果</summary>
        public class Result
        {
            public bool IsFailed { get; set; }
            public string Message { get; set; }
        }

        public Result Validate(string comKey, string comName, string comValue)
        {
            string current = Common.GetMstCommon(comKey, "", comName).Select(c => c.com_value).FirstOrDefault();
            long number;
            if (current != null && long.TryParse(current, out number) && !long.TryParse(comValue, out number))
            {
                return new Result { IsFailed = true, Message = string.Format(IRResource.MSG_INVALID, comName, comValue) };
            }
            return new Result();
        }
    }
}
