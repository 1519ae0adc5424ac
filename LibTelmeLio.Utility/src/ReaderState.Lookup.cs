// 難読化ツールが残した文字列表の読み出し口（ReaderState の欠けた半分）。
// 表そのもの（埋め込みリソース）は出荷されないため、復号は行わず、表にない番号には null を返す。
internal static partial class ReaderState
{
	internal static string l(int id)
	{
		string value;
		lock (_dictTempString)
		{
			_dictTempString.TryGetValue(id, out value);
		}
		return value;
	}
}
