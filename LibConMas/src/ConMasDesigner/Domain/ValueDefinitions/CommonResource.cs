/*
 * 画面・メッセージの共通文言（リソース CommonResource.resx）。Culture を変えると次の読み出しからその言語になる。
 * インスタンスはバインディング用（CommonResourceService.Res）。
 */
using System.Globalization;
using System.Resources;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    public class CommonResource
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("ConMasDesigner.Domain.ValueDefinitions.CommonResource", typeof(CommonResource).Assembly);
                }
                return resourceManager;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string AutoNumberSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(AutoNumberSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string AutoNumbering => ResourceManager.GetString(nameof(AutoNumbering), Culture);

        public static string AutomaticallyInputSetting => ResourceManager.GetString(nameof(AutomaticallyInputSetting), Culture);

        public static string AutomaticallyInputSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(AutomaticallyInputSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string Available => ResourceManager.GetString(nameof(Available), Culture);

        public static string AvailableMaster => ResourceManager.GetString(nameof(AvailableMaster), Culture);

        public static string CarbonCopyCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(CarbonCopyCannotBeUsedInEdgeOCRsTable), Culture);

        public static string CarbonCopyTo => ResourceManager.GetString(nameof(CarbonCopyTo), Culture);

        public static string ClusterType => ResourceManager.GetString(nameof(ClusterType), Culture);

        public static string ColumnKey => ResourceManager.GetString(nameof(ColumnKey), Culture);

        public static string ColumnName => ResourceManager.GetString(nameof(ColumnName), Culture);

        public static string ColumnType => ResourceManager.GetString(nameof(ColumnType), Culture);

        public static string ConfirmWhetherToChangeSheetCopyNotAvailableAtTargetSheets => ResourceManager.GetString(nameof(ConfirmWhetherToChangeSheetCopyNotAvailableAtTargetSheets), Culture);

        public static string CouldNotOpenFile => ResourceManager.GetString(nameof(CouldNotOpenFile), Culture);

        public static string CouldNotRestoreImage => ResourceManager.GetString(nameof(CouldNotRestoreImage), Culture);

        public static string CustomMasterDoesNotExist => ResourceManager.GetString(nameof(CustomMasterDoesNotExist), Culture);

        public static string CustomMaterParentChildSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(CustomMaterParentChildSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string DateTimeValidationErrorsTable => ResourceManager.GetString(nameof(DateTimeValidationErrorsTable), Culture);

        public static string DeleteTheVoiceRecognitionDictionaryFirst => ResourceManager.GetString(nameof(DeleteTheVoiceRecognitionDictionaryFirst), Culture);

        public static string DeviceCodeDecomposition => ResourceManager.GetString(nameof(DeviceCodeDecomposition), Culture);

        public static string DeviceCodeDecompositionCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(DeviceCodeDecompositionCannotBeUsedInEdgeOCRsTable), Culture);

        public static string EdgeOCRClusterWithIssue => ResourceManager.GetString(nameof(EdgeOCRClusterWithIssue), Culture);

        public static string EdgeOCRMappingSettingMatchTableHasInvalidClusterTypeColumn => ResourceManager.GetString(nameof(EdgeOCRMappingSettingMatchTableHasInvalidClusterTypeColumn), Culture);

        public static string EdgeOCRMappingSettingMatchTableHasInvalidClusterTypeColumnWithinCluster => ResourceManager.GetString(nameof(EdgeOCRMappingSettingMatchTableHasInvalidClusterTypeColumnWithinCluster), Culture);

        public static string EdgeOCRMappingSettingMatchingColumnNumberSpecifiedButMatchingTableIsNotSpecified => ResourceManager.GetString(nameof(EdgeOCRMappingSettingMatchingColumnNumberSpecifiedButMatchingTableIsNotSpecified), Culture);

        public static string EdgeOCRMappingSettingMultipleTableFormatsAreMismatch => ResourceManager.GetString(nameof(EdgeOCRMappingSettingMultipleTableFormatsAreMismatch), Culture);

        public static string EdgeOCRMappingSettingMultipleTableFormatsAreMismatchWithinCluster => ResourceManager.GetString(nameof(EdgeOCRMappingSettingMultipleTableFormatsAreMismatchWithinCluster), Culture);

        public static string EdgeOCRMappingSettingNonExistentMatchingColumn => ResourceManager.GetString(nameof(EdgeOCRMappingSettingNonExistentMatchingColumn), Culture);

        public static string EdgeOCRMappingSettingOutputClusterDoesNotSpecify => ResourceManager.GetString(nameof(EdgeOCRMappingSettingOutputClusterDoesNotSpecify), Culture);

        public static string EdgeOCRMappingSettingOutputClusterDuplicated => ResourceManager.GetString(nameof(EdgeOCRMappingSettingOutputClusterDuplicated), Culture);

        public static string EdgeOCRMappingSettingOutputClusterIsInvalid => ResourceManager.GetString(nameof(EdgeOCRMappingSettingOutputClusterIsInvalid), Culture);

        public static string EdgeOCRMappingSettingScanDataTableHasInvalidClusterTypeColumn => ResourceManager.GetString(nameof(EdgeOCRMappingSettingScanDataTableHasInvalidClusterTypeColumn), Culture);

        public static string EdgeOCRMappingSettingScanDataTableHasInvalidClusterTypeColumnWithinCluster => ResourceManager.GetString(nameof(EdgeOCRMappingSettingScanDataTableHasInvalidClusterTypeColumnWithinCluster), Culture);

        public static string EdgeOCRMappingSettingTableConfigurationsAreMismatch => ResourceManager.GetString(nameof(EdgeOCRMappingSettingTableConfigurationsAreMismatch), Culture);

        public static string EdgeOCRMappingSettingTableConfigurationsAreMismatchWithinCluster => ResourceManager.GetString(nameof(EdgeOCRMappingSettingTableConfigurationsAreMismatchWithinCluster), Culture);

        public static string EdgeOCRScanSettingAvailableCustomMaster => ResourceManager.GetString(nameof(EdgeOCRScanSettingAvailableCustomMaster), Culture);

        public static string EdgeOCRScanSettingAvailableDateDetermination => ResourceManager.GetString(nameof(EdgeOCRScanSettingAvailableDateDetermination), Culture);

        public static string EdgeOCRScanSettingOneOrMoreReadingCondition => ResourceManager.GetString(nameof(EdgeOCRScanSettingOneOrMoreReadingCondition), Culture);

        public static string EdgeOCRScanSettingOnlyOneReadingConditionInSingleScanMode => ResourceManager.GetString(nameof(EdgeOCRScanSettingOnlyOneReadingConditionInSingleScanMode), Culture);

        public static string EdgeOCRScanSettingUpTo30ReadingConditionInFixedAreaMode => ResourceManager.GetString(nameof(EdgeOCRScanSettingUpTo30ReadingConditionInFixedAreaMode), Culture);

        public static string ExportFailed => ResourceManager.GetString(nameof(ExportFailed), Culture);

        public static string ExternalSystemCoordination => ResourceManager.GetString(nameof(ExternalSystemCoordination), Culture);

        public static string ExternalSystemCoordinationSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(ExternalSystemCoordinationSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string FailToLoadImage => ResourceManager.GetString(nameof(FailToLoadImage), Culture);

        public static string FailedToGetSettingValue => ResourceManager.GetString(nameof(FailedToGetSettingValue), Culture);

        public static string ImageSizeWillBeResized => ResourceManager.GetString(nameof(ImageSizeWillBeResized), Culture);

        public static string InputRestrictionSetting => ResourceManager.GetString(nameof(InputRestrictionSetting), Culture);

        public static string InputRestrictionSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(InputRestrictionSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string InvalidReadingCategory => ResourceManager.GetString(nameof(InvalidReadingCategory), Culture);

        public static string InvalidXML => ResourceManager.GetString(nameof(InvalidXML), Culture);

        public static string LimitationsForEdgeOCROutputClusterOnOtherFeature => ResourceManager.GetString(nameof(LimitationsForEdgeOCROutputClusterOnOtherFeature), Culture);

        public static string MasterParentChild => ResourceManager.GetString(nameof(MasterParentChild), Culture);

        public static string MatchingTable => ResourceManager.GetString(nameof(MatchingTable), Culture);

        public static string MoveCopyTo => ResourceManager.GetString(nameof(MoveCopyTo), Culture);

        public static string MoveSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(MoveSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string NetworkCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(NetworkCannotBeUsedInEdgeOCRsTable), Culture);

        public static string NetworkPior => ResourceManager.GetString(nameof(NetworkPior), Culture);

        public static string NumOfReadingConditions => ResourceManager.GetString(nameof(NumOfReadingConditions), Culture);

        public static string OnNameOfArea => ResourceManager.GetString(nameof(OnNameOfArea), Culture);

        public static string OutputTable => ResourceManager.GetString(nameof(OutputTable), Culture);

        public static string PinningSetting => ResourceManager.GetString(nameof(PinningSetting), Culture);

        public static string PinningTableSettingCannotBeUsedInEdgeOCRsTable => ResourceManager.GetString(nameof(PinningTableSettingCannotBeUsedInEdgeOCRsTable), Culture);

        public static string ReadingModeInconsistent => ResourceManager.GetString(nameof(ReadingModeInconsistent), Culture);

        public static string RecordValueAsDictionary => ResourceManager.GetString(nameof(RecordValueAsDictionary), Culture);

        public static string RowName => ResourceManager.GetString(nameof(RowName), Culture);

        public static string SettingsExported => ResourceManager.GetString(nameof(SettingsExported), Culture);

        public static string SettingsImported => ResourceManager.GetString(nameof(SettingsImported), Culture);

        public static string TableDoesNotExist => ResourceManager.GetString(nameof(TableDoesNotExist), Culture);

        public static string TableSetting => ResourceManager.GetString(nameof(TableSetting), Culture);

        public static string TargetSheetNo => ResourceManager.GetString(nameof(TargetSheetNo), Culture);

        public static string Unavailable => ResourceManager.GetString(nameof(Unavailable), Culture);

        public static string UnmatchedDataTable => ResourceManager.GetString(nameof(UnmatchedDataTable), Culture);

        public static string UnsupportedImageFormat => ResourceManager.GetString(nameof(UnsupportedImageFormat), Culture);

        public static string VoiceRecognitionDictionary => ResourceManager.GetString(nameof(VoiceRecognitionDictionary), Culture);

        public static string WhetherToDeleteDateTimeDecisionSetting => ResourceManager.GetString(nameof(WhetherToDeleteDateTimeDecisionSetting), Culture);

        public static string WithSetting => ResourceManager.GetString(nameof(WithSetting), Culture);

        public static string WithoutSetting => ResourceManager.GetString(nameof(WithoutSetting), Culture);
    }
}
