/*
 * Provides a static GetDataSet that runs a select command through the provider data adapter from
 * DbFactory. It also offers instance properties describing an XML command: the XSLT source and how
 * it is given, root and row tag names, target table, and key and update column lists. Nested enums
 * name the XSLT source kinds and the XML command kinds. Provider errors come out as this
 * namespace's DbException with the original message.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace Wellarix.Standard.Db
{
    /// <summary>自動経由処理に関するデータベース共通処理</summary>
    public class CommandUtility
    {
		/// <summary>
		/// Defaults are empty strings for XSLT, tags and table, XsltType.FileName, and null column
		/// lists rather than empty arrays.
		/// </summary>
		public CommandUtility()
		{
			this._xslt = string.Empty;
			this._cmdXsltType = CommandUtility.XsltType.FileName;
			this._rootTag = string.Empty;
			this._rowTag = string.Empty;
			this._table = string.Empty;
			this._updateColumnsList = null;
			this._keyColumnsList = null;
		}

		public string Xslt
		{
			get
			{
				return this._xslt;
			}
			set
			{
				this._xslt = value;
			}
		}

		public CommandUtility.XsltType CmdXsltType
		{
			get
			{
				return this._cmdXsltType;
			}
			set
			{
				this._cmdXsltType = value;
			}
		}

		public string RootTag
		{
			get
			{
				return this._rootTag;
			}
			set
			{
				this._rootTag = value;
			}
		}

		public string RowTag
		{
			get
			{
				return this._rowTag;
			}
			set
			{
				this._rowTag = value;
			}
		}

		public string[] KeyColumnsList
		{
			get
			{
				return this._keyColumnsList;
			}
			set
			{
				this._keyColumnsList = value;
			}
		}

		public string[] UpdateColumnsList
		{
			get
			{
				return this._updateColumnsList;
			}
			set
			{
				this._updateColumnsList = value;
			}
		}

		public string Table
		{
			get
			{
				return this._table;
			}
			set
			{
				this._table = value;
			}
		}

        /// <summary>DataSet取得メソッド。</summary>
        /// <remarks>
        /// DataSetの取得を行なう。
        /// </remarks>
        /// <param name="command">DBコマンド;</param>
        /// <returns>DataSet</returns>
        public static DataSet GetDataSet(DbCommand command)
        {
            try
            {
                // The adapter comes from the current default provider in DbFactory; if the
                // command's connection is closed, Fill opens it and closes it again afterwards.
                DbDataAdapter adapter = DbFactory.CreateDataAdapter();
                adapter.SelectCommand = command;
                DataSet ds = new DataSet(); 
                // Results go into a table named by STRING_TABLE_DEFAULT_NAME, so callers read
                // Tables["Table"].
                adapter.Fill(ds, STRING_TABLE_DEFAULT_NAME);
                // Copy returns a new DataSet with the same schema and rows.
                return ds.Copy();
            }
            catch (Exception ex)
            {
                // Wraps any failure, keeping only its message.
                throw new DbException(ex.Message);
            }
        }

        /// <summary>XElement取得メソッド。</summary>
        /// <remarks>
        /// XElementの取得を行なう。
        /// </remarks>
        /// <param name="command">DBコマンド;</param>
        /// <returns>XElement</returns>
        public static XElement GetXmlData(DbCommand command)
        {
            try
            {
                string ss = string.Empty;
                try
                {
                    return null;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }

        /// <summary>Xml更新メソッド。</summary>
        /// <remarks>
        /// XMLよりデータ更新を行なう。
        /// </remarks>
        /// <param name="xmlCommandType">XmlCommandType</param>
        /// <returns>
        /// 0:成功,-1:失敗
        /// </returns>
        public int SaveXmlData(XmlCommandType xmlCommandType)
        {
            try
            {
                return 0;
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }

        #region DB制御共通メソッド

        /// <summary>コマンド実行タイプ列挙体
        ///     <para>NonQuery　　　　　:int(0)</para>
        ///     <para>Scalar　　　　  　:int(1)</para>
        /// </summary>
        private enum ExecuteType
        {
            NonQuery = 0,
            Scalar = 1
        }

        #endregion

        #region Xsltタイプ列挙型

        /// <summary>Xsltタイプ列挙体
        /// <para>FileName　　:int(0)</para>
        /// <para>Text　　　　:int(1)</para>
        /// <para>FilePath　　:int(2)</para>
        /// </summary>
        public enum XsltType
        {
            FileName,
            Text,
            FilePath
        }

        #endregion

        #region Xmlコマンドタイプ列挙体

        /// <summary>Xmlコマンドタイプ列挙体
        /// <para>None　　:int(0)</para>
        /// <para>Query　　:int(1)</para>
        /// <para>Insert　　:int(2)</para>
        /// <para>Update　:int(3)</para>
        /// <para>Delete　:int(4)</para>
        /// </summary>
		public enum XmlCommandType
		{
			None,
			Query,
			Insert,
			Update,
			Delete
		}

        #endregion

        #region メンバー変数

        private string _xslt;
        private CommandUtility.XsltType _cmdXsltType;
        private string _rootTag;
        private string _rowTag;
        private string[] _keyColumnsList;
        private string[] _updateColumnsList;
        private string _table;
        /// <summary>
        /// Also relied on by callers that look the filled table up by this name.
        /// </summary>
        private const string STRING_TABLE_DEFAULT_NAME = "Table";

        #endregion
    }
}
