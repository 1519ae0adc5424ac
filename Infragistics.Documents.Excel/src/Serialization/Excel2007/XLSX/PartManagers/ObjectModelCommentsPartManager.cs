using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Reads and writes the comments part. The element callbacks share state through the
	/// ContextStack: comments push the author list and then each comment's text element.
	/// </summary>
	internal sealed class ObjectModelCommentsPartManager : CommentsPartManager
	{
		#region Constructor
		private ObjectModelCommentsPartManager()
		{
			// Register element callbacks for all needed managers.
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/author", LoadAuthorElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/authors", LoadAuthorsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/comment", LoadCommentElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/commentList", LoadCommentListElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/comments", LoadCommentsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/text", LoadTextElement);

			#region Register Callbacks of Needed PartManagers
			ObjectModelCommonPartHelpers.RegisterFormattedStringElementCallbacks(this);
			#endregion //Register Callbacks of Needed PartManagers
		}
		#endregion //Constructor

		#region Base Class Overrides
		#region LoadCore
		/// <summary>
		/// The comment list is pushed before parsing so that LoadCommentElement can find it and
		/// append to it.
		/// </summary>
		protected override object LoadCore()
		{
			var commentsCollection = new List<WorksheetCellCommentData>();
			this.ContextStack.Push(commentsCollection);
			base.LoadCore();
			return commentsCollection;
		}
		#endregion //LoadCore

		#region SaveCore
		protected override void SaveCore(object context)
		{
			var worksheet = context as Worksheet;
			if (worksheet == null)
				return;

			WorkbookSaveManagerExcel2007 saveManager = this.ExcelDocumentManager.SaveManager;
			// Write the comments that are on the given worksheet.  This initializes data.
			// The comment shapes have already been serialized, so we know which cells have
			// comments.  We should write only the comments on this sheet, and the authors
			// that are referenced by the comments we write.
			WorksheetSerializationCache cache = saveManager.GetSerializationCache( worksheet );
			List<WorksheetCellCommentData> commentsCollection = new List<WorksheetCellCommentData>();
			List<string> authorsCollection = new List<string>();
			// authorsCollection stays sorted because each missing author is inserted at the
			// complement of the BinarySearch result. Each author appears once, and the ID is its
			// sorted index. For example, authors "B" then "A" give A=0 and B=1.
			foreach( WorksheetCellComment comment in cache.CommentShapes )
			{
				// Get the authors ID.
				int authorId = authorsCollection.BinarySearch( comment.Author );
				if( authorId < 0 )
				{
					// Inserting an author shifts the index of every author after it, so the ID
					// kept in comment data built earlier can go stale; the writer below looks
					// each author's ID up again.
					authorId = ~authorId;
					authorsCollection.Insert( authorId, comment.Author );
				}
				// A comment whose cell has no worksheet is skipped; the other comments are still
				// written.
				if( comment.Cell.Worksheet == null )
					continue;

				WorksheetCellCommentData data = new WorksheetCellCommentData( comment, (uint)authorId, comment.Cell.RowIndex, (short)comment.Cell.ColumnIndex );
				commentsCollection.Add( data );
			}
			// Write the comments out.
			NamespaceDefinitions.SpreadsheetMLMain.WriteCommentsElement(this);
			// The authors are written before the comment list because each comment refers to an
			// author by its index in that list.
			NamespaceDefinitions.SpreadsheetMLMain.WriteAuthorsElement(this);
			foreach( string author in authorsCollection )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteAuthorElement(this, author);
				this.XmlWriteManager.WriteEndElement();
			}
			this.XmlWriteManager.WriteEndElement();
			NamespaceDefinitions.SpreadsheetMLMain.WriteCommentListElement(this);
			foreach( WorksheetCellCommentData commentData in commentsCollection )
			{
				WorksheetCell commentCell = commentData.Comment.Cell;
				NamespaceDefinitions.SpreadsheetMLMain.WriteCommentElement(
					this, CellAddress.GetCellReferenceString( commentCell.RowIndex, commentCell.ColumnIndex, saveManager.Workbook.CurrentFormat, true, true, -1, -1, default( bool ), CellReferenceMode.A1 ), (uint)authorsCollection.BinarySearch( commentData.Comment.Author ), default( ST_Guid? ), default( UInt32? ) );
				ObjectModelCommonPartHelpers.SaveFormattedStringElement( this, saveManager, commentData.Comment.Text.Element, NamespaceDefinitions.SpreadsheetMLMain.WriteTextElement );
				this.XmlWriteManager.WriteEndElement();
			}
			// These close commentList and then comments, the reverse of the order they were
			// opened.
			this.XmlWriteManager.WriteEndElement();
			this.XmlWriteManager.WriteEndElement();
		}
		#endregion //SaveCore
		#endregion //Base Class Overrides

		#region Methods
		#region Static Methods
		#region Private
		#region Load Callbacks
		private static void LoadAuthorElement(XmlPartManagerBase partManager)
		{
			// Authors can only be recorded after the comments element has pushed the list. If the
			// list is not there, the author is ignored.
			var authors = partManager.ContextStack.Get<List<string>>();
			if (authors == null)
				return;

			string author;
			NamespaceDefinitions.SpreadsheetMLMain.ReadAuthorElement(partManager, out author);
			authors.Add(author);
		}

		// Called when </authors>; do nothing.
		private static void LoadAuthorsElement(XmlPartManagerBase partManager)
		{
		}

		// Called when </comment>.
		private static void LoadCommentElement(XmlPartManagerBase partManager)
		{
			// Get the author collection.  This is set in LoadCommentsElement.
			var authors = partManager.ContextStack.Get<List<string>>();
			var commentsCollection = partManager.ContextStack.Get<List<WorksheetCellCommentData>>();
			if (authors == null || commentsCollection == null)
				return;

			string cellReference;
			uint authorId;
			ST_Guid? Guid;
			UInt32? shapeId;

			NamespaceDefinitions.SpreadsheetMLMain.ReadCommentElement(partManager, out cellReference, out authorId, out Guid, out shapeId);

			short commentColumn;
			int commentRow;
			// Cell references in the part are always parsed as A1 using the invariant culture,
			// whatever the workbook's own format.
			Utilities.ParseA1CellAddress(cellReference, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out commentColumn, out commentRow);

			// authorId indexes directly into the authors read so far. An ID past the end of the
			// list throws ArgumentOutOfRangeException.
			string author = authors[(int)authorId];
			WorksheetCellComment comment = new WorksheetCellComment();
			comment.Text.ConvertToFormattedStringElement();
			comment.Author = author;

			// Queue the new comment to be stored in the ComposedElement.
			WorksheetCellCommentData data = new WorksheetCellCommentData(comment, authorId, commentRow, commentColumn);
			commentsCollection.Add(data);
			// The comment and then its text element are pushed so the formatted-string callbacks
			// write the text runs into this comment.
			partManager.ContextStack.Push(comment);
			partManager.ContextStack.Push(comment.Text.Element);
		}

		// Called when </commentList>, do nothing.
		private static void LoadCommentListElement(XmlPartManagerBase partManager)
		{
		}

		// Called when <comments>.
		private static void LoadCommentsElement(XmlPartManagerBase partManager)
		{
			// Pushes a fresh author list for each comments element; the author and comment
			// callbacks look it up from the stack.
			partManager.ContextStack.Push(new List<string>());
		}

		// Called when <text>.
		private static void LoadTextElement(XmlPartManagerBase partManager)
		{
		}

		#endregion //Load Callbacks
		#endregion //Private
		#endregion //Static Methods
		#endregion // Methods

		#region Properties
		#region Private

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}
		#endregion //Private
		#endregion //Properties

		#region Methods
		#region Private
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager) partManager.DocumentManager;
		}
		#endregion //Private
		#endregion //Methods

		#region Fields
		public static readonly ObjectModelCommentsPartManager Instance = new ObjectModelCommentsPartManager();
		#endregion //Fields
	}
}
