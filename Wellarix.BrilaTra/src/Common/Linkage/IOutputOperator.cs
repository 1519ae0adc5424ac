/*
 * Declares external output as an enabled check, file upload with a folder-name mapping function,
 * and interface file output.
 */
using System;
using System.Collections.Generic;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Common.Linkage
{
    public interface IOutputOperator
    {
        bool IsOutputEnabled();
        bool UploadFiles(List<string> filePathList, Func<string, string> replaceFolderNameFunc);
        void OutputIntfaceFile(List<string> filePathList, RepTop repTop, DefTop defTop);
    }
}
