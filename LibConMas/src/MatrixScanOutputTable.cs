/*
 * Describes how scanned barcode text is split into output values. Each MatrixScanOutputTable holds
 * the matching rules for one barcode type and priority. Its TargetData lists
 * OutputTableDividedData entries, and each entry names a byte range, an application id, a display
 * order and title, and optional date checks for one extracted piece. The classes hold data only
 * and have no behaviour of their own.
 */
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;

/// <summary>
/// Byte limits here apply to the whole barcode's matching column, while per-piece limits sit on
/// each divided entry; the nullable fields keep an unset value apart from 0, although the summaries
/// of MatchingByteMin, MatchingByteMax and ContainsGTIN treat null and 0 alike.
/// </summary>
public class MatrixScanOutputTable
{
    /// <summary>
    ///  The Priority for judging the output table
    /// </summary>
    public int PriorityNo { get; set; }
    /// <summary>
    ///  The table No used by the program.
    /// </summary>
    public string TableNo { get; set; }
    /// <summary>
    ///  The type of barcode to be scanned
    /// </summary>
    public string BarcodeType { get; set; }
    /// <summary>
    ///  Output Target No of Repeatition Control
    /// </summary>
    public int? OutputTargetNo { get; set; }
    /// <summary>
    ///  Count Target No of Repeatition Control
    /// </summary>
    public int? CountTargetNo { get; set; }
    /// <summary>
    ///  Delimiter Type
    /// </summary>
    public int DelimiterType { get; set; }
    /// <summary>
    ///  Determines whether or not UTF-8 multi-byte code is included.(1: use),(2: not used)
    /// </summary>
    public int EncodeType { get; set; }
    /// <summary>
    ///  Minimum number of bytes for checking matching columns. If the minimum number of bytes is 0 or empty, it is not used. However, if the maximum number of bytes is specified, the minimum number of bytes is 1.
    /// </summary>
    public int? MatchingByteMin { get; set; }
    /// <summary>
    ///  Maximum number of bytes for checking matching columns. If the maximum number of bytes is 0 or empty, it is not used.
    /// </summary>
    public int? MatchingByteMax { get; set; }
    /// <summary>
    ///  Determine whether the barcode contains GTIN format 1 = contained, empty or 0 = not contained
    /// </summary>
    public int? ContainsGTIN { get; set; }
    /// <summary>
    ///  Repeat mode ID (Enter, Single Quantity, Multi Quantity)
    /// </summary>
    public int RepeatingModeType { get; set; }

    /// <summary>
    /// Starts as an empty list, so a new table can be filled with Add without a null check.
    /// </summary>
    private List<OutputTableDividedData> targetData = new List<OutputTableDividedData>();
    public List<OutputTableDividedData> TargetData 
    { 
        get
        {
            return this.targetData;
        }
        // Assigning replaces the whole list, which is then shared by reference with the caller;
        // null is stored as given, after which TargetData returns null.
        set
        {
            this.targetData = value;
        }
    }
}
/// <summary>
///  A class that analyzes the character string of the barcode and represents the analysis result.
/// </summary>
public class OutputTableDividedData
{
    /// <summary>
    ///  Matrix Barcode Item Division Analysis Number
    /// </summary>
    public int DividedNo { get; set; }
    /// <summary>
    ///  Output Target No
    /// </summary>
    public int? OutputTargetNo { get; set; }
    /// <summary>
    ///  Matching Range Application ID
    /// </summary>
    public int? MatchingColumnNo { get; set; }
    /// <summary>
    ///  Repeat judgment necessity
    /// </summary>
    public int? JudgmentRepeating { get; set; }
    /// <summary>
    ///  Start byte count for character acquisition
    /// </summary>
    public int? StartByte { get; set; }
    /// <summary>
    ///  Byte count to get character
    /// </summary>
    public int? Bytes { get; set; }
    /// <summary>
    ///  Application ID
    /// </summary>
    public string ApplicationId { get; set; }
    /// <summary>
    ///  Total number of items to output
    /// </summary>
    public int? Length { get; set; }
    /// <summary>
    ///  Overlay parameter division
    /// </summary>
    public int? OverlayDisplay { get; set; }
    /// <summary>
    ///  Order of result display
    /// </summary>
    public int? DisplayNo { get; set; }
    /// <summary>
    ///  Analysis result display title
    /// </summary>
    public string DisplayTitle { get; set; }
    /// <summary>
    ///  Minimum number of bytes to get character
    /// </summary>
    public int? MatchingByteMin { get; set; }
    /// <summary>
    ///  Maximum number of bytes to get character
    /// </summary>
    public int? MatchingByteMax { get; set; }
    /// <summary>
    ///  Date suitable period
    /// </summary>
    public int? ExpiryDateRange { get; set; }
    /// <summary>
    ///  Date format
    /// </summary>
    public string ExpiryDateFormat { get; set; }
}
