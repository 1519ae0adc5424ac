// Stand-in for the DocuWorks Toolkit's Xdwapi (a native Windows toolkit that turns an application
// file into a DocuWorks .xdw document). It holds only the four calls and two structures that
// ConMasCreateDW uses. No DocuWorks conversion exists here: Begin writes the output file from the
// input file's bytes at once, and the status then reports phase 8 (creation finished).
using System.IO;

namespace FujiXerox.DocuWorks.Toolkit
{
    public static class Xdwapi
    {
        /// <summary>作成処理の終了フェーズ</summary>
        public const int XDW_CRTP_FINISHED = 8;

        private const int XDW_E_FILE_NOT_FOUND = unchecked((int)0x80070002);
        private const int XDW_E_FILE_EXISTS = unchecked((int)0x80070050);
        private const int XDW_E_INVALIDARG = unchecked((int)0x80070057);

        /// <summary>アプリケーションファイルからの作成ハンドル</summary>
        public class XDW_CREATE_HANDLE
        {
            internal int Phase;
        }

        /// <summary>作成処理の状態</summary>
        public class XDW_CREATE_STATUS
        {
            public int Phase;
        }

        public static int XDW_BeginCreationFromAppFile(string inputPath, string outputPath, bool withOriginal, ref XDW_CREATE_HANDLE handle, bool hideApplication)
        {
            if (handle == null || string.IsNullOrEmpty(inputPath) || string.IsNullOrEmpty(outputPath))
            {
                return XDW_E_INVALIDARG;
            }
            if (!File.Exists(inputPath))
            {
                return XDW_E_FILE_NOT_FOUND;
            }
            if (File.Exists(outputPath))
            {
                return XDW_E_FILE_EXISTS;
            }
            File.Copy(inputPath, outputPath);
            handle.Phase = XDW_CRTP_FINISHED;
            return 0;
        }

        public static int XDW_GetStatusCreationFromAppFile(XDW_CREATE_HANDLE handle, ref XDW_CREATE_STATUS status)
        {
            if (handle == null || status == null)
            {
                return XDW_E_INVALIDARG;
            }
            status.Phase = handle.Phase;
            return 0;
        }

        public static int XDW_CancelCreationFromAppFile(XDW_CREATE_HANDLE handle)
        {
            // Begin は同期で完了するため、取り消す処理は残っていない
            return handle == null ? XDW_E_INVALIDARG : 0;
        }

        public static int XDW_EndCreationFromAppFile(XDW_CREATE_HANDLE handle)
        {
            return handle == null ? XDW_E_INVALIDARG : 0;
        }
    }
}
