/*
 * The reasons ExcelProcessorException gives for stopping the Excel definition import, one per
 * check of ExcelProcessorBase and ExcelProcessorDevExpress, in the order of the import's steps.
 */
namespace ConMasClient.Common.ExcelProcessor
{
    public enum ErrorCode
    {
        // 入力・出力の指定
        DefinitionFileNotSpecified,
        DefinitionFileNotExist,
        OutputDirectoryNotSpecified,
        // 読み込み
        LoadWorkbookInitError,
        LoadWorkbookLoadError,
        PrintAreaNotSet,
        MultiplePages,
        // クラスターセルの検出
        RegistClusterInvalidParam,
        InvalidClusterType,
        RegistClusterUnexpectedError,
        // モノクロ化・画像化
        TempMonoFileLoadError,
        TempMonoFileNotExist,
        TempMonoExportToPdfError,
        MonoImageFileNotExist,
        // クラスター位置
        TooLargeWorksheetSize,
        CalcClusterPosUnexpectedError,
        ClusterPosUnmatch,
        // 背景ファイル
        DesignerBackgroundFileNotExist,
    }
}
