using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Infragistics.Documents.Core.MsoCrypto;
using Infragistics.Documents.Excel.Serialization.BIFF8;
using ERI=Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Constant=Infragistics.Documents.Excel.FormulaUtilities.Constants.Constant;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.StructuredStorage.FileTypes;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;
using Infragistics.Documents.Excel.Serialization.BIFF8.OBJRecords;

using DrawingColor=System.Drawing.Color;
using DrawingFont=System.Drawing.Font;
using DrawingSize=System.Drawing.Size;
using DrawingPoint=System.Drawing.Point;
using DrawingRectangle=System.Drawing.Rectangle;
using DrawingImage=System.Drawing.Image;
using DrawingImageFormat=System.Drawing.Imaging.ImageFormat;
using Infragistics.Documents.Core.Packaging;

namespace Infragistics.Documents.Excel.Serialization
{
	#region WorkbookLoadManagerExcel2003

	/// <summary>
	/// An object that manages loading a <see cref="Workbook"/> in a BIFF8 format from a stream.
	/// </summary>
	internal class WorkbookLoadManagerExcel2003 : WorkbookLoadManager
	{
		#region Member Variables

		private bool _areAllNamedReferencesLoaded;
		private readonly Dictionary<WorksheetShapeGroup, DrawingRectangle> _childBoundsInEmusByGroupShape;

		// key: dxf style index; value: list of cell format references in workbook.
		private readonly Dictionary<int, List<WorksheetCellFormatData>> _childrenXfsByStyleId;
		private WorkbookSerializationDataExcel2003 _commonData;
		private ExternalWorkbookReference _currentExternalWorkbookReference;
		private WorksheetReferenceExternal _currentExternalWorksheetReference;
		private WorksheetRow _currentRowForLoadingCellValues;
		private List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.DXFRecordInfo> _deferredDXFRecords;
		private long? _deferredExtSstRecordPosition;
		private List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FONTRecordInfo> _deferredFONTRecords;
		private long? _deferredSstRecordPosition;
		private List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.STYLEEXTRecordInfo> _deferredSTYLEEXTRecords;
		private List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.STYLERecordInfo> _deferredSTYLERecords;
		private List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.XFEXTRecordInfo> _deferredXFEXTRecords;
		private List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.XFRecordInfo> _deferredXFRecords;
		private readonly Dictionary<Infragistics.Documents.Excel.FormulaUtilities.Tokens.NameToken, int> _indexToNameRecordByNameToken;
		private bool _isVerifyingFormatsLoaded;
		private bool _ignoreXfExtData;
		private List<WorksheetCellComment> _loadedComments;
		private List<WorkbookStyle> _loadedStyles;
		private readonly ResolveNamedReferenceVisitor _nameReferenceResolver;
		private readonly IPackageFactory _packageFactory;
		private readonly Dictionary<WorksheetCellAddress, ExcelCalcValue> _pendingSharedFormulaRoots;
		private WorksheetRow[] _rowsInLoadingBlock;
		private readonly Dictionary<WorksheetCellAddress, Formula> _sharedFormulasInCurrentWorksheet;
		private readonly BinaryReader _workbookStreamReader;
		private readonly Dictionary<int, ushort> _worksheetIdsByIndex;
		#endregion //Member Variables

		#region Constructor

		public WorkbookLoadManagerExcel2003(Workbook workbook, Stream workbookStream, string filePath, WorkbookLoadOptions loadOptions)
			: base(workbook, filePath)
		{
			this._packageFactory = loadOptions.PackageFactoryResolved;
			this._childBoundsInEmusByGroupShape = new Dictionary<WorksheetShapeGroup, DrawingRectangle>();
			this._childrenXfsByStyleId = new Dictionary<int, List<WorksheetCellFormatData>>();
			this._indexToNameRecordByNameToken = new Dictionary<Infragistics.Documents.Excel.FormulaUtilities.Tokens.NameToken, int>();
			this._nameReferenceResolver = new ResolveNamedReferenceVisitor(this);
			this._pendingSharedFormulaRoots = new Dictionary<WorksheetCellAddress, ExcelCalcValue>();
			this._sharedFormulasInCurrentWorksheet = new Dictionary<WorksheetCellAddress, Infragistics.Documents.Excel.FormulaUtilities.Formula>();
			this._worksheetIdsByIndex = new Dictionary<int, ushort>();

			this._commonData = new WorkbookSerializationDataExcel2003(workbookStream);

			this._workbookStreamReader = new BinaryReader(this._commonData.WorkbookStream);

		}
		#endregion // Constructor

		#region Base Class Overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.CurrentRecordStream != null)
				{
					this.CurrentRecordStream.Dispose();
					this.CurrentRecordStream = null;
				}

				if (this._workbookStreamReader != null)
				{
					this._workbookStreamReader.Close();
				}

				this.WorkbookStream.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets the loaded <see cref="WorksheetCellFormatData"/> that corresponds to the workbook's default Normal style.
		/// </summary>
		public override WorksheetCellFormatData GetLoadedDefaultCellFormat()
		{
			if (this.Formats.Count <= 15) return null;

			return this.Formats[15];
		}

		/// <summary>
		/// Loads a <see cref="Workbook"/>.
		/// </summary>
		protected override void LoadCore()
		{
			long xfStreamPosition = -1;
			long endStreamPosition = this.WorkbookStream.Length - 2;

			while (this.WorkbookStream.Position <= endStreamPosition)
			{
				long currentStreamPosition = this.WorkbookStream.Position;
				using (new Biff8RecordStream(this))
				{
					// Done
					if (this.CurrentRecordStream.RecordType == BIFF8RecordType.End)
						break;

					if (xfStreamPosition < 0)
					{
						if (this.CurrentRecordStream.RecordType == BIFF8RecordType.XF)
							xfStreamPosition = currentStreamPosition;
					}
					else if (this.XfRecordData == null && this.CurrentRecordStream.RecordType != BIFF8RecordType.XF)
						this._commonData.CacheXFRecordData(xfStreamPosition);

                    this.LoadCurrentRecord();
				}
			}

			this.ProcessLoadedShapeIds();
		}

		public override void OnAfterLoadGlobalSettings()
		{
			base.OnAfterLoadGlobalSettings();

			// Now that we do not verify the formulas until after the global settings and workbook references finish loading,
			// use a flag here to indicate all the information is present.
			this._areAllNamedReferencesLoaded = true;

			// We now have to resolve the named references after the global settings are loaded, because the named references in 
			// internal and external workbooks are loaded a the same time now.
			foreach (NamedReferenceBase namedRef in this.Workbook.CurrentWorkbookReference.NamedReferences)
			{
				if (namedRef.FormulaInternal != null)
					this.ResolveCachedNamedRecordIndexes(namedRef.FormulaInternal);
			}

			if (this.Workbook.ExternalWorkbooks != null)
			{
				foreach (ExternalWorkbookReference extWorkbook in this.Workbook.ExternalWorkbooks.Values)
				{
					foreach (NamedReferenceBase namedRef in extWorkbook.NamedReferences)
					{
						if (namedRef.FormulaInternal != null)
							this.ResolveCachedNamedRecordIndexes(namedRef.FormulaInternal);
					}
				}
			} 
			this._indexToNameRecordByNameToken.Clear();
		}

		#endregion // Base Class Overrides

		#region Public Methods

		/// <summary>
		/// Used when loading drawing records. Gets the child bounds in EMUs.
		/// </summary>
		/// <param name="group">The group to get the bounds for.</param>
		public DrawingRectangle GetGroupShapeChildBoundsInEmus(WorksheetShapeGroup group)
		{
			DrawingRectangle bounds;
			this._childBoundsInEmusByGroupShape.TryGetValue(group, out bounds);
			return bounds;
		}


		/// <summary>
		/// Gets the <see cref="WorkbookStyle"/> object at an index corresponding to a specific style.
		/// </summary>
		/// <param name="styleIndex">The index of the style to get.</param>
		/// <returns>The <see cref="WorkbookStyle"/> object at the specified index.</returns>
		public WorkbookStyle GetLoadedStyle(int styleIndex)
		{
			
			if (styleIndex == -1)
				return null;

			if (styleIndex >= 0 && styleIndex < this.LoadedStyles.Count)
				return this.LoadedStyles[styleIndex];

			return null;
		}

		/// <summary>
		/// Gets the open password in unicode.
		/// </summary>
		/// <returns>The open password in unicode.</returns>
		public byte[] GetOpenPasswordUnicode()
		{
			if (this.Workbook.HasOpenPassword)
				return this.Workbook.GetOpenPasswordUnicode();

			return Encoding.Unicode.GetBytes("VelvetSweatshop");
		}

		/// <summary>
		/// Gets the existing <see cref="WorksheetRow"/> from a <see cref="Worksheet"/>, if it is already loaded.
		/// This method cannot be used to create new rows.
		/// </summary>
		/// <param name="worksheet">The <see cref="Worksheet"/> whose row is being retrieved.</param>
		/// <param name="rowIndex">The index of the row being retrieved.</param>
		public WorksheetRow GetRow(Worksheet worksheet, int rowIndex)
		{
			// We know rows will be loaded in a sequential order, so if we're loading the same row
			// that we loaded on the last iteration, don't bother seeing if it's in the rows we're
			// loading because we know it's not.  This optimization saves us a lot of time later on
			// when we check to see if the cell values object is already used by a row in our
			// cache, because we can just return the same row we returned the last time so we
			// don't need to perform the check.
			if (this._currentRowForLoadingCellValues != null &&
				this._currentRowForLoadingCellValues.Index == rowIndex && 
			    this._currentRowForLoadingCellValues.Worksheet == worksheet)
				return this._currentRowForLoadingCellValues;

			WorksheetRow row = null;
			if (this._rowsInLoadingBlock != null)
			{
				WorksheetRow firstRowInBlock = this._rowsInLoadingBlock[0];
				if (firstRowInBlock != null)
				{
					int indexInRowsArray = rowIndex - firstRowInBlock.Index;
					if (0 <= indexInRowsArray && indexInRowsArray < this._rowsInLoadingBlock.Length)
						row = this._rowsInLoadingBlock[indexInRowsArray];
				}
			}

			// If the row is not in our current DEFAULT cell block, we still need to return a row, so get a new 
			// row, or the row for the index if one already exists.
			if (row == null)
			{
				row = worksheet.Rows[rowIndex];
				this._currentRowForLoadingCellValues = row;
			}

			return row;
		}

		/// <summary>
		/// Sees if a the specified stream contains a BIFF8 workbook and if it is encrypted. Returns true if so, otherwise false.
		/// </summary>
		/// <returns>Wether the stream is a workbook stream encrypted with a password.</returns>
		public static bool IsWorkbookEncrypted(Stream biff8WorkbookStream)
		{

			if (biff8WorkbookStream == null)
				return false;

			using (BinaryReader workbookStreamReader = new BinaryReader(biff8WorkbookStream))
			{
				if (!(biff8WorkbookStream.Length > 4 + biff8WorkbookStream.Position))
					return false;

				ushort recordType = workbookStreamReader.ReadUInt16();

				// BOF record must be the first record
				if (recordType != 0x0809)
					return false;

				// Get the size of the BOF record
				ushort boFVersion = workbookStreamReader.ReadUInt16();

				// Move to the next record
				biff8WorkbookStream.Position += boFVersion;

				if (!(biff8WorkbookStream.Length > 4 + biff8WorkbookStream.Position))
					return false;

				// Get the next record type & determine if it is an encrypted file
				ushort recordType2 = workbookStreamReader.ReadUInt16();

				if (recordType2 == 0x0086) // This record will appear just after this BOF for some workbooks
				{
					ushort recordLength = workbookStreamReader.ReadUInt16();

					// Peek at the next record
					biff8WorkbookStream.Position += recordLength;

					if (!(biff8WorkbookStream.Length > 4 + biff8WorkbookStream.Position))
						return false;

					recordType2 = workbookStreamReader.ReadUInt16();
				}

				return (recordType2 == 0x002F); // 0x2F must be returned if this is an encrypted file
			}
		}

		/// <summary>
		/// Loads an <see cref="ArrayFormula"/> from a block of data in the load manager's current record and updates the data index past the end of the loaded area.
		/// </summary>
		/// <param name="data">The data in the load manager's current record.</param>
		/// <param name="dataIndex">The index to the array formula data in the specified data.</param>
		/// <returns>The formula that was loaded.</returns>
		public ArrayFormula LoadArrayFormula(ref byte[] data, ref int dataIndex)
		{
			return (ArrayFormula)this.LoadFormula(FormulaType.ArrayFormula, ref data, ref dataIndex);
		}

		/// <summary>
		/// Loads the current record from the load manager's <see cref="WorkbookSerializationManager.CurrentRecordStream"/>.
		/// </summary>
		public void LoadCurrentRecord()
		{
			Biff8RecordStream curStream = this.CurrentRecordStream;
			Biff8RecordBase record = this._commonData.GetBiffRecord(curStream.RecordType);
			if (record == null)
				return;

			this.LoadRecordHelper(record);
		}

		/// <summary>
		/// Loads RC4 Encryption encryption into information classes
		/// </summary>
		public void LoadRC4CryptoAPIEncryptionStream(Stream encryptionStream, DocumentSummaryInformation documentSummaryInformation, SummaryInformation summaryInformation)
		{
			if (encryptionStream == null)
				return;

			InPlaceRC4CryptoAPIEncryptionTransform transform = this.ReadRecordTransform as InPlaceRC4CryptoAPIEncryptionTransform;
			if (transform == null)
				return;

			
			int dataIndex;
			byte[] data;
			using (BinaryReader reader = new BinaryReader(encryptionStream))
			{
				data = reader.ReadBytes(8);
				transform.Transform(data, 0);

				// What I am doing here is initializing some records that the transform will read (special case above).
				// What this allows is for all of the streams after this first one to be properly encrypted in the correct manner.
				UInt32 offset = BitConverter.ToUInt32(data, 0);

				encryptionStream.Position = offset;

				data = reader.ReadBytes((int)(encryptionStream.Length - encryptionStream.Position));

				transform.Transform(data, 0);

				// Actual records being loaded now
				dataIndex = 0;
				UInt32 numberOfSummaryRecords = Utilities.GetUInt32(data, ref dataIndex);

				for (int i = 0; i < (int)numberOfSummaryRecords; i++)
				{
					UInt32 recordOffset = Utilities.GetUInt32(data, ref dataIndex);
					UInt32 recordLength = Utilities.GetUInt32(data, ref dataIndex);
					
					UInt16 blockNumber = Utilities.GetUInt16(data, ref dataIndex);

					byte reserved1 = Utilities.GetByte(data, ref dataIndex);
					byte recordType = Utilities.GetByte(data, ref dataIndex);

					bool isSummaryInformationRecord = (recordType & 0x1) == 0x1;

					UInt32 reserved2 = Utilities.GetUInt32(data, ref dataIndex);

					// Get record name from here, offset in record must equal dataIndex at this point to remain compatible with other parsing routines.

					int startOffsetInDataArray = dataIndex;

					UInt16 b1, b2;
					do
					{
						b1 = Utilities.GetByte(data, ref dataIndex);
						b2 = Utilities.GetByte(data, ref dataIndex);

					} while (b1 != 0 || b2 != 0);
					
					int countOfOctetChars = (dataIndex - startOffsetInDataArray) - 2;
					string partName = System.Text.Encoding.Unicode.GetString(data, startOffsetInDataArray, countOfOctetChars);

					reader.BaseStream.Position = recordOffset;

					byte[] recordData = reader.ReadBytes((int)recordLength);

					transform.Transform(recordData, blockNumber);

					// I am filling memory streams here, so if any session information is requested, it will be in those memory streams.
					using (MemoryStream memoryStream = new MemoryStream(recordData))
					{
						if (isSummaryInformationRecord)
						{
							switch (partName)
							{
							case "\x05SummaryInformation":
									((InformationBase)summaryInformation).Load(memoryStream);
								break;

							case "\x05DocumentSummaryInformation":
									((InformationBase)documentSummaryInformation).Load(memoryStream);
								break;

							default:
									this.Workbook.CacheAdditionalStructuredStorageFile(partName, memoryStream);
								break;
							}
						}
					}
				}
			}

			

		}
		/// <summary>
		/// Loads formula data from the next <see cref="Infragistics.Documents.Excel.Serialization.BIFF8.Biff8RecordStream.RPNTokenArraySize"/> bytes of the load manager's current record and updates the data index past the end of the loaded area.
		/// </summary>
		/// <param name="type">The <see cref="Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FormulaType"/> of the formula to be loaded.</param>
		/// <param name="data">The data in the load manager's current record.</param>
		/// <param name="dataIndex">The index to the formula data in the specified data.</param>
		/// <returns>The formula that was loaded.</returns>
		public Formula LoadFormula(Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FormulaType type, ref byte[] data, ref int dataIndex)
		{
			ushort rpnTokenArraySize = this.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);

			Formula formula = Formula.CreateFormula(this.Workbook.CellReferenceMode, type);

			this.LoadFormulaData(formula, rpnTokenArraySize, ref data, ref dataIndex);

			return formula;
		}

		/// <summary>
		/// Loads formula data from the next <see cref="Infragistics.Documents.Excel.Serialization.BIFF8.Biff8RecordStream.RPNTokenArraySize"/> bytes of the load manager's current record and updates the data index past the end of the loaded area.
		/// </summary>
		/// <param name="type">The <see cref="Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FormulaType"/> of the formula to be loaded.</param>
		/// <param name="rpnTokenArraySize">The number of bytes that will be read that make up the formula information.</param>
		/// <param name="data">The data in the load manager's current record.</param>
		/// <param name="dataIndex">The index to the formula data in the specified data.</param>
		/// <returns>The formula that was loaded.</returns>
		public Formula LoadFormula(Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FormulaType type, ushort rpnTokenArraySize, ref byte[] data, ref int dataIndex)
		{
			if (rpnTokenArraySize == 0)
				return null;

			Formula formula = Formula.CreateFormula(this.Workbook.CellReferenceMode, type);

			this.LoadFormulaData(formula, rpnTokenArraySize, ref data, ref dataIndex);

			return formula;
		}

		/// <summary>
		/// Called when ending the loading of a <see cref="DBCellRecord"/>.
		/// </summary>
		public void OnDBCellRecordLoaded()
		{
			this._rowsInLoadingBlock = null;
		}

		/// <summary>
		/// Updates the load manager's <see cref="CurrentRecordStream"/> when a record has finished loading.
		/// </summary>
		/// <param name="stream">The record stream that was loaded.</param>
		public void OnRecordLoaded(Biff8RecordStream stream)
		{
			this.CurrentRecordStream = stream.ParentStream;
		}

		public void OnRecordLoading(Biff8RecordStream stream)
		{
			if (this.CurrentRecordStream != null)
				this.CurrentRecordStream.AddSubStream(stream);

			this.CurrentRecordStream = stream;
		}

		/// <summary>
		/// Called when a row is finished beling loaded.
		/// </summary>
		/// <param name="row">The row that was successfully loaded.</param>
		public void OnRowLoaded(WorksheetRow row)
		{
			WorksheetRow firstRowInBlock;

			// The first row that gets here can be any row in a given block, so we can't assume that the
			// first row in the block will be the first row that gets here.  This array will store the rows
			// and then the array will be cleared when the next DBCellRecord is loaded and indicates that
			// the next block has been read.
			if (this._rowsInLoadingBlock == null)
				this._rowsInLoadingBlock = new WorksheetRow[32];

			firstRowInBlock = this._rowsInLoadingBlock[0];
			if (firstRowInBlock == null)
				this._rowsInLoadingBlock[0] = row;
			else
			{
				int indexInRowsArray = row.Index - firstRowInBlock.Index;
				if (0 <= indexInRowsArray && indexInRowsArray < this._rowsInLoadingBlock.Length)
					this._rowsInLoadingBlock[indexInRowsArray] = row;
			}
		}

		/// <summary>
		/// Updates the <see cref="WorkbookSerializationManager.CurrentExternalWorksheetReference"/> when a record with an
		/// external worksheet index in the serialization manager's current record stream is about to be loaded.
		/// </summary>
		public void PrepareForDataFromExternalWorkbook(ExternalWorkbookReference workbookReference)
		{
			this._currentExternalWorkbookReference = workbookReference;
		}

		/// <summary>
		/// Updates the <see cref="WorkbookSerializationManager.CurrentExternalWorksheetReference"/> when a record with an
		/// external worksheet index in the serialization manager's current record stream is about to be loaded.
		/// </summary>
		public void PrepareForDataFromExternalWorksheetIndex(int index)
		{
			if (this._currentExternalWorkbookReference != null)
			{
				WorksheetReference worksheetRef = this._currentExternalWorkbookReference.GetWorksheetReference(index);
				this._currentExternalWorksheetReference = (WorksheetReferenceExternal)worksheetRef;
			}
			else
				this._currentExternalWorksheetReference = null;
		}


		/// <summary>
		/// Used when loading drawing records. Sets the child bounds in EMUs.
		/// </summary>
		public void SetGroupShapeChildBoundsInEmus(WorksheetShapeGroup group, DrawingRectangle childBounds)
		{
			this._childBoundsInEmusByGroupShape[group] = childBounds;
		}

		/// <summary>
		/// When a <see cref="WorksheetReferenceExternal"/> is in a <see cref="CurrentWorkbookReference"/>,
		/// Excel changes the name of the <see cref="WorksheetReferenceExternal"/> every time the worksheet's
		/// name is changed with respect to the worksheet's name in the CurrentWorkbookReference.  This method
		/// makes sure we properly rename our worksheet.
		/// </summary>
		public void UpdateWorksheetReferenceInCurrentWorkbook(Worksheet worksheet)
		{
			foreach (WorkbookReferenceBase workbookReference in this.WorkbookReferences)
			{
				CurrentWorkbookReference currentWorkbookRef = workbookReference as CurrentWorkbookReference;
				if (currentWorkbookRef != null)
				{
					currentWorkbookRef.UpdateWorksheetReference(worksheet);
				}
			}
		}
		
		public void VerifyFormatsLoaded()
		{
			if (this._isVerifyingFormatsLoaded == true)
				return;

			this._isVerifyingFormatsLoaded = true;

			if (this._deferredFONTRecords != null)
			{
				for (int i = 0; i < this._deferredFONTRecords.Count; i++)
					FONTRecord.LoadHelper(this, this._deferredFONTRecords[i]);
				this._deferredFONTRecords = null;
			}

			if (this._deferredXFRecords != null)
			{
				for (int i = 0; i < this._deferredXFRecords.Count; i++)
					XFRecord.LoadHelper(this, this._deferredXFRecords[i]);
				this._deferredXFRecords = null;
			}

			if (this._deferredXFEXTRecords != null)
			{
				for (int i = 0; i < this._deferredXFEXTRecords.Count; i++)
					XFEXTRecord.LoadHelper(this, this._deferredXFEXTRecords[i]);
				this._deferredXFEXTRecords = null;
			}


			if (this._deferredDXFRecords != null)
			{
				for (int i = 0; i < this._deferredDXFRecords.Count; i++)
					DXFRecord.LoadHelper(this, this._deferredDXFRecords[i]);
				this._deferredDXFRecords = null;
			}

			if (this._deferredSTYLERecords != null)
			{
				for (int i = 0; i < this._deferredSTYLERecords.Count; i++)
					STYLERecord.LoadHelper(this, this._deferredSTYLERecords[i]);
				this._deferredSTYLERecords = null;
			}

			if (this._deferredSTYLEEXTRecords != null)
			{
				for (int i = 0; i < this._deferredSTYLEEXTRecords.Count; i++)
					STYLEEXTRecord.LoadHelper(this, this._deferredSTYLEEXTRecords[i]);
				this._deferredSTYLEEXTRecords = null;
			}

			if (this._deferredSstRecordPosition != null)
			{
				this.LoadRecordDataAt(this._deferredSstRecordPosition.Value);
				this._deferredSstRecordPosition = null;
			}

			if (this._deferredExtSstRecordPosition != null)
			{
				this.LoadRecordDataAt(this._deferredExtSstRecordPosition.Value);
				this._deferredExtSstRecordPosition = null;
			}

			this._isVerifyingFormatsLoaded = false;
		} 
		#endregion //Public Methods

		#region Private Methods

		private void GetShapeIdsAndRadioButtons(WorksheetShapeCollection shapes, Dictionary<ushort, WorksheetShape> shapeByObjIds, List<FtRboData> radioButtons)
		{
			foreach (WorksheetShape shape in shapes)
			{
				WorksheetShapeGroup shapeGroup = shape as WorksheetShapeGroup;
				if (shapeGroup != null)
					this.GetShapeIdsAndRadioButtons(shapeGroup.Shapes, shapeByObjIds, radioButtons);

				if (shape.Obj != null && shape.Obj.Cmo != null)
				{
					shapeByObjIds[shape.Obj.Cmo.Id] = shape;

					if (shape.Obj.RadioButton != null)
						radioButtons.Add(shape.Obj.RadioButton);
				}
			}
		}
		private void LoadFormulaData(Formula formula, ushort rpnTokenArraySize, ref byte[] data, ref int dataIndex)
		{
			formula.IsSharedFormula = formula.Type == FormulaType.SharedFormula;

			if (rpnTokenArraySize == 0)
				return;

			int end = dataIndex + rpnTokenArraySize;
			bool hasAddInFunction = false;
			FormulaContext context = new FormulaContext(this.Workbook, formula);

			bool isForExternalNamedReference = formula.Type == FormulaType.ExternalNamedReferenceFormula;
			LoadTokenVisitor visitor = LoadTokenVisitor.Initialize(context, this, isForExternalNamedReference, data, dataIndex);

			List<FormulaToken> tokens = new List<FormulaToken>();
			Biff8RecordStream stream = this.CurrentRecordStream;

			while (visitor.DataIndex < end)
			{
				// read the ptg
				byte ptg = stream.ReadByteFromBuffer(ref visitor.Data, ref visitor.DataIndex);

				FormulaToken token = FormulaToken.CreateToken(stream, ptg, ref visitor.Data, ref visitor.DataIndex);
				if (token == null)
					break;

				token.Accept(visitor);

				AttrTokenBase attrToken = token as AttrTokenBase;
				if (attrToken != null && attrToken.Volatile)
					formula.RecalculateAlways = true;

				FunctionVOperator functionVOp = token as FunctionVOperator;
				if (null != functionVOp)
				{
					// Add-in function
					if (functionVOp.Function.ID == 255)
						hasAddInFunction = true;
					// HYPERLINK
					else if (functionVOp.Function.ID == 359)
						formula.HasHyperlink = true;
				}

				tokens.Add(token);
			}

			formula.PostfixTokenList = tokens.ToArray();

			data = visitor.Data;
			dataIndex = visitor.DataIndex;
			visitor.Reset();

			// Make sure we loaded exactly the same number of bytes as rpnTokenArraySize
			if (dataIndex != end)
				dataIndex = end;

			LoadAdditionalDataTokenVisitor addDataVisitor = LoadAdditionalDataTokenVisitor.Initialize(context, this, data, dataIndex);
			addDataVisitor.VisitAll();

			if (formula.PostfixTokenList.Length == 1)
			{
				FormulaToken firstToken = formula.PostfixTokenList[0];
				if (firstToken is ExpToken || firstToken is TblToken)
				{
					formula.IsArrayOrSharedFormula = true;
					return;
				}
			}

			if (hasAddInFunction)
			{
				AddInFunctionResolver resolver = AddInFunctionResolver.Initialize(context);
				resolver.Evaluate();
			}
		}

		private void LoadRecordDataAt(long recordPosition)
		{
			long positionToReset = this.WorkbookStream.Position;
			this.WorkbookStream.Position = recordPosition;
			using (Biff8RecordStream stream = new Biff8RecordStream(this))
			{
				this.LoadRecordHelper(this._commonData.GetBiffRecord(stream.RecordType));
			}
			this.WorkbookStream.Position = positionToReset;
		}	

		// Records which cannot be encrypted are read without decrypting them.
		private void LoadRecordHelper(Biff8RecordBase record)
		{
			if (!record.CanBeEncrypted)
				this.CurrentRecordStream.Transform.SuspendTransformations();

			record.Load(this);

			if (!record.CanBeEncrypted)
				this.CurrentRecordStream.Transform.ResumeTransformations();
		}

		private void ProcessLoadedShapeIds()
		{
			// Add the ids of the OLE shapes to the collection of reserved obj ids in the workbook
			var shapeIdsToShape = new Dictionary<UInt16, WorksheetShape>();
			var radioButtons = new List<FtRboData>();

			foreach (Worksheet worksheet in this.Workbook.Worksheets)			
				this.GetShapeIdsAndRadioButtons(worksheet.Shapes, shapeIdsToShape, radioButtons);			

			foreach (var group in shapeIdsToShape)
			{
				UnknownShape unknown = group.Value as UnknownShape;
				if (unknown != null && unknown.IsOleShape)
					this.Workbook.ReservedObjIds.Add(group.Key);
			}

			// Now that all the RadioButtons have been loaded, we can match up the radio buttons which
			// are in the same GroupBox.  We couldn't have done this before, because we could potentially
			// have had GroupBoxes that appeared in the file after the RadioButtons, which would have
			// invalidated the data we were loading.
			for (int i = 0; i < radioButtons.Count; i++)
			{
				FtRboData radioButton = radioButtons[i];
				WorksheetShape nextShape;

				if (shapeIdsToShape.TryGetValue(radioButton.IdRadNext, out nextShape))
					radioButton.IdRadNextShape = nextShape;
			}
		}

		// The named references in internal and external bookbooks are loaded at the same time now, so we need separate
		// this into a separate step.
		private void ResolveCachedNamedRecordIndexes(Formula formula)
		{
			foreach (FormulaToken token in formula.PostfixTokenList)
			{
				NameToken nameToken = token as NameToken;
				if (nameToken == null)
					continue;

				int indexToNameRecord;
				if (this._indexToNameRecordByNameToken.TryGetValue(nameToken, out indexToNameRecord))
					nameToken.Accept(_nameReferenceResolver, indexToNameRecord);
			}
		}

		#endregion // Private Methods

		#region Properties

		#region Public Properties

		#region AreRecordsWaitingForAssociatedExtRecords

		public bool AreRecordsWaitingForAssociatedExtRecords
		{
			get
			{
				if (this._deferredXFRecords != null &&
					this._deferredXFRecords.Count != 0 &&
					(this._deferredXFEXTRecords == null || this._deferredXFEXTRecords.Count == 0))
				{
					return true;
				}

				if (this._deferredSTYLERecords != null &&
					this._deferredSTYLERecords.Count != 0 &&
					(this._deferredSTYLEEXTRecords == null || this._deferredSTYLEEXTRecords.Count == 0))
				{
					return true;
				}


				return false;
			}	
		}

		#endregion // AreRecordsWaitingForAssociatedExtRecords

		#region ChildrenXfsByStyleId

		/// <summary>
		/// Gets a dictionary used for restoring inheritence of custom formats.
		/// </summary>
		/// <value>key: dxf style index; value: list of cell format references in workbook.</value>
		public Dictionary<int, List<WorksheetCellFormatData>> ChildrenXfsByStyleId
		{
			get { return this._childrenXfsByStyleId; }
		}

		#region ContextStack

		/// <summary>
		/// Gets the <see cref="ContextStack"/>.
		/// </summary>
		public Infragistics.Documents.Core.ContextStack ContextStack
			{
			get { return this._commonData.ContextStack; }
			}
		#endregion // ContextStack



		#endregion // ChildrenXfsByStyleId 

		#region CurrentExternalWorksheetReference

		/// <summary>
		/// The <see cref="WorksheetReferenceExternal"/> for the current workbook reference. This gets
		/// cleared once the next REF or REFV record is loaded.
		/// </summary>
		public WorksheetReferenceExternal CurrentExternalWorksheetReference
		{
			get { return this._currentExternalWorksheetReference; }
		}

		#endregion CurrentExternalWorksheetReference

		#region CurrentRecordStream

		/// <summary>
		/// Gets the <see cref="Biff8RecordStream"/> for the record that is currently being loaded.
		/// </summary>
		public Biff8RecordStream CurrentRecordStream
		{
			get
			{
				return this._commonData.CurrentRecordStream;
			}

			private set
			{
				this._commonData.CurrentRecordStream = value;
			}
		}

		#endregion CurrentRecordStream

		#region DeferredDXFRecords

		/// <summary>
		/// Gets a collection of <see cref="DXFRecordInfo"/> objects for DXF records that have been
		/// loaded but not yet created into <see cref="FormatRunFont"/> objects.
		/// </summary>
		public List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.DXFRecordInfo> DeferredDXFRecords
		{
			get
			{
				if (this._deferredDXFRecords == null)
					this._deferredDXFRecords = new List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.DXFRecordInfo>();

				return this._deferredDXFRecords;
			}
		}

		#endregion // DeferredDXFRecords

		#region DeferredExtSstRecordPosition

		/// <summary>
		/// The position of the <see cref="ExtSSTRecord"/> data that has been loaded but not yet created.
		/// </summary>
		public long? DeferredExtSstRecordPosition
		{
			get { return this._deferredExtSstRecordPosition; }
			set { this._deferredExtSstRecordPosition = value; }
		}

		#endregion // DeferredExtSstRecordPosition

		#region DeferredFONTRecords

		/// <summary>
		/// Gets a collection of <see cref="FONTRecordInfo"/> objects for FONT records that have been loaded 
		/// but not yet created into <see cref="FormatRunFont"/> objects.
		/// </summary>
		public List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FONTRecordInfo> DeferredFONTRecords
		{
			get
			{
				if (this._deferredFONTRecords == null)
					this._deferredFONTRecords = new List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.FONTRecordInfo>();

				return this._deferredFONTRecords;
			}
		}

		#endregion // DeferredFONTRecords

		#region DeferredSstRecordPosition

		/// <summary>
		/// The position of the <see cref="SSTRecord"/> data that has been loaded but not yet created.
		/// </summary>
		public long? DeferredSstRecordPosition
		{
			get { return this._deferredSstRecordPosition; }
			set { this._deferredSstRecordPosition = value; }
		}

		#endregion // DeferredSstRecordPosition

		#region DeferredSTYLEEXTRecords

		/// <summary>
		/// Gets a collection of <see cref="STYLEEXTRecordInfo"/> objects for STYLEEXT records that have been loaded 
		/// but not yet created into <see cref="WorkbookStyle"/> objects.
		/// </summary>
		public List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.STYLEEXTRecordInfo> DeferredSTYLEEXTRecords
		{
			get
			{
				if (this._deferredSTYLEEXTRecords == null)
					this._deferredSTYLEEXTRecords = new List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.STYLEEXTRecordInfo>();

				return this._deferredSTYLEEXTRecords;
			}
		}

		#endregion // DeferredSTYLEEXTRecords

		#region DeferredSTYLERecords

		/// <summary>
		/// Gets a collection of <see cref="STYLERecordInfo"/> objects for STYLE records that have been loaded 
		/// but not yet created into <see cref="WorkbookStyle"/> objects.
		/// </summary>
		public List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.STYLERecordInfo> DeferredSTYLERecords
		{
			get
			{
				if (this._deferredSTYLERecords == null)
					this._deferredSTYLERecords = new List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.STYLERecordInfo>();

				return this._deferredSTYLERecords;
			}
		}

		#endregion // DeferredSTYLERecords

		#region DeferredXFEXTRecords

		/// <summary>
		/// Gets a collection of <see cref="XFEXTRecordInfo"/> objects for XFEXT records that have been loaded 
		/// but not yet associated with the appropriate XF record.
		/// </summary>
		public List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.XFEXTRecordInfo> DeferredXFEXTRecords
		{
			get
			{
				if (this._deferredXFEXTRecords == null)
					this._deferredXFEXTRecords = new List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.XFEXTRecordInfo>();

				return this._deferredXFEXTRecords;
			}
		}

		#endregion // DeferredXFEXTRecords

		#region DeferredXFRecords

		/// <summary>
		/// Gets a collection of <see cref="XFRecordInfo"/> objects for XF records that have been loaded but not yet 
		/// created into <see cref="WorksheetCellFormatData"/> objects.
		/// </summary>
		public List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.XFRecordInfo> DeferredXFRecords
		{
			get
			{
				if (this._deferredXFRecords == null)
					this._deferredXFRecords = new List<Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords.XFRecordInfo>();

				return this._deferredXFRecords;
			}
		}

		#endregion // DeferredXFRecords

		#region Formats

		/// <summary>
		/// A collection of <see cref="WorksheetCellFormatData"/> created from the loaded XF records.
		/// </summary>
		public List<WorksheetCellFormatData> Formats
		{
			get { return this._commonData.Formats; }
		}
		#endregion // Formats

		#region IgnoreXFExtData
		/// <summary>
		/// A bool that tells whether or not to ignore the XF EXT records.
		/// </summary>
		public bool IgnoreXfExtData
		{
			get { return this._ignoreXfExtData; }
			set { this._ignoreXfExtData = value; }
		} 
		#endregion // IgnoreXFExtData

		#region Images

		/// <summary>
		/// Gets all the loaded images in the workbook.
		/// </summary>
		public List<WorkbookSerializationDataExcel2003.ImageHolder> Images
		{
			get
			{
				return this._commonData.Images;
			}
		} 
		#endregion // Images

		#region IsWriteProtected

		/// <summary>
		/// Gets and sets a bool representing whether the workbook stream is write protected
		/// </summary>
		public bool IsWriteProtected { get; set; }
		#endregion // IsWriteProtected

		#region LoadedComments

		/// <summary>
		/// Gets a collection of all the comments that have been loaded.
		/// </summary>
		public List<WorksheetCellComment> LoadedComments
		{
			get
			{
				if (this._loadedComments == null)
					this._loadedComments = new List<WorksheetCellComment>();

				return this._loadedComments;
			}
		} 
		#endregion // LoadedComments

		#region LoadedStyles
		/// <summary>
		/// A collection of the loaded <see cref="WorkbookStyle"/> instances in the workbook.
		/// </summary>
		public List<WorkbookStyle> LoadedStyles
		{
			get
			{
				if (this._loadedStyles == null)
					this._loadedStyles = new List<WorkbookStyle>();

				return this._loadedStyles;
			}
		} 
		#endregion // LoadedStyles

		#region NextWorksheetIndex

		/// <summary>
		/// The index of the worksheet that will be loaded.
		/// </summary>
		public int NextWorksheetIndex { get; set; }

		#endregion NextWorksheetIndex
	
		#region PackageFactory

		/// <summary>
		/// Gets the <see cref="IPackageFactory"/> to use when loading the workbook.
		/// </summary>
		public Infragistics.Documents.Core.Packaging.IPackageFactory PackageFactory
		{
			get { return this._packageFactory; }
		}
		#endregion //PackageFactory

		#region PendingSharedFormulaRoots

		/// <summary>
		/// Contains a collection of root-level calculation values that are part of a shared
		/// formula that has not yet been fully loaded.  This collection is keyed on the
		/// cell address being loaded and should be cleaned out before a new worksheet is loaded.
		/// </summary>
		public Dictionary<WorksheetCellAddress, ExcelCalcValue> PendingSharedFormulaRoots
		{
			get { return this._pendingSharedFormulaRoots; }
		}

		#endregion //PendingSharedFormulaRoots

		#region ReadRecordTransform

		public Infragistics.Documents.Core.MsoCrypto.InPlaceTransform ReadRecordTransform { get; set; }
		#endregion // ReadRecordTransform

		#region SharedFormulasInCurrentWorksheet

		/// <summary>
		/// A collection of shared formulas that have been loaded in the current <see cref="Worksheet"/>.
		/// </summary>
		public Dictionary<WorksheetCellAddress, Infragistics.Documents.Excel.FormulaUtilities.Formula> SharedFormulasInCurrentWorksheet
		{
			get { return this._sharedFormulasInCurrentWorksheet; }
		}
		#endregion // SharedFormulasInCurrentWorksheet

		#region WorkbookStream

		/// <summary>
		/// A stream that contains a workbook in BIFF8 Binary format.
		/// </summary>
		public Stream WorkbookStream
		{
			get
			{
				return this._commonData.WorkbookStream;
			}
		} 
		#endregion // WorkbookStream

		#region WorkbookStreamReader

		/// <summary>
		/// Gets a <see cref="BinaryReader"/> used to read the <see cref="WorkbookStream"/>.
		/// </summary>
		public BinaryReader WorkbookStreamReader
		{
			get { return this._workbookStreamReader; }
		}
		#endregion //WorkbookStreamReader

		#region WorksheetIdsByIndex

		/// <summary>
		/// Gets a collection of <see cref="WorksheetRecord.WorksheetId"/>s keyed by the index of the worksheet.
		/// </summary>
		public Dictionary<int, ushort> WorksheetIdsByIndex
		{
			get { return this._worksheetIdsByIndex; }
		}
		#endregion // WorksheetIdsByIndex

		#region XfRecordData
		public byte[] XfRecordData
		{
			get { return this._commonData.XfRecordData; }
		}
		#endregion // XfRecordData

		#endregion // Public Properties

		#endregion // Properties

		#region Nested Tokens

		private class LoadAdditionalDataTokenVisitor : FormulaTokenVisitor
		{
			#region FormulaArrayToken

			[ThreadStatic]
			private static LoadAdditionalDataTokenVisitor _instance;

			public byte[] Data;
			public int DataIndex;
			private WorkbookLoadManagerExcel2003 _loadManager;

			private LoadAdditionalDataTokenVisitor()
			{
			}
			#endregion // FormulaArrayToken

			#region Methods
			#region Instance Methods
			public override void Reset()
			{
				this.Data = null;
				this.DataIndex = 0;
				this._loadManager = null;
				base.Reset();
			}
			#endregion // Instance Methods

			#region Implementation
			public override void VisitArrayToken(ArrayToken token)
			{
				Biff8RecordStream stream = this._loadManager.CurrentRecordStream;

				int data = stream.ReadByteFromBuffer(ref this.Data, ref this.DataIndex) + 1;
				int columns = stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex) + 1;

				token.Values = new Constant[data][];
				for (int i = 0; i < data; i++)
					token.Values[i] = new Constant[columns];

				for (int j = 0; j < columns; j++)
				{
					for (int i = 0; i < data; i++)
					{
						Constant constant = Constant.GetNextConstant(stream, ref this.Data, ref this.DataIndex);
						constant.Load(stream, ref this.Data, ref this.DataIndex);
						token.Values[i][j] = constant;
					}
				}
			}

			public override void VisitMemAreaOperator(MemAreaOperator token)
			{
				Biff8RecordStream stream = this._loadManager.CurrentRecordStream;

				ushort addressCount = stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				token.Ranges = new CellAddressRange[addressCount];

				for (int i = 0; i < addressCount; i++)
					token.Ranges[i] = stream.ReadFormulaCellAddressRangeFromBuffer(ref this.Data, ref this.DataIndex);
			}
			#endregion // Implementation

			#region Static Methods

			public static LoadAdditionalDataTokenVisitor Initialize(FormulaContext context, WorkbookLoadManagerExcel2003 loadManager, byte[] data, int dataIndex)
			{
				if (_instance == null)
					_instance = new LoadAdditionalDataTokenVisitor();

				_instance.Context = context;
				_instance.Data = data;
				_instance.DataIndex = dataIndex;
				_instance._loadManager = loadManager;

				return _instance;
			}
			#endregion // Static Methods

			#endregion // Methods
		}

		private class LoadTokenVisitor : FormulaTokenVisitor
		{
			#region Member Vars
			[ThreadStatic]
			private static LoadTokenVisitor _instance;

			public byte[] Data;
			public int DataIndex;

			private bool _isForExternalNamedReference;
			private WorkbookLoadManagerExcel2003 _loadManager;
			private BiffRecordStream _stream;

			#endregion // Member Vars
            
			#region Constructor

			private LoadTokenVisitor()
			{
			}

			#endregion // Constructor

			#region Methods

			#region Instance Methods

			public override void DefaultVisit(FormulaToken token)
			{
			}

			public override void Reset()
			{
				this.Data = null;
				this.DataIndex = 0;

				this._isForExternalNamedReference = false;
				this._loadManager = null;
				this._stream = null;

				base.Reset();
			}
			#endregion // Instance Methods

			#region Implementation

			#region Area3DToken

			public override void VisitArea3DToken(Area3DToken token)
			{
				token.WorksheetReference = this.Load3DData();
				this.VisitAreaToken(token);
			}

            #endregion // Area3DToken

            #region AreaErrToken

            public override void VisitAreaErrToken(AreaErrToken token)
            {
                this._stream.ReadBytesFromBuffer(8, ref this.Data, ref this.DataIndex);
            }

            #endregion // AreaErrToken

            #region AreaToken

            public override void VisitAreaToken(AreaToken token)
			{
				token.CellAddressRange = this._stream.ReadFormulaCellAddressRangeFromBuffer(ref this.Data, ref this.DataIndex);
			}

            #endregion // AreaToken

            #region ArrayToken

            public override void VisitArrayToken(ArrayToken token)
            {
                this._stream.ReadBytesFromBuffer(7, ref this.Data, ref this.DataIndex);
            }

            #endregion // ArrayToken

            #region AttrChooseToken

            public override void VisitAttrChooseToken(AttrChooseToken token)
			{
				ushort cch = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);

				for (int i = 0; i < cch; i++)
					this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);

				ushort wError = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

            #endregion // AttrChooseToken

            #region AttrIfToken

            public override void VisitAttrIfToken(AttrIfToken token)
			{
				ushort wff = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion //AttrIfToken

            #region AttrSkipToken

            public override void VisitAttrSkipToken(AttrSkipToken token)
			{
				ushort wff = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion //AttrSkipToken

            #region AttrSpaceToken

            public override void VisitAttrSpaceToken(AttrSpaceToken token)
			{
                token.WhitespaceType = (WhitespaceType)this._stream.ReadByteFromBuffer(ref this.Data, ref this.DataIndex);
                token.NumberOfWhitespaceChars = this._stream.ReadByteFromBuffer(ref this.Data, ref this.DataIndex);
			}

            #endregion // AttrSpaceToken
            
            #region AttrSumToken

            public override void VisitAttrSumToken(AttrSumToken token)
			{
				ushort wff = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion //AttrSumToken

            #region AttrVolatileToken

            public override void VisitAttrVolatileToken(AttrVolatileToken token)
			{
				ushort wff = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion //AttrVolatileToken

            #region BinaryOperatorToken

            public override void VisitBinaryOperatorToken(BinaryOperatorToken token)
            {
                // No extra data.
            }

			#endregion //BinaryOperatorToken

            #region BoolToken

            public override void VisitBoolToken(BoolToken token)
			{
				byte value = this._stream.ReadByteFromBuffer(ref this.Data, ref this.DataIndex);
				token.Value = value == 0 ? false : true;
			}

			#endregion // BoolToken

            #region ErrToken

            public override void VisitErrToken(ErrToken token)
			{
				token.Value = ErrorValue.FromValue(this._stream.ReadByteFromBuffer(ref this.Data, ref this.DataIndex));
			}

			#endregion // ErrToken

            #region ExpToken

            public override void VisitExpToken(ExpToken token)
			{
				int row = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				short column = this._stream.ReadInt16FromBuffer(ref this.Data, ref this.DataIndex);

                token.CellAddress = new CellAddress(row, false, column, false);
            }

            #endregion // ExpToken

            #region FunctionOperator

            public override void VisitFunctionOperator(FunctionOperator token)
			{
				token.Function = Function.GetFunction(this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex));

				// The function is pretty useless at this point, so we have to
				// set the argument count to something or else Functions with 
				// a variable number of arguemnts will be unhappy
				token.ArgumentCount = token.Function.MinParams;
			}

			#endregion // FunctionOperator

            #region FunctionVOperator

            public override void VisitFunctionVOperator(FunctionVOperator token)
			{
				byte originalArgCount = this._stream.ReadByteFromBuffer(ref this.Data, ref this.DataIndex);
				originalArgCount &= 0x7f;

				ushort iNameId = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				iNameId &= 0x7fff;

                token.ArgumentCount = originalArgCount;
                token.Function = Function.GetFunction(iNameId);

                if (token.Function.IsAddIn)
                    token.ArgumentCount -= 1;
            }

			#endregion // FunctionVOperator

            #region IntToken

            public override void VisitIntToken(IntToken token)
			{
				token.Value = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion // IntToken

            #region MemAreaOperator

            public override void VisitMemAreaOperator(MemAreaOperator token)
			{
				this._stream.ReadUInt32FromBuffer(ref this.Data, ref this.DataIndex);
				token.SizeOfRefSubExpression = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

            #endregion // MemAreaOperator

            #region MemErrOperator

            public override void VisitMemErrOperator(MemErrOperator token)
			{
				this._stream.ReadUInt32FromBuffer(ref this.Data, ref this.DataIndex);
				token.SizeOfRefSubExpression = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

            #endregion // MemErrOperator

            #region MemFuncOperator

            /// <summary>
			/// because we're not operating on size, here, we do not need to offset
			/// because the datasize indicates the size of the NONOPERATOR text -
			/// in other words: how long all the referenced expressions are
			/// </summary>
			public override void VisitMemFuncOperator(MemFuncOperator token)
			{
				token.SizeOfRefSubExpression = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion // MemFuncOperator

            #region MemNoMemOperator

            public override void VisitMemNoMemOperator(MemNoMemOperator token)
			{
				this._stream.ReadUInt32FromBuffer(ref this.Data, ref this.DataIndex);
				token.SizeOfRefSubExpression = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
			}

            #endregion // MemNoMemOperator

            #region MissArgToken

            public override void VisitMissArgToken(MissArgToken token)
			{
				// No extra data.
			}

			#endregion // MissArgToken

            #region NameToken

            public override void VisitNameToken(NameToken token)
			{
				ushort bitsOfOneWord = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				ushort reserverdLb = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				this.ResolveNamedReference(token, bitsOfOneWord - 1);
			}

			#endregion // NameToken

            #region NameXToken

            public override void VisitNameXToken(NameXToken token)
			{
				token.WorksheetReference = this.Load3DData();
				ushort bitsOfOneWord = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				ushort reserverdLb = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
                this.ResolveNamedReference(token, bitsOfOneWord - 1);
			}

			#endregion // NameXToken

            #region NumberToken

            public override void VisitNumberToken(NumberToken token)
			{
                token.Value = this._stream.ReadDoubleFromBuffer(ref this.Data, ref this.DataIndex);
			}

			#endregion // NumberToken

            #region ParenToken

            public override void VisitParenToken(ParenToken token)
			{
				// No extra data.
			}

			#endregion // ParenToken

            #region Ref3DToken

            public override void VisitRef3DToken(Ref3DToken token)
			{
				token.WorksheetReference = this.Load3DData();
				this.VisitRefToken(token);
			}

            #endregion // Ref3DToken

            #region RefErrToken

            public override void VisitRefErrToken(RefErrToken token)
            {
                this._stream.ReadUInt32FromBuffer(ref this.Data, ref this.DataIndex);
            }

            #endregion // RefErrToken

            #region RefToken

            public override void VisitRefToken(RefToken token)
            {
                token.CellAddress = this._stream.ReadFormulaCellAddressFromBuffer(ref this.Data, ref this.DataIndex);
            }

            #endregion // RefToken

            #region StrToken
            public override void VisitStrToken(StrToken token)
			{
				token.Value = this._stream.ReadFormattedStringFromBuffer(LengthType.EightBit, ref this.Data, ref this.DataIndex).UnformattedString;
			}

            #endregion // StrToken

            #region StructuredTableReference

            public override void VisitStructuredTableReference(StructuredTableReference token)
			{
				// No extra data.
			}

			#endregion // StructuredTableReference

            #region TblToken

            public override void VisitTblToken(TblToken token)
			{
				int row = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
				short column = this._stream.ReadInt16FromBuffer(ref this.Data, ref this.DataIndex);
                token.CellAddress = new CellAddress(row, false, column, false);
            }

			#endregion // TblToken

            #region UnaryOperatorToken

            public override void VisitUnaryOperatorToken(UnaryOperatorToken token)
            {
                // No extra data.
            }

			#endregion // UnaryOperatorToken

			#endregion //Implementation

			#region Static Methods

			public static LoadTokenVisitor Initialize(FormulaContext context, WorkbookLoadManagerExcel2003 loadManager, bool isForExternalNamedReference, byte[] data, int dataIndex)
			{
				if (_instance == null)
					_instance = new LoadTokenVisitor();

				_instance.Context = context;
				_instance.Data = data;
				_instance.DataIndex = dataIndex;

				_instance._loadManager = loadManager;
				_instance._stream = loadManager.CurrentRecordStream;
				_instance._isForExternalNamedReference = isForExternalNamedReference;

				return _instance;
			}

			#endregion //Static Methods

			#region Private Methods

			protected WorksheetReference Load3DData()
			{
				if (this._isForExternalNamedReference)
				{
					int startSheetIndex = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
					int lastSheetIndex = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);

					List<WorkbookReferenceBase> workbookReferences = this._loadManager.WorkbookReferences;
					WorkbookReferenceBase lastWorkbookReference = workbookReferences[workbookReferences.Count - 1];

					string startSheetName = lastWorkbookReference.GetWorksheetName(startSheetIndex);

					string lastSheetName = null;
					if (startSheetIndex != lastSheetIndex)
						lastSheetName = lastWorkbookReference.GetWorksheetName(lastSheetIndex);

					return lastWorkbookReference.GetWorksheetReference(startSheetName, lastSheetName);
				}
				else
				{
					int index = this._stream.ReadUInt16FromBuffer(ref this.Data, ref this.DataIndex);
					return this._loadManager.GetWorksheetReference(index);
				}
			}

			public void ResolveNamedReference(Infragistics.Documents.Excel.FormulaUtilities.Tokens.NameToken nameToken, int indexToNameRecord)
			{
				// Once all named references are loaded, the name tokens can be resolved right away.
				// Until then, the index is cached and resolved after the global settings are loaded.
				if ( this._loadManager._areAllNamedReferencesLoaded )
					nameToken.Accept(this._loadManager._nameReferenceResolver, indexToNameRecord);
				else
					this._loadManager._indexToNameRecordByNameToken[nameToken] = indexToNameRecord;
			}

			#endregion // Private Methods

			#endregion // Methods
		}
		#endregion // Nested Tokens

		#region NestedClasses
		private class ResolveNamedReferenceVisitor : FormulaTokenVisitor<int, bool>
		{
			private readonly WorkbookLoadManagerExcel2003 _loadManager;
			public ResolveNamedReferenceVisitor(WorkbookLoadManagerExcel2003 loadManager)
			{
				this._loadManager = loadManager;
			}

			public override bool DefaultVisit(FormulaToken token, int indexToNameRecord)
			{
				return false;
			}

			public override bool VisitNameToken(NameToken token, int indexToNameRecord)
			{
				token.NamedReference = this._loadManager.Workbook.CurrentWorkbookReference.NamedReferences[indexToNameRecord];
				return true;
			}

			public override bool VisitNameXToken(NameXToken token, int indexToNameRecord)
			{
				token.NamedReference = token.WorksheetReference.WorkbookReference.NamedReferences[indexToNameRecord];
				return true;
			}
		} 
		#endregion //NestedClasses
	}

	#endregion // WorkbookLoadManagerExcel2003
}
