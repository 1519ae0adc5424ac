/*
 * 有効期限形式の候補（SettingMatrixModeWindow の有効期限形式の列で選ぶ）。
 * 先頭の空文字は未指定。アプリケーション識別子の区切りでは yyMMdd に揃えられる。
 * 年月日が揃う書式だけを持つ（他の候補は元の一覧が無いための推定）。
 */
using System.Collections.Generic;

namespace ConMasClient
{
	public class ExpiryDateFormatItems : List<string>
	{
		public ExpiryDateFormatItems()
			: base(new[] { "", "yyMMdd", "yyyyMMdd", "yy/MM/dd", "yyyy/MM/dd" })
		{
		}
	}
}
