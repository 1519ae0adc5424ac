/*
 * Parses a semicolon-separated list of key=value pairs into a string dictionary and answers absent
 * keys with empty strings.
 */
using System.Collections.Generic;

namespace Wellarix.ConMasCooperationTable
{
    public class InputParametersDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// リクエストされてきた入力パラメータ '[key1]=[value1];[key2]=[value2];' をdictionaryに登録します
        /// </summary>
        /// <param name="inputParameters">入力パラメータが格納された文字列</param>
        public InputParametersDictionary( string inputParameters )
        {
            var parameters = inputParameters.Split( ';' );
            foreach ( var p in parameters ) {
                var pair = p.Split( '=' );
                // Entries without '=' are skipped, including the empty one after a trailing ';'.
                // For "k=v=w" only "v" is kept as the value.
                if ( pair.Length > 1 && pair[0] != null && pair[1] != null ) {
                    // try～catchしなくても重複した場合はここでチェックできる。
                    if ( !this.ContainsKey( pair[0] ) ) {
                        this.Add( pair[0], pair[1] );
                    }
                }
            }
        }

        /// <summary>
        /// 指定したkeyの値を取得する。keyが存在しない場合はstring.Emptyを返却します。
        /// </summary>
        /// <param name="key">対象のKey文字列</param>
        /// <returns>keyに対応する値</returns>
        public string ValueOf( string key )
        {
            return this.ContainsKey( key ) ? this[key] : string.Empty;
        }
    }
}
