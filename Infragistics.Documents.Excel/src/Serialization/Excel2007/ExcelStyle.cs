/*
 * Holds border and gradient-stop settings used when serializing cell formats for Excel 2007, with
 * value equality so that equal settings compare and hash alike. StopInfo converts from
 * CellFillGradientStop through the save manager and back through the load manager.
 */
using System;




using Infragistics.Documents;
using Infragistics.Documents.Excel.Serialization.Excel2007;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization;


namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
    /// <summary>Holds the serialized information associated with a border.</summary>
	internal class BorderStyleInfo
	{
		public override bool Equals(object obj)
		{
			if ( object.ReferenceEquals( this, obj ) )
				return true;

			BorderStyleInfo that = obj as BorderStyleInfo;

			if ( null == that )
				return false;

			return this.style == that.style
				&&
				object.Equals( this.colorInfo, that.colorInfo );
		}

		/// <summary>
		/// Combines the style with the color's hash by XOR; a null color adds nothing, which
		/// matches Equals treating two null colors as equal.
		/// </summary>
		public override int GetHashCode()
		{
			int result = (int)this.style;

			if ( null != this.colorInfo )
				result ^= this.colorInfo.GetHashCode();

			return result;
		}


		/// <summary>
		/// Reads the field rather than the property, so checking this never creates a color. A
		/// border counts as default when its style is Default or None and any color it has is
		/// default.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				if (null != this.colorInfo && !this.colorInfo.IsDefault)
					return false;

				if (this.style != CellBorderLineStyle.Default && this.style!=CellBorderLineStyle.None)
					return false;

				return true;
			}
		}

		/// <summary>Gets or sets the border color.</summary>
		public ColorInfo ColorInfo
		{
			// Creating the color on first read changes the field, so afterwards Equals and
			// GetHashCode no longer see a null color.
			get	
			{ 
				if ( null == this.colorInfo )
					this.colorInfo = new ColorInfo();

				return this.colorInfo;
			}
			set	{ this.colorInfo = value; }
		}

		/// <summary>Gets or sets the border line-style.</summary>
		public CellBorderLineStyle BorderStyle
		{
			get { return this.style; }
			set { this.style = value; }
		}

		private ColorInfo				colorInfo;
		/// <summary>
		/// Starts as Default, so a new instance with no color reports IsDefault as true.
		/// </summary>
		private CellBorderLineStyle		style				= CellBorderLineStyle.Default;
	}

	internal sealed class StopInfo
	{
		
		
		public double Position
		{
			get { return position; }
			set { position = value; }
		}

		
		
		public ColorInfo ColorInfo
		{
			get { return this.colorInfo; }
			set { this.colorInfo = value; }
		}

		public override bool Equals(object obj)
		{
			if ( object.ReferenceEquals( this, obj ) )
				return true;

			StopInfo that = obj as StopInfo;

			if ( null == that )
				return false;

			// object.Equals on the boxed doubles uses double.Equals, so two NaN positions count as
			// equal.
			return object.Equals( this.position, that.position )
				&&
				object.Equals( this.colorInfo, that.colorInfo );
		}

		public override int GetHashCode()
		{
			int result = this.position.GetHashCode();

			if ( null != this.colorInfo )
				result ^= this.colorInfo.GetHashCode();

			return result;
		}

		
		
		
		
		
		
		

		internal static StopInfo CreateStopInfo( WorkbookSaveManager saveManager, CellFillGradientStop stop )
		{
			StopInfo info = new StopInfo();
			// Resolves the stop's color through the save manager, treating it as a cell-fill
			// color.
			info.ColorInfo = ColorInfo.CreateColorInfo( saveManager, stop.ColorInfo, ColorableItem.CellFill );
			info.position = stop.Offset;
			return info;
		}

		internal CellFillGradientStop ToCellFillGradientStop( WorkbookLoadManager loadManager )
		{
			WorkbookColorInfo colorInfo = new WorkbookColorInfo( Infragistics.Documents.Excel.Utilities.ColorsInternal.Black );
			// If the color info was null we need to return black.
			//
			if (null != this.ColorInfo)
				colorInfo = this.ColorInfo.ResolveColorInfo( loadManager );

			return new CellFillGradientStop(colorInfo, this.Position);
		}

		private double					position;
		private ColorInfo				colorInfo;
		
	}


}
