/*
 * Builds the path of a per-session working folder under the shared temporary directory, naming it
 * from the session ID via Common.GetSessionDirectory. The path is fixed in the constructor and
 * kept in readonly fields. Exists asks the file system again on each read, and Create makes the
 * folder on disk.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.IO;

namespace ConMasManager.Models
{
    /// <summary>
    /// セッションディレクトリ
    /// </summary>
    [Serializable]
    public class SessionDirectory
    {
        /// <summary>
        /// ディレクトリ名
        /// </summary>
        public readonly string DirectoryName;

        /// <summary>
        /// ディレクトリパス
        /// </summary>
        public readonly string DirectoryPath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sessionId">セッションID</param>
        public SessionDirectory(string sessionId)
        {
            // テンポラリディレクトリ
            var sessionRootPath = TemporaryDirectory.DirectoryPath;

            // セッション用ディレクトリ名
            this.DirectoryName = Common.GetSessionDirectory(sessionId);

            // セッション用ディレクトリまでのフルパス
            this.DirectoryPath = Path.Combine(sessionRootPath, DirectoryName);
        }

        /// <summary>
        /// セッション用ディレクトリの存在判定
        /// </summary>
        public bool Exists
        {
            get
            {
                return Directory.Exists(this.DirectoryPath);
            }
        }

        /// <summary>
        /// テンポラリディレクトリの作成
        /// </summary>
        public void Create()
        {
            // Directory.CreateDirectory also creates any missing parent folders and does nothing
            // if the folder already exists, so Create needs no prior Exists check.
            Directory.CreateDirectory(this.DirectoryPath);
        }
    }
}
