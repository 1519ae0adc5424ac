/*
 * Builds two lookup tables once, in the static constructor: a display name for every cluster type,
 * read from CommonObjects' language file, and named groups of cluster types keyed by a feature
 * string. IsIn checks whether one type is listed under a key and returns false for an unknown key.
 * EnumerateTypeNamesUnsupportedFeature turns a key's whole list into display names. The runtime
 * fills both tables before any static member runs, so callers need no setup. The names reflect the
 * language file present at first use, and a later change of language file is not picked up.
 */
using System.Collections.Generic;
using System.Linq;
using ConMasDesigner.Domain.Helpers;
using LibConMas;
using LibConMas.ImageDb;

namespace ConMasDesigner.Domain.ValueDefinitions
{
    /// <summary>
    /// This class is referred to to check which cluster is compatible before doing anything.
    /// </summary>
    public static class MapOfClusterTypeSupportsFunctions
    {
        /// <summary>
        /// Maps each feature key to the cluster types listed for it. The static constructor
        /// replaces this null before IsIn or EnumerateTypeNamesUnsupportedFeature can run, so
        /// neither method ever sees null. Keys use the default case-sensitive ordinal string
        /// comparison, so "movecopy" does not match "MoveCopy".
        /// </summary>
        private static Dictionary<string, List<ClusterType>> _dict = null;

        /// <summary>
        /// Re-reads CommonObjects.LanguageFile on every access instead of caching it. In this class
        /// it is only read while the static constructor fills _nameDictionary, once per entry.
        /// </summary>
        private static LanguageFile LanguageFile => CommonObjects.LanguageFile;
        /// <summary>
        /// Holds the display name for each cluster type. Every type in any _dict list must have an
        /// entry here. Otherwise EnumerateTypeNamesUnsupportedFeature throws KeyNotFoundException
        /// while its result is being enumerated.
        /// </summary>
        private static Dictionary<ClusterType, string> _nameDictionary;

        /// <summary>
        /// Runs once per application domain, on first use of the class. The two dictionaries do not
        /// read each other, so their order does not matter. If any language-file read throws, every
        /// later use of the class throws TypeInitializationException.
        /// </summary>
        static MapOfClusterTypeSupportsFunctions()
        {
            // The collection initializer calls Add for each pair, so listing the same ClusterType
            // twice would throw ArgumentException during type initialization. Each name is read
            // here, once; for example, the EdgeOCR entry keeps ItemEdgeOCR's text as it was at
            // first use.
            _nameDictionary = new Dictionary<ClusterType, string>
            {
                { ClusterType.KeyboardText     , LanguageFile.ItemKeyboardText },
                { ClusterType.Handwriting      , LanguageFile.ItemHandwriting },
                { ClusterType.FixedText        , LanguageFile.ItemFixedText },
                { ClusterType.FreeText         , LanguageFile.ItemFreeText },
                { ClusterType.FreeDraw         , LanguageFile.ItemFreeDraw },
                { ClusterType.Numeric          , LanguageFile.ItemNumeric },
                { ClusterType.InputNumeric     , LanguageFile.ItemInputNumeric },
                { ClusterType.NumberHours      , LanguageFile.ItemNumberHours },
                { ClusterType.Calculate        , LanguageFile.ItemCalculate },
                { ClusterType.TimeCalculate    , LanguageFile.ItemTimeCalculate },
                { ClusterType.Date             , LanguageFile.ItemDate },
                { ClusterType.CalendarDate     , LanguageFile.ItemCalendarDate },
                { ClusterType.Time             , LanguageFile.ItemTime },
                { ClusterType.Check            , LanguageFile.ItemCheck },
                { ClusterType.MultipleChoiceNumber , LanguageFile.ItemMultipleChoiceNumber },
                { ClusterType.MCNCalculate      , LanguageFile.ItemMCNCalculate },
                { ClusterType.Select           , LanguageFile.ItemSelect },
                { ClusterType.MultiSelect      , LanguageFile.ItemMultiSelect },
                { ClusterType.Image            , LanguageFile.ItemImage },
                { ClusterType.Create           , LanguageFile.ItemCreate },
                { ClusterType.Inspect          , LanguageFile.ItemInspect },
                { ClusterType.Approve          , LanguageFile.ItemApprove },
                { ClusterType.Registration     , LanguageFile.ItemRegistration },
                { ClusterType.RegistrationDate , LanguageFile.ItemRegistrationDate },
                { ClusterType.LatestUpdate     , LanguageFile.ItemLatestUpdate },
                { ClusterType.LatestUpdateDate , LanguageFile.ItemLatestUpdateDate },
                { ClusterType.QRCode           , LanguageFile.ItemQRCode },
                { ClusterType.CodeReader       , LanguageFile.ItemCodeReader },
                { ClusterType.Gps              , LanguageFile.ItemGps },
                { ClusterType.SelectMaster     , LanguageFile.ItemSelectMaster },
                { ClusterType.Action           , LanguageFile.ItemAction },
                { ClusterType.LoginUser        , LanguageFile.ItemLoginUser },
                { ClusterType.DrawingImage     , LanguageFile.ItemDrawingImage },
                { ClusterType.DrawingPinNo     , LanguageFile.ItemDrawingPinNo },
                { ClusterType.PinItemTableNo   , LanguageFile.ItemPinItemTableNo },
                { ClusterType.AudioRecording   , LanguageFile.ItemAudioRecording},
                { ClusterType.Scandit       , LanguageFile.ItemScandit },
                { ClusterType.EdgeOCR       , LanguageFile.ItemEdgeOCR },
            };
            
            // Each key must appear once, because a duplicate would throw during Add. Every list
            // includes Scandit and EdgeOCR. RemarksReferencedCluster is ReferencedCluster without
            // DrawingPinNo and PinItemTableNo. A type repeated inside one list raises no error:
            // IsIn still returns true, but its display name would come out twice.
            _dict = new Dictionary<string, List<ClusterType>>
            {
                {
                    "CooperationCluster", new List<ClusterType>
                    {
                        ClusterType.DrawingImage,
                        ClusterType.DrawingPinNo,
                        ClusterType.PinItemTableNo,
                        ClusterType.AudioRecording,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "MoveCopy", new List<ClusterType>
                    {
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "ReferencedCluster", new List<ClusterType>
                    {
                        ClusterType.Check,
                        ClusterType.Action,
                        ClusterType.Create,
                        ClusterType.Inspect,
                        ClusterType.Approve,
                        ClusterType.Gps,
                        ClusterType.FreeText,
                        ClusterType.FreeDraw,
                        ClusterType.FixedText,
                        ClusterType.Image,
                        ClusterType.DrawingImage,
                        ClusterType.DrawingPinNo,
                        ClusterType.PinItemTableNo,
                        ClusterType.AudioRecording,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "RemarksReferencedCluster", new List<ClusterType>
                    {
                        ClusterType.Check,
                        ClusterType.Action,
                        ClusterType.Create,
                        ClusterType.Inspect,
                        ClusterType.Approve,
                        ClusterType.Gps,
                        ClusterType.FreeText,
                        ClusterType.FreeDraw,
                        ClusterType.FixedText,
                        ClusterType.Image,
                        ClusterType.DrawingImage,
                        ClusterType.AudioRecording,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "CarbonCopy", new List<ClusterType>
                    {
                        ClusterType.Registration,
                        ClusterType.RegistrationDate,
                        ClusterType.LatestUpdate,
                        ClusterType.LatestUpdateDate,
                        ClusterType.Gps,
                        ClusterType.Action,
                        ClusterType.DrawingImage,
                        ClusterType.DrawingPinNo,
                        ClusterType.PinItemTableNo,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "DocumentCopy", new List<ClusterType>
                    {
                        ClusterType.Registration,
                        ClusterType.RegistrationDate,
                        ClusterType.LatestUpdate,
                        ClusterType.LatestUpdateDate,
                        ClusterType.TimeCalculate,
                        ClusterType.Action,
                        ClusterType.Gps,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "TargetTofBulkClearAction", new List<ClusterType>
                    {
                        ClusterType.Action,
                        ClusterType.Calculate,
                        ClusterType.TimeCalculate,
                        ClusterType.MCNCalculate,
                        ClusterType.Create,
                        ClusterType.Inspect,
                        ClusterType.Approve,
                        ClusterType.Registration,
                        ClusterType.RegistrationDate,
                        ClusterType.LatestUpdate,
                        ClusterType.LatestUpdateDate,
                        ClusterType.LoginUser,
                        ClusterType.DrawingImage,
                        ClusterType.DrawingPinNo,
                        ClusterType.PinItemTableNo,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
                {
                    "TargetToLinkGateway", new List<ClusterType>
                    {
                        ClusterType.Action,
                        ClusterType.Approve,
                        ClusterType.Inspect,
                        ClusterType.Create,
                        ClusterType.DrawingImage,
                        ClusterType.DrawingPinNo,
                        ClusterType.PinItemTableNo,
                        ClusterType.Scandit,
                        ClusterType.EdgeOCR
                    }
                },
            };
        }

        /// <summary>
        /// Tests membership for one type under one key. For example, IsIn(ClusterType.Scandit,
        /// "MoveCopy") is true and IsIn(ClusterType.Check, "MoveCopy") is false. Any type with an
        /// unrecognised key gives false rather than an exception.
        /// </summary>
        public static bool IsIn(ClusterType type, string key)
        {
            // The && short-circuits, so the indexer runs only when the key exists and cannot
            // throw. List.Contains then scans linearly through at most 17 entries, the size of
            // "TargetTofBulkClearAction".
            return _dict.ContainsKey(key) && _dict[key].Contains(type);
        }

        /// <summary>
        /// Unlike IsIn, this requires the key to exist: an unknown key throws KeyNotFoundException
        /// at call time. Names come out in list order, so "MoveCopy" yields Scandit's display name
        /// and then EdgeOCR's.
        /// </summary>
        public static IEnumerable<string> EnumerateTypeNamesUnsupportedFeature(string key)
        {
            // The _dict[key] lookup runs immediately, but Select is deferred. The _nameDictionary
            // lookups happen only when the caller enumerates, and again on each enumeration, so a
            // missing name surfaces at that point rather than here.
            return _dict[key].Select(type => _nameDictionary[type]);
        }
    }
}
