/*
 * Processes queued job XML files from the pool folder under the ClientSettings path, with only one
 * run allowed at a time. Each file whose root name attribute is "DW" has the PDF named in
 * variables/pdfpath converted to a DocuWorks .xdw beside it, and the code polls the creation
 * status until it ends or a configured timeout passes. On success the XML is saved to the report
 * folder, ConnectSharedFolder.interfaceAWFM copies the outputs out, and the job moves to success.
 * On failure a "failure" attribute kept in the job file is raised, so later runs retry it until
 * MaxFailures moves it to failure; files whose XML cannot be loaded or updated move to error.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml.Linq;
using FujiXerox.DocuWorks.Toolkit;
using System.Threading;
using System.Diagnostics;
using Wellarix.BrilaTra.Common;

namespace ConMasCreateDW
{
    class Program
    {
        static void Main(string[] args)
        {
            // ----------------------------------
            //ログ設定処理
            // ----------------------------------
            DefaultTraceListener loglistener = (DefaultTraceListener)Trace.Listeners["Default"];
            // The date in yyyyMMdd form names the file, so all runs on one day write to the same
            // log; ClientSettings is joined by plain concatenation and must end with a path
            // separator.
            loglistener.LogFileName = ConfigurationManager.AppSettings["ClientSettings"] + "log/" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            loglistener.WriteLine(DateTime.Now + " Application Start:>>>>>>>>");

            // Ends up true only when this process both created the mutex and locked the temp file.
            bool isCreated;
            // The named mutex keeps a second run from handling the same pool files; the one that
            // does not own it logs and exits. Under Mono a named mutex is seen by this process only,
            // so a lock on a file in the temp folder keeps a second process out as well.
            Mutex mut = new Mutex(true, "ConMasCreateDW", out isCreated);
            FileStream lockFile = new FileStream(Path.Combine(Path.GetTempPath(), "ConMasCreateDW.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            // Lock on byte 0 throws IOException while another process holds it; a mutex obtained
            // here is released first, so the exit path below leaves nothing held.
            try { lockFile.Lock(0, 1); } catch (IOException) { if (isCreated) mut.ReleaseMutex(); isCreated = false; }

            if (!isCreated)
            {
                loglistener.WriteLine(DateTime.Now + " Now Running:  <<<<<<<<");
                return;
            }

            try
            {
                // Every file in pool is taken, not only .xml; a file that is not XML throws at
                // XElement.Load and is moved to error by the loop's outer catch.
                string[] contents = Directory.GetFiles(ConfigurationManager.AppSettings["ClientSettings"] + @"pool/");

                //ファイル名称を日付順にソート
                Array.Sort(contents);

                //作成成功時
                string success = ConfigurationManager.AppSettings["ClientSettings"] + "success/";

                //作成失敗時
                string failed = ConfigurationManager.AppSettings["ClientSettings"] + "failure/";

                //エラー時
                string error = ConfigurationManager.AppSettings["ClientSettings"] + "error/";

                //報告データ
                string reply = ConfigurationManager.AppSettings["ClientSettings"] + @"report/";

                // Parsed once before the loop; a missing or non-numeric value throws here, so no
                // file is touched and the error is logged by the outermost catch.
                int maxFailures = int.Parse(ConfigurationManager.AppSettings["MaxFailures"]);


                foreach (string file in contents)
                {
                    string fileName = Path.GetFileName(file);

                    try
                    {
                        XElement xAwfm = XElement.Load(file);

                        //ファイル名称接続しない場合はSKIP
                        if (xAwfm.Attribute("name").Value != "DW")
                        {
                            // Jobs for other names are left in pool unchanged, so every run loads
                            // them again.
                            continue;
                        }

                        // A missing attribute means no earlier attempt failed; the count is
                        // carried between runs in the job file itself.
                        int failure = 0;
                        if (xAwfm.Attribute("failure") != null)
                        {
                            failure = int.Parse(xAwfm.Attribute("failure").Value);
                        }

                        //作成成功／エラーフラグ
                        bool isSuccess = false;

                        try
                        {
                            loglistener.WriteLine(DateTime.Now + string.Format(" DW Creation Start:>>>> {0}", fileName));

                            //XML項目取得とXDW,PDFパス
                            string pdfPath = xAwfm.Element("variables").Element("pdfpath").Value;

                            // For example, a pdfpath of …/job1.pdf gives …/job1.xdw as the output
                            // path.
                            string xdwPath = Path.ChangeExtension(pdfPath, ".xdw");

                            //Transferで指定される出力先XDWが存在した場合、退避するために仮ファイル名にリネームする
                            string xdwReName = string.Empty;

                            if (File.Exists(xdwPath))
                            {
                                // The backup name is the full XDW path with a GUID appended, which
                                // frees the output path for the new document; the finally block
                                // below restores it if it still exists.
                                xdwReName = xdwPath + Guid.NewGuid();
                                File.Move(xdwPath, xdwReName);
                            }

                            try
                            {   //XDW生成処理開始

                                //XDWFromAPPLファイル作成ハンドル
                                Xdwapi.XDW_CREATE_HANDLE hCreate = new Xdwapi.XDW_CREATE_HANDLE();
                                //
                                int result = FujiXerox.DocuWorks.Toolkit.Xdwapi.XDW_BeginCreationFromAppFile(pdfPath, xdwPath, false, ref hCreate, true);
                                // A negative result means Begin failed; the handle is still closed
                                // before throwing.
                                if (result < 0)
                                {
                                    string errorText = ErrorCodeToString(result);
                                    loglistener.WriteLine(DateTime.Now + " !!!! XDW Begin Creation Error !!!! :" + result + errorText);
                                    result = FujiXerox.DocuWorks.Toolkit.Xdwapi.XDW_EndCreationFromAppFile(hCreate);
                                    // This throw and the ones below hand the file to the failure
                                    // count, and later files are still processed.
                                    throw new Exception("XDW Begin Creation Error :" + result + errorText);
                                }
                                Xdwapi.XDW_CREATE_STATUS myStatus = new Xdwapi.XDW_CREATE_STATUS();
                                //XDW作成処理のステータスを取得 
                                result = FujiXerox.DocuWorks.Toolkit.Xdwapi.XDW_GetStatusCreationFromAppFile(hCreate, ref myStatus);
                                // CreationTimeout is read in seconds for each file; with 60 the
                                // deadline falls 60 s after the first status query, and the
                                // one-second sleep gives about 60 polls.
                                DateTime endTime = DateTime.Now.AddSeconds(double.Parse(ConfigurationManager.AppSettings["CreationTimeout"]));
                                //ステータスの Phase が 8（＝XDW作成処理線終了）になるまでループしてタイムアウトを監視
                                while (myStatus.Phase != 8)
                                {
                                    result = FujiXerox.DocuWorks.Toolkit.Xdwapi.XDW_GetStatusCreationFromAppFile(hCreate, ref myStatus);
                                    // The break comes before logging and sleeping, so the status
                                    // read just above is the one checked after the loop.
                                    if (DateTime.Now > endTime)
                                    {
                                        break;
                                    }
                                    loglistener.WriteLine("Phase:" + myStatus.Phase + " result:" + result);


                                    Thread.Sleep(1000);
                                }
                                //タイムアウト発生時（Phaseが8になっていない場合）かステータスの Phase が 8（＝XDW作成処理線終了）のとき、result （＝処理結果（終了値））をチェック
                                bool creationFailed = false;
                                if (myStatus.Phase !=8 || result !=0)
                                {
                                    loglistener.WriteLine(DateTime.Now + " !!!! XDW Creation Timeout !!!! :" + result + ":" + myStatus.Phase);
                                    //XDW作成処理をキャンセル
                                    result = FujiXerox.DocuWorks.Toolkit.Xdwapi.XDW_CancelCreationFromAppFile(hCreate);
                                    creationFailed = true;
                                }

                                //XDWFromAPPLファイル作成ハンドルクローズ
                                result = FujiXerox.DocuWorks.Toolkit.Xdwapi.XDW_EndCreationFromAppFile(hCreate);
                                if (result < 0)
                                {
                                    loglistener.WriteLine(DateTime.Now + " !!!! XDW End Creation Error !!!! :" + result);
                                    throw new Exception("XDW End Creation Error :" + result);
                                }
                                if (creationFailed)
                                {
                                    throw new Exception("XDW Creation Failed :" + myStatus.Phase);
                                }

                                //既存のXDWは強制消去
                                if(xdwReName.Length > 0)
                                {
                                    // The backup is deleted only after creation succeeded, so the
                                    // finally block then finds nothing to restore.
                                    File.Delete(xdwReName);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                throw ex;
                            }
                            finally
                            {
                                //Transferで指定される出力先XDWが存在した場合に退避したファイルをリネーム
                                if (File.Exists(xdwReName))
                                {
                                    // On any failure above, the earlier XDW is moved back to its
                                    // original path.
                                    File.Move(xdwReName, xdwPath);
                                }
                            }

                            //報告データ
                            xAwfm.Save(reply + xAwfm.Element("variables").Element("repTopId").Value + ".xml");

                            //共有フォルダへの移送データコピー
                            loglistener.WriteLine(DateTime.Now + string.Format(" File Copy Start:>>>> {0}", fileName));
                            // The parameterless constructor starts with no path or credentials;
                            // using makes Dispose cancel any connection and undo impersonation
                            // begun in interfaceAWFM, even when a copy throws.
                            using (ConnectSharedFolder conf = new ConnectSharedFolder())
                            {
                                conf.interfaceAWFM(xAwfm);
                            }

                            //作成正常処理
                            isSuccess = true;
                            loglistener.WriteLine(DateTime.Now + string.Format(" File Copy  :<<<< {0}", fileName));
                        }
                        catch (System.Exception ex)
                        {
                            // Errors from creation, report saving or copying are only logged;
                            // isSuccess stays false, so the job is counted as a failure below and
                            // not moved to error.
                            loglistener.WriteLine(DateTime.Now + string.Format(" !!!! Creation Error !!!! :{0}\r\n{1}", fileName, ex.ToString()));
                        }

                        //正常終了したファイルは成功フォルダへ移動
                        if (isSuccess)
                        {
                            File.Move(file, success + fileName);
                        }
                        else
                        {
                            // With MaxFailures 3, the first failure adds failure="1", the second
                            // sets "2", and the third reaches 3 and moves the file to failure;
                            // with MaxFailures 1 the first failure moves it.
                            failure++;
                            if (failure >= maxFailures)
                            {
                                File.Move(file, failed + fileName);
                            }
                            else if (failure > 1)
                            {
                                // A count above 1 was read from an existing attribute, so setting
                                // its value is enough.
                                xAwfm.Attribute("failure").Value = failure.ToString();
                                xAwfm.Save(file);
                            }
                            else
                            {
                                xAwfm.Add(new XAttribute("failure", failure));
                                xAwfm.Save(file);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // This is reached when the XML cannot be loaded, lacks a name attribute,
                        // has a non-numeric failure count, or cannot be moved or saved; moving it
                        // to error stops it being retried.
                        loglistener.WriteLine(DateTime.Now + string.Format(" !!!! Loop Error !!!! :{0}\r\n{1}", fileName, ex.ToString()));
                        try
                        {
                            File.Move(file, error + fileName);
                        }
                        catch (System.Exception er)
                        {
                            // If even this move fails, the file stays in pool and is tried again
                            // on the next run.
                            loglistener.WriteLine(DateTime.Now + string.Format(" !!!! Move Error !!!! :{0}\r\n{1}", fileName, er.ToString()));
                        }
                    }
                }

                loglistener.WriteLine(DateTime.Now + " Application End  :<<<<<<<<");
            }
            catch (System.Exception ex)
            {
                loglistener.WriteLine(DateTime.Now + string.Format(" !!!! Error !!!! :\r\n{0}", ex.ToString()));
            }

            // The try above catches every exception, so a process that owns the lock always gets
            // here.
            mut.ReleaseMutex();
            lockFile.Close();
        }

        /// <summary>
        /// The cast to uint lets negative toolkit results match the hex case labels; for example,
        /// -2147024891 becomes 0x80070005. Any code not listed gets the default message.
        /// </summary>
        public static string ErrorCodeToString(int error)
        {
            //https://developer.fujixerox.com/docs/docuworks/apiguide/en/tree/error_const.html#error_file
            string result;
            switch ((uint)error)
            {
                case 0x80070005:
                    result = "アクセス権がないため、ファイルオープンやファイル生成に失敗。";
                    break;
                case 0x80001156:
                    result = "アプリケーションの起動ができなかった。";
                    break;
                case 0x8007000B:
                    result = "指定されたDocuWorksファイルが正しいフォーマットでない。";
                    break;
                case 0x80040005:
                    result = "キャンセルされた。";
                    break;
                case 0x80070027:
                    result = "ディスク不足。";
                    break;
                case 0x80070050:
                    result = "出力に指定したパスのファイルがすでに存在する。";
                    break;
                case 0x80070002:
                    result = "入力に指定したパスのファイルが見つからない。";
                    break;
                case 0x80040002:
                    result = "問い合わせた情報(インストール情報、属性値など)は存在しない。";
                    break;
                case 0x8007007A:
                    result = "バッファ領域が不足しているため情報を取得できていない。";
                    break;
                case 0x80070057:
                    result = "関数の引数に仕様外の値を渡した。";
                    break;
                case 0x80040003:
                    result = "認証に失敗したため文書を開くことができない、または認可されていない操作を行った。";
                    break;
                case 0x8007007B:
                    result = "パス名の指定が正しくない。";
                    break;
                case 0x80040004:
                    result = "無効な操作(回転できないページに対して回転、白黒イメージでないページに対してノイズ除去等)。";
                    break;
                case 0x80040001:
                    result = "DocuWorksがインストールされていない。または、正しくインストールされていない。";
                    break;
                case 0x8007000E:
                    result = "メモリの獲得に失敗した。";
                    break;
                case 0x80070020:
                    result = "ファイルが使用中。";
                    break;
                case 0x800E0005:
                    result = "ネットワーク関連のエラー(ネットワークパスが間違っている、ログオンに失敗したなど)。";
                    break;
                case 0x800E0004:
                    result = "DocuWorksファイルのバージョンが新しいため開けない。";
                    break;
                case 0x8000FFFF:
                    result = "その他のエラー。";
                    break;
                case 0x8007001D:
                    result = "書き込み中にエラーが発生。";
                    break;
                case 0x800E0010:
                    result = "署名モジュールに固有のエラーが発生。";
                    break;
                default:
                    result = "不明なエラーコード。";
                    break;
            }
            return result;
        }

    }
}
