/*
 * 二つの値の組（ImageDb と設定ファイルのレコード一覧が使う）。
 */
namespace LibConMas.Utility
{
    /// <summary>
    /// 値の組
    /// </summary>
    public class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; set; }

        public TSecond Second { get; set; }
    }
}
