/*
 * Plain data classes describe labels and how a device code is split and copied into other
 * clusters, while three TextClusterParameter subclasses turn a parameter string into typed
 * properties and back. Each subclass's constructor sets defaults, then walks the key/value pairs
 * from ParseParameterText and maps known keys onto properties, turning coded values such as "0"
 * and "1" into names like "Right" and "Left". The ParameterText setter repeats the same mapping on
 * an existing object. The getter reverses the mapping and passes alternating key and value
 * arguments to MakeParameterText. A bad value in one pair is swallowed by a catch for that pair
 * alone, so the remaining pairs still load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Windows;

namespace LibConMas.ImageDb
{
	/// <summary>
	///     Label control information class
	/// </summary>
	public class DefLabel
	{
		/// <summary>
		/// Starts at -1 until a label id is assigned through LabelId.
		/// </summary>
		private int labelId = -1;
		/// <summary>
		/// Each label gets its own Permission instance, so the getter returns a non-null object
		/// unless a caller assigns null through the setter.
		/// </summary>
		private Permission permission = new Permission();
		private int def_top_id = -1;

		/// <summary>
		/// Sets def_top_id to -1 again, the same value as the field initializer, so a label made
		/// without arguments has no def_top_id.
		/// </summary>
		public DefLabel()
		{
			this.def_top_id = -1;
		}

		/// <summary>
		/// Ties the label to a def_top_id when it is created; labelId still starts at -1.
		/// </summary>
		public DefLabel(int def_top_id)
		{
			this.def_top_id = def_top_id;
		}

		public Permission Permission
		{
			get => this.permission;
			set => this.permission = value;
		}

		public int Def_top_id
		{
			get => this.def_top_id;
			set => this.def_top_id = value;
		}

		/// <summary>
		///     Label ID
		/// </summary>
		public int LabelId
		{
			get => this.labelId;
			set => this.labelId = value;
		}
	}
	
	/// <summary>
	///     Device code divided table class
	/// </summary>
	public class DeviceCodeDivide
	{
		/// <summary>
		///     Constructor
		/// </summary>
		public DeviceCodeDivide()
		{
		}

		/// <summary>
		///     The order of Passing conditions
		/// </summary>
		public string No { get; set; }

		/// <summary>
		///     Sheet no
		/// </summary>
		public string SheetNo { get; set; }

		/// <summary>
		///     Cluster index number
		/// </summary>
		public string ClusterIndex { get; set; }

		/// <summary>
		///     Cluster name
		/// </summary>
		public string ClusterName { get; set; }

		/// <summary>
		///     Start byte name
		/// </summary>
		public string StartByte { get; set; }

		/// <summary>
		///     Bytes
		/// </summary>
		public string Bytes { get; set; }

		/// <summary>
		///     Edit
		/// </summary>
		public string Edit { get; set; }
	}

	/// <summary>
	///     Device code divided table class
	/// </summary>
	public class DividedDeviceCode
	{
		/// <summary>
		/// Initialized here, so DividedCopyCluster is an empty list as soon as the object exists;
		/// the public setter can replace it with another list or with null.
		/// </summary>
		private List<DividedCopyCluster> dividedCopyCluster = new List<DividedCopyCluster>();

		/// <summary>
		///     Constructor
		/// </summary>
		public DividedDeviceCode()
		{
			if (this.DividedCopyCluster == null)
			{
				this.DividedCopyCluster = new List<DividedCopyCluster>();
			}
			this.ParentSheetNo = -1;
			this.ParentIndex = -1;
		}

		/// <summary>
		///     Delimiter type
		/// </summary>
		public string DelimiterType { get; set; }
		
		/// <summary>
		///     Encode type
		/// </summary>
		public string EncodeType { get; set; }
        /// <summary>
		///     Parent sheet number
		/// </summary>
		public int ParentSheetNo { get; set; }

		/// <summary>
		///     Cluster index number
		/// </summary>
		public int ParentIndex { get; set; }

		/// <summary>
		///     device code divided copy cluster
		/// </summary>
		public List<DividedCopyCluster> DividedCopyCluster
		{
			get => this.dividedCopyCluster;
			set => this.dividedCopyCluster = value;
		}
	}

	/// <summary>
	///     Copy cluster of device code divided class
	/// </summary>
	public class DividedCopy
	{
		/// <summary>
		///     Constructor
		/// </summary>
		public DividedCopy()
		{
			// A new copy gets an empty cluster list and -1 for both parent positions, so it refers
			// to no sheet or cluster until these are set.
			this.DividedCopyCluster = new List<DividedCopyCluster>();
			this.ParentSheetNo = -1;
			this.ParentIndex = -1;
		}

	
		
		/// <summary>
		///     delimiter type
		/// </summary>
		public string DelimiterType { get; set; }

		
		/// <summary>
		///     encode type
		/// </summary>
		public string EncodeType { get; set; }
		
		/// <summary>
		///     Parent sheet number
		/// </summary>
		public int ParentSheetNo { get; set; }

		/// <summary>
		///     Cluster index number
		/// </summary>
		public int ParentIndex { get; set; }

		/// <summary>
		///     Divided copy cluster
		/// </summary>
		public List<DividedCopyCluster> DividedCopyCluster { get; set; }
	}
	/// <summary>
	///     Copy cluster of device code divided class
	/// </summary>
	public class DividedCopyCluster
	{
		/// <summary>
		///     Clear datatable
		/// </summary>
		/// <param name="cluster">data</param>
		public static void Clear(DividedCopyCluster cluster)
		{
			// Resets all six fields to empty strings, the same state the constructor produces, so
			// a cluster can be reused in place; a null argument throws NullReferenceException at
			// this first assignment.
			cluster.SheetNo = string.Empty;
			cluster.ClusterId = string.Empty;
			cluster.StartByte = string.Empty;
			cluster.Bytes = string.Empty;
			cluster.ApplicationId = string.Empty;
			cluster.Length = string.Empty;
		}

		/// <summary>
		///     Constructor
		/// </summary>
		public DividedCopyCluster()
		{
			// Every field starts as an empty string rather than null, so none of them is null
			// until a caller assigns null.
			this.SheetNo = string.Empty;
			this.ClusterId = string.Empty;
			this.StartByte = string.Empty;
			this.Bytes = string.Empty;
			this.ApplicationId = string.Empty;
			this.Length = string.Empty;
		}
		
		/// <summary>
		///     Sheet number
		/// </summary>
		public string SheetNo { get; set; }
		
		/// <summary>
		///     Cluster index number
		/// </summary>
		public string ClusterId { get; set; }

		/// <summary>
		///     Start byte
		/// </summary>
		public string StartByte { get; set; }

		/// <summary>
		///     Bytes
		/// </summary>
		public string Bytes { get; set; }

		/// <summary>
		///     Application ID
		/// </summary>
		public string ApplicationId { get; set; }

		/// <summary>
		///     length
		/// </summary>
		public string Length { get; set; }
	}
	
	/// <summary>
	/// Holds the settings of a drawing-image cluster: the default pin colour, the horizontal and
	/// vertical place of the pin detail view, the required flag and the locked value. Positions are
	/// kept as names such as "Right" or "Top" in memory and as codes in the parameter text.
	/// </summary>
	public class DrawingImageClusterParameter : TextClusterParameter
	{
		public static readonly string ItemPinDefaultColor = "PinDefaultColor";
		public static readonly string ItemPinDetailViewHorizontalPosition = "PinDetailViewHorizontalPosition";
		public static readonly string ItemPinDetailViewVerticalPosition = "PinDetailViewVerticalPosition";
		public static readonly string ItemEnableShortcut = "EnableShortcut";
		public static readonly string ItemLocked = "Locked";
		/// <summary>
		/// Copied unchanged from a Locked pair and written back unchanged; it stays null when a
		/// non-empty text has no Locked pair.
		/// </summary>
		public string LockedValue;
		private LanguageFile La = new LanguageFile();

		public DrawingImageClusterParameter(string inputParameter)
		{
			// The menu modes are set before the empty check, so both paths start with mode 0
			// selected; none of them is read from or written to the parameter text.
			ImageMenuMode0 = 1;
			ImageMenuMode1 = 0;
			ImageMenuMode2 = 0;
			ImageMenuMode3 = 0;
			// An empty string takes the defaults below and returns without parsing; a non-empty
			// string lacking a key leaves that property unchanged, so the align and colour names
			// stay null.
			if (inputParameter == string.Empty)
			{
				Required = 0;
				ImageMenuMode0 = 1;
				ImageMenuMode1 = 0;
				ImageMenuMode2 = 0;
				ImageMenuMode3 = 0;
				DrawingImageAlignValue = "Right";
				DrawingImageVerticalAlignValue = "Bottom";
				DrawingImageColorValue = "Red";
				LockedValue = "";
				return;
			}

			// Each pair is handled inside its own try, so a pair whose handling throws, for
			// example int.Parse on "Required=x", is skipped while later pairs still load.
			foreach (var kvItem in ParseParameterText(inputParameter))
				try
				{
					if (kvItem.Key == ItemRequired)
						Required = int.Parse(kvItem.Value);
					else if (kvItem.Key == ItemPinDetailViewHorizontalPosition)
					{
						// Code "0" maps to "Right" and "1" maps to "Left"; any other value,
						// including an empty one, sets the name to "", and the getter then writes
						// an empty code back.
						if (kvItem.Value == "0")
							DrawingImageAlignValue = "Right";
						else if (kvItem.Value == "1")
							DrawingImageAlignValue = "Left";
						else
							DrawingImageAlignValue = "";
					}
					else if (kvItem.Key == ItemPinDetailViewVerticalPosition)
					{
						// Vertical codes: "0" is "Top" and "1" is "Bottom"; anything else becomes
						// "", which the getter writes back as an empty code.
						if (kvItem.Value == "0")
							DrawingImageVerticalAlignValue = "Top";
						else if (kvItem.Value == "1")
							DrawingImageVerticalAlignValue = "Bottom";
						else
							DrawingImageVerticalAlignValue = "";
					}
					else if (kvItem.Key == ItemPinDefaultColor)
						DrawingImageColorValue = ColorToString(kvItem.Value);
					else if (kvItem.Key == ItemLocked)
						LockedValue = kvItem.Value;
				}
				catch
				{
					// ignored
				}
		}

		public string DrawingImageColorValue { get; set; }

		public string DrawingImageAlignValue { get; set; }


		public string DrawingImageVerticalAlignValue { get; set; }

		public int ImageMenuMode0 { get; set; }

		public int ImageMenuMode1 { get; set; }
		public int ImageMenuMode2 { get; set; }
		public int ImageMenuMode3 { get; set; }


		/// <summary>
		/// Reverses the parsing done by the constructor and the setter, so text that is read and
		/// then written again keeps the same codes for the keys handled here; menu modes and
		/// unrecognised keys are not written.
		/// </summary>
		public override string ParameterText
		{
			get
			{
				// A name other than "Top" or "Bottom", including null, is written as an empty
				// code.
				var vAlign = "";
				if (DrawingImageVerticalAlignValue == "Top") vAlign = "0";
				else if (DrawingImageVerticalAlignValue == "Bottom") vAlign = "1";

				var Align = "";
                if (DrawingImageAlignValue == "Right") Align = "0";
                else if (DrawingImageAlignValue == "Left") Align = "1";

                // Arguments alternate key and value; Required is passed as an int and the other
                // values as strings.
                return MakeParameterText(ItemRequired, Required, ItemPinDetailViewHorizontalPosition, Align,
					ItemPinDetailViewVerticalPosition, vAlign, ItemPinDefaultColor, DrawingImageColorValue, ItemLocked, LockedValue);
			}
			set
			{
				// Only keys present in the new text change anything; properties with no matching
				// pair keep their current values and are not reset to the constructor's defaults.
				foreach (var kvItem in ParseParameterText(value))
					try
					{
						if (kvItem.Key == ItemRequired)
						{
							Required = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemPinDetailViewHorizontalPosition)
						{
							if (kvItem.Value == "0")
								DrawingImageAlignValue = "Right";
							else if (kvItem.Value == "1")
								DrawingImageAlignValue = "Left";
							else
								DrawingImageAlignValue = "";
						}
						else if (kvItem.Key == ItemPinDetailViewVerticalPosition)
						{
							if (kvItem.Value == "0")
								DrawingImageVerticalAlignValue = "Top";
							else if (kvItem.Value == "1")
								DrawingImageVerticalAlignValue = "Bottom";
							else
								DrawingImageVerticalAlignValue = "";
						}
						else if (kvItem.Key == ItemPinDefaultColor)
							DrawingImageColorValue = ColorToString(kvItem.Value);
						else if (kvItem.Key == ItemLocked)
							LockedValue = kvItem.Value;
					}
					catch
					{
						// ignored
					}
			}
		}

		public override ClusterType ClusterType => global::LibConMas.ImageDb.ClusterType.DrawingImage;
	}
	
	/// <summary>
	/// Holds the settings of a drawing pin-number cluster: which of two pin-number types is chosen,
	/// the font name and size, the required flag and the locked value.
	/// </summary>
	public class DrawingPinNoClusterParameter : TextClusterParameter
	{
		public static readonly string ItemPinNoType = "PinNoType";
		public static readonly string ItemFont = "Font";
		public static readonly string ItemFontSize = "FontSize";
		public static readonly string ItemDefaultFontSize = "DefaultFontSize";
		public static readonly string ItemLocked = "Locked";
		public string LockedValue;
		private LanguageFile La = new LanguageFile();

		public DrawingPinNoClusterParameter(string inputParameter)
		{
			// PinNoType0 and PinNoType1 work as a pair of flags, and every assignment in this
			// class sets exactly one of them to 1.
			PinNoType0 = 1;
			PinNoType1 = 0;
			// Empty text gives Arial at size 30 with type 0; for non-empty text the font stays
			// null and the size stays 0 unless the text supplies them.
			if (inputParameter == string.Empty)
			{
				Required = 0;
				PinNoType0 = 1;
				PinNoType1 = 0;
				DrawingPinNoFontValue = "Arial";
				DrawingPinNoFontSizeValue = 30;
				LockedValue = "";
				return;
			}
			foreach (var kvItem in ParseParameterText(inputParameter))
				try
				{
					if (kvItem.Key == ItemRequired)
					{
						Required = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemPinNoType)
					{
						// "0" selects type 0 and any other value selects type 1, so both "2" and
						// "" end up as type 1 and are written back as "1".
						if (kvItem.Value == "0")
						{
							PinNoType0 = 1;
							PinNoType1 = 0;
						}
						else
						{
							PinNoType0 = 0;
							PinNoType1 = 1;
						}
					}
					else if (kvItem.Key == ItemFont)
					{
						DrawingPinNoFontValue = kvItem.Value;
					}
					else if (kvItem.Key == ItemFontSize)
					{
						// A non-numeric size makes int.Parse throw, so the pair is skipped and the
						// earlier size is kept.
						DrawingPinNoFontSizeValue = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemLocked)
						LockedValue = kvItem.Value;
				}
				catch
				{
					// ignored
				}
		}

		public int PinNoType0 { get; set; }

		public int PinNoType1 { get; set; }

		public string DrawingPinNoFontValue { get; set; }

		public int DrawingPinNoFontSizeValue { get; set; }

		public override string ParameterText
		{
			get
			{
				// Type 0 is the fallback: "0" is written unless PinNoType1 is exactly 1.
				var pinNoType = "0";
				if (PinNoType1 == 1) pinNoType = "1";

				// The single font size is written under both FontSize and DefaultFontSize; when
				// reading, only FontSize is used and DefaultFontSize is ignored.
				return MakeParameterText(ItemRequired, Required, ItemPinNoType, pinNoType, ItemFont,
					DrawingPinNoFontValue, ItemFontSize, DrawingPinNoFontSizeValue, ItemDefaultFontSize, DrawingPinNoFontSizeValue, ItemLocked, LockedValue);
			}
			set
			{
				// Pairs are applied on top of the current values without resetting them; if the
				// parsed pairs repeat a key, the last one wins.
				foreach (var kvItem in ParseParameterText(value))
					try
					{
						if (kvItem.Key == ItemRequired)
						{
							Required = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemPinNoType)
						{
							if (kvItem.Value == "0")
							{
								PinNoType0 = 1;
								PinNoType1 = 0;
							}
							else
							{
								PinNoType0 = 0;
								PinNoType1 = 1;
							}
						}
						else if (kvItem.Key == ItemFont)
						{
							DrawingPinNoFontValue = kvItem.Value;
						}
						else if (kvItem.Key == ItemFontSize)
						{
							DrawingPinNoFontSizeValue = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemLocked)
							LockedValue = kvItem.Value;
					}
					catch
					{
						// ignored
					}
			}
		}

		public override ClusterType ClusterType => global::LibConMas.ImageDb.ClusterType.DrawingPinNo;
	}
	
	/// <summary>
	/// Holds the settings of a camera text-recognition cluster. These are the display string,
	/// colours, font priority and lines, numeric flag, default camera, alignment, font, weight,
	/// automatic font size and locked value. It also holds table, barcode and repeating settings
	/// that only receive defaults here.
	/// </summary>
	public class EdgeOCRClusterParameter : TextClusterParameter
	{
		public static readonly string ItemDisplayString = "DisplayString";
		public static readonly string ItemBackgroundColor = "BackgroundColor";
		public static readonly string ItemFontPriority = "FontPriority";
		public static readonly string ItemIsNumeric = "IsNumeric";
		public static readonly string ItemDefaultCamera = "DefaultCamera";
		public static readonly string ItemAlign = "Align";
		public static readonly string ItemVerticalAlignment = "VerticalAlignment";
		public static readonly string ItemFont = "Font";
		public static readonly string ItemFontSize = "FontSize";
		public static readonly string ItemDefaultFontSize = "DefaultFontSize";
		public static readonly string ItemWeight = "Weight";
		public static readonly string ItemColor = "Color";
		public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
		public static readonly string ItemLocked = "Locked";
		public string LockedValue;

		public EdgeOCRClusterParameter(string inputParameter)
		{
			// Defaults are always set first and parsing always follows, so every key missing from
			// the text keeps the default set here.
			EnableAutoFontSize = 1;
			Required = 0;
			DisplayStringValue = "";
			BackColorValue = "Black";
			// The three TextMode flags select the font priority, and every assignment in this
			// class sets exactly one of them to 1; priority 1 (TextMode0) is the default.
			TextMode0 = 1;
			TextMode1 = 0;
			TextMode2 = 0;
			IsNumeric = 0;
			// RearCamera and FrontCamera also work as a pair; the rear camera is the default.
			RearCamera = 1;
			FrontCamera = 0;
			Lines = 1;
			ButtonLines = 1;
			AlignValue = "Left";
			VerticalAlignValue = "Center";
			FontValue = "Arial";
			FontSizeValue = 30;
			WeightValue = "Normal";
			ColorValue = "Black";
			EnableAutoFontSize = 1;
			LockedValue = "";
			BarcodeTypeValue = "----------";
			UnmatchedDataTableBarcodeTypeValue = "----------";
			
			// These table, orientation and repeating-mode values, like the barcode values above,
			// are set only here and are neither parsed from nor written to the parameter text.
			OutputTableNo = "";
			OrientationRow = 1;
			OrientationColumn = 0;
			 
			RepeatingMode0 = 1;
			RepeatingMode1 = 0;
			MatchingTableNo = "";
			foreach (var kvItem in ParseParameterText(inputParameter))
				try
				{
					if (kvItem.Key == ItemRequired)
					{
						Required = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemDisplayString)
					{
						DisplayStringValue = kvItem.Value;
					}
					else if (kvItem.Key == ItemBackgroundColor)
					{
						BackColorValue = ColorToString(kvItem.Value);
					}
					else if (kvItem.Key == ItemFontPriority)
					{
						// Priority 1 selects TextMode0 and 2 selects TextMode1; any other number,
						// for example 0 or 5, selects TextMode2, which the getter writes back as
						// priority 0.
						var value = int.Parse(kvItem.Value);
						if (value == 1)
						{
							TextMode0 = 1;
							TextMode1 = 0;
							TextMode2 = 0;
						}
						else if (value == 2)
						{
							TextMode0 = 0;
							TextMode1 = 1;
							TextMode2 = 0;
						}
						else
						{
							TextMode0 = 0;
							TextMode1 = 0;
							TextMode2 = 1;
						}
					}
					else if (kvItem.Key == ItemLines)
					{
						// Lines and ButtonLines both take the same value; the getter writes only
						// ButtonLines, and only when TextMode2 is chosen.
						Lines = int.Parse(kvItem.Value);
						ButtonLines = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemIsNumeric)
					{
						IsNumeric = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemDefaultCamera)
					{
						// Only 1 selects the front camera; 0 or any other number keeps the rear
						// camera, and a non-numeric value leaves the pair as it was.
						if (int.Parse(kvItem.Value) == 1)
						{
							RearCamera = 0;
							FrontCamera = 1;
						}
						else
						{
							RearCamera = 1;
							FrontCamera = 0;
						}
					}
					else if (kvItem.Key == ItemAlign)
					{
						// Horizontal alignment is kept as the raw text, while vertical alignment
						// is decoded below.
						AlignValue = kvItem.Value;
					}
					else if (kvItem.Key == ItemVerticalAlignment)
					{
						// "0" is Top and "2" is Bottom; "1", an empty value or anything else falls
						// back to Center.
						if (kvItem.Value == "0")
							VerticalAlignValue = "Top";
						else if (kvItem.Value == "2")
							VerticalAlignValue = "Bottom";
						else
							VerticalAlignValue = "Center";
					}
					else if (kvItem.Key == ItemFont)
					{
						FontValue = kvItem.Value;
					}
					else if (kvItem.Key == ItemFontSize)
					{
						FontSizeValue = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemWeight)
					{
						WeightValue = kvItem.Value;
					}
					else if (kvItem.Key == ItemColor)
					{
						ColorValue = ColorToString(kvItem.Value);
					}
					else if (kvItem.Key == ItemEnableAutoFontSize)
					{
						EnableAutoFontSize = int.Parse(kvItem.Value);
					}
					else if (kvItem.Key == ItemLocked)
						LockedValue = kvItem.Value;
				}
				catch
				{
					// ignored
				}
		}

		public string DisplayStringValue { get; set; }

		public string BackColorValue { get; set; }

		public int TextMode0 { get; set; }

		public int TextMode1 { get; set; }
		public int TextMode2 { get; set; }
		public int ButtonLines { get; set; }
		
		public int IsNumeric { get; set; }

		public int RearCamera { get; set; }

		public int FrontCamera { get; set; }

		public string AlignValue { get; set; }

		public string VerticalAlignValue { get; set; }

		public string FontValue { get; set; }

		public int FontSizeValue { get; set; }

		public string ColorValue { get; set; }

		public string WeightValue { get; set; }

		public int EnableAutoFontSize { get; set; }
		
		public string BarcodeTypeValue { get; set; }
		
		public string UnmatchedDataTableBarcodeTypeValue { get; set; }

		public string OutputTableNo { get; set; }

		public int OrientationRow { get; set; }

		public int OrientationColumn { get; set; }

		public int RepeatingMode0 { get; set; }

		public int RepeatingMode1 { get; set; }

		public string MatchingTableNo { get; set; }

		public override string ParameterText
		{
			get
			{
				var vAlign = "";
				// Codes run 0, 1, 2 for Top, Center and Bottom; an unrecognised name is written as
				// an empty code, which the setter reads back as Center.
				if (VerticalAlignValue == "Top") vAlign = "0";
				else if (VerticalAlignValue == "Center") vAlign = "1";
				else if (VerticalAlignValue == "Bottom") vAlign = "2";

				var lines = "";
				var fontPriority = 1;
				
				if (TextMode2 == 1)
				{
					lines = ButtonLines.ToString();
					fontPriority = 0;
				}
				else if (TextMode0 == 1)
				{
					fontPriority = 1;
				}
				else if(TextMode1 == 1)
				{
					fontPriority = 2; 
				}
				
				// The table, barcode and repeating settings are not among these pairs, so they are
				// lost when the text is written and read again; DefaultCamera is 1 for the front
				// camera, and FontSize is repeated as DefaultFontSize.
				return MakeParameterText(ItemRequired, Required, ItemDisplayString, DisplayStringValue,
					ItemBackgroundColor, BackColorValue, ItemFontPriority, fontPriority, ItemLines, lines,
					ItemIsNumeric, IsNumeric, ItemDefaultCamera, FrontCamera,
					ItemAlign, AlignValue, ItemVerticalAlignment, vAlign, ItemFont, FontValue,
					ItemFontSize, FontSizeValue, ItemDefaultFontSize, FontSizeValue, ItemWeight, WeightValue,
					ItemColor, ColorValue, ItemEnableAutoFontSize, EnableAutoFontSize, ItemLocked, LockedValue);
			}
			set
			{
				// Uses the same mapping as the constructor, but applies it to the current values
				// without resetting them to defaults first.
				foreach (var kvItem in ParseParameterText(value))
					try
					{
						if (kvItem.Key == ItemRequired)
						{
							Required = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemDisplayString)
						{
							DisplayStringValue = kvItem.Value;
						}
						else if (kvItem.Key == ItemBackgroundColor)
						{
							BackColorValue = ColorToString(kvItem.Value);
						}
						else if (kvItem.Key == ItemFontPriority)
						{
							var fpValue = int.Parse(kvItem.Value);
							if (fpValue == 1)
							{
								TextMode0 = 1;
								TextMode1 = 0;
								TextMode2 = 0;
							}
							else if(fpValue == 2)
							{
								TextMode0 = 0;
								TextMode1 = 1;
								TextMode2 = 0;
							}
							else
							{
								TextMode0 = 0;
								TextMode1 = 0;
								TextMode2 = 1;
							}
						}
						else if (kvItem.Key == ItemLines)
						{
							Lines = int.Parse(kvItem.Value);
							ButtonLines = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemIsNumeric)
						{
							IsNumeric = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemDefaultCamera)
						{
							if (int.Parse(kvItem.Value) == 1)
							{
								RearCamera = 0;
								FrontCamera = 1;
							}
							else
							{
								RearCamera = 1;
								FrontCamera = 0;
							}
						}
						else if (kvItem.Key == ItemAlign)
						{
							AlignValue = kvItem.Value;
						}
						else if (kvItem.Key == ItemVerticalAlignment)
						{
							if (kvItem.Value == "0")
								VerticalAlignValue = "Top";
							else if (kvItem.Value == "2")
								VerticalAlignValue = "Bottom";
							else
								VerticalAlignValue = "Center";
						}
						else if (kvItem.Key == ItemFont)
						{
							FontValue = kvItem.Value;
						}
						else if (kvItem.Key == ItemFontSize)
						{
							FontSizeValue = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemWeight)
						{
							WeightValue = kvItem.Value;
						}
						else if (kvItem.Key == ItemColor)
						{
							ColorValue = ColorToString(kvItem.Value);
						}
						else if (kvItem.Key == ItemEnableAutoFontSize)
						{
							EnableAutoFontSize = int.Parse(kvItem.Value);
						}
						else if (kvItem.Key == ItemLocked)
							LockedValue = kvItem.Value;
					}
					catch
					{
						// ignored
					}
			}
		}

		public override ClusterType ClusterType => global::LibConMas.ImageDb.ClusterType.EdgeOCR;
	}
	
	/// <summary>
	/// Holds only constants: three image-size modes numbered 0 to 2 and four size values; an
	/// instance carries no state.
	/// </summary>
	public class FreeDraw
	{
		public const int IMAGE_SIZE_MODE_CLUSTER = 0;
		public const int IMAGE_SIZE_MODE_ORIGINAL = 1;
		public const int IMAGE_SIZE_MODE_CUSTOM = 2;

		/// <summary>
		/// The preset sizes halve in steps, 1280 to 640 to 320, and the custom default of 800 lies
		/// between the large and middle sizes.
		/// </summary>
		public const int IMAGE_SIZE_LARGE = 1280;
		public const int IMAGE_SIZE_MIDDLE = 640;
		public const int IMAGE_SIZE_SMALL = 320;
		public const int IMAGE_SIZE_CUSTOM_DEFAULT = 800;

		public FreeDraw()
		{
		}
	}
}
