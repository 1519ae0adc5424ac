using System.Data.Common;
using Wellarix.Standard.Util;

namespace Wellarix.Standard.Db
{
	/// <summary>DBプロバイダアンマネージド汎用コマンド用データベースインターフェイス。</summary>
	public interface IDbUtility
	{
		/// <summary>DBコマンドオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBコマンドオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbCommandオブジェクト</returns>
		DbCommand CreateCommand();
		/// <summary>DBコマンドビルダオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBコマンドビルダオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbCommandBuilderオブジェクト</returns>
		DbCommandBuilder CreateCommandBuilder();
		/// <summary>DBコネクションオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBコネクションオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbConnectionオブジェクト</returns>
		DbConnection CreateConnection();
		/// <summary>DBコネクション文字列ビルダオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBコネクション文字列ビルダオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbConnectionStringBuilderオブジェクト</returns>
		DbConnectionStringBuilder CreateConnectionStringBuilder();
		/// <summary>DBデータアダプタオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBデータアダプタオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbDataAdapterオブジェクト</returns>
		DbDataAdapter CreateDataAdapter();
		/// <summary>DBデータソース列挙オブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBデータソース列挙オブジェクトを取得する。
		/// </remarks>
		/// <returns>DbDataSourceEnumeratorオブジェクト</returns>
		DbDataSourceEnumerator CreateDataSourceEnumerator();
		/// <summary>DBパラメータオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBパラメータオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbParameterオブジェクト</returns>
		DbParameter CreateParameter();
		/// <summary>DBパラメータオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// DBパラメータオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbParameterオブジェクト</returns>
		DbParameter CreateParameter(string paramName, object value);
	}
}
