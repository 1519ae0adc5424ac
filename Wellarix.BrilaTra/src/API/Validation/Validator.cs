using System.Collections.Generic;

namespace Wellarix.BrilaTra.API.Validation
{
    /// <summary>
    /// 検証クラスの基底です。検証に失敗した内容を errorRemarks に溜め、Result() で結果を返します。
    /// </summary>
    public class Validator
    {
        /// <summary>エラー名(ログ出力用)</summary>
        protected string errorName = string.Empty;
        /// <summary>エラーコード(0:エラーなし)</summary>
        protected int errorCode = 0;
        /// <summary>エラー内容</summary>
        protected readonly List<string> errorRemarks = new List<string>();

        /// <summary>
        /// 検証結果を返します。
        /// </summary>
        public virtual ValidationResult Result()
        {
            return new ValidationResult(errorCode, errorName, errorRemarks);
        }
    }
}
