/*
 * Supplies Windows Forms DataGrid column styles that draw or edit cells in their own ways: plain
 * text, dotted numbers, second counts shown as dates, date strings edited with a DateTimePicker,
 * Guid lookups edited with a combo box, icons, and check boxes. Each Paint raises its column's
 * SetCellFormat event with a DataGridFormatCellEventArgs that holds the row, the column index and
 * the cell value, and uses any brushes the handler sets. After that, the current row gets the
 * ActiveCaption colours when the grid is a DataGridEx with ShowSelectionMark set. The two editing
 * columns each host one hidden control in the grid's Controls. Edit places that control over the
 * cell and hooks a change handler that sets isEditing and calls ColumnStartedEditing, and Commit
 * or Abort unhooks it again, with the value written back only when a change was seen. The boolean
 * column instead shares one CheckBox that writes every change straight to the row and raises
 * BoolValueChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Controls
{
	/// <summary>
	/// Erweiterung des DataGridTextBoxColumn. Soll von allen Spaltentypen geerbt werden.
	/// </summary>
	public class FormattableTextBoxColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		#region Events

		/// <summary>
		/// Raised once for each Paint of a cell, before drawing. A handler can replace the back and
		/// fore brushes, grey the cell out with DisableCell, turn off base text drawing with
		/// UseBaseClassDrawing, and flag BackBrush, ForeBrush or TextFont for disposal once drawing
		/// is done.
		/// </summary>
		public event FormatCellEventHandler SetCellFormat;

		#endregion

		/// <summary>
		/// Brushes are settled in a fixed order: the handler's brushes first, then the gray pair
		/// for a disabled cell, then the selection colours. A selected row is therefore highlighted
		/// even when the handler disabled it. Flagged objects are disposed only after base.Paint
		/// has returned, because the brushes are in use until then.
		/// </summary>
		protected override void Paint(
			System.Drawing.Graphics g,
			Rectangle bounds,
			CurrencyManager source,
			int rowNum,
			Brush backBrush,
			Brush foreBrush, bool alignToRight)
		{
			//Verarbeitung des Formatierungsereignisses (benutzerdefiniert oder Standardfarben)
			DataGridFormatCellEventArgs args = null;
			bool useBaseClassDrawing = true;
			if ((SetCellFormat != null))
			{
				// Position of this style in the table style's column collection, so the handler
				// can tell which column is painting; IndexOf gives -1 when this style is not in
				// the collection.
				int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
				
				args = new DataGridFormatCellEventArgs(rowNum,
				                                       index,
				                                       this.GetColumnValueAtRow
				                                       	(source, rowNum));
				SetCellFormat(this, args);

				if (args.BackBrush != null) backBrush = args.BackBrush;
				if (args.ForeBrush != null) foreBrush = args.ForeBrush;

				// DisableCell overrides whatever the handler chose; for example, a red back brush
				// from the handler still ends up LightGray.
				if(args.DisableCell)
				{
					backBrush = Brushes.LightGray;
					foreBrush = Brushes.Gray;
				}
				// When the handler sets this to false, this method paints nothing at all for the
				// cell, not even the background.
				useBaseClassDrawing = args.UseBaseClassDrawing;
			}
			//spezielle Handhabung der Farben falls die Zeile selektiert ist
			if(this.DataGridTableStyle.DataGrid is DataGridEx)
			{
				DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
				// Only the grid's current row is highlighted, and only while ShowSelectionMark is
				// set; both brushes are replaced regardless of the handler's choice or
				// DisableCell.
				if(ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
				{
					backBrush = System.Drawing.SystemBrushes.ActiveCaption;
					foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;
				}
			}

			if (useBaseClassDrawing)
				base.Paint(g, 
				           bounds, 
				           source, 
				           rowNum, 
				           backBrush, 
				           foreBrush, 
				           alignToRight);

			// args stays null when no handler is attached, so there is nothing to dispose.
			if(args != null) 
			{
				if (args.BackBrushDispose) args.BackBrush.Dispose();
				if (args.ForeBrushDispose) args.ForeBrush.Dispose();
				if (args.TextFontDispose) args.TextFont.Dispose();
			}
		}

		private void InitializeComponent()
		{
		}
	}

	/// <summary>
	/// Draws the cell value as text with dots inserted as group separators, and does not use the
	/// base text drawing.
	/// </summary>
	public class FormattableTextBoxColumnSepNum : FormattableTextBoxColumn
	{
		#region Events
		/// <summary>
		/// This declaration hides the inherited SetCellFormat. Paint here raises only handlers
		/// attached through this type, and handlers attached through a FormattableTextBoxColumn
		/// reference are not called because base.Paint is never reached.
		/// </summary>
		public event FormatCellEventHandler SetCellFormat;
		#endregion

		/// <summary>
		/// Handler brushes and DisableCell are applied as in the base class, but
		/// UseBaseClassDrawing is not read: this method always fills the background and draws the
		/// text itself in the grid's font.
		/// </summary>
		protected override void Paint(
			System.Drawing.Graphics g, 
			Rectangle bounds, 
			CurrencyManager source, 
			int rowNum, 
			Brush backBrush, 
			Brush foreBrush, 
			bool alignToRight) 
		{
			DataGridFormatCellEventArgs args = null;
			if (this.SetCellFormat != null) 
			{
				int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);                
				args = new DataGridFormatCellEventArgs(rowNum, 
					index,
					this.GetColumnValueAtRow(source, rowNum));
				this.SetCellFormat(this, args);
				if (args.BackBrush != null) backBrush = args.BackBrush;
				if (args.ForeBrush != null) foreBrush = args.ForeBrush;
				if(args.DisableCell) 
				{
					backBrush = Brushes.LightGray;
					foreBrush = Brushes.Gray;
				}
			}
			//spezielle Handhabung der Farben falls die Zeile selektiert ist
			if(this.DataGridTableStyle.DataGrid is DataGridEx)
			{
				DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
				if(ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
				{
					backBrush = System.Drawing.SystemBrushes.ActiveCaption;
					foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;
				}
			}
			// The cell value is converted to text; values shorter than seven characters are drawn
			// without separators.
			string value = Convert.ToString(this.GetColumnValueAtRow(source, rowNum));
			Rectangle cellBounds = bounds;            
			g.FillRectangle(backBrush, cellBounds);            
			// The fill covers the full bounds; only the text rectangle is moved down two pixels.
			cellBounds.Y += 2;
			if (value.Length >= 7)
			{
				value = value.Insert(1, ".");
				value = value.Insert(5, ".");
				value = value.Insert(9, ".");
			}
			g.DrawString(value, 
				this.DataGridTableStyle.DataGrid.Font, 
				foreBrush, 
				cellBounds);
			// Disposal comes after DrawString so the fore brush is still valid while the text is
			// drawn.
			if(args != null) 
			{
				if (args.BackBrushDispose) args.BackBrush.Dispose();
				if (args.ForeBrushDispose) args.ForeBrush.Dispose();
				if (args.TextFontDispose) args.TextFont.Dispose();
			}
		}
	}

    /// <summary>
    /// Shows an integer cell value as a short date, reading it as a count of seconds from midnight
    /// on 1 January 1970.
    /// </summary>
    public class FormattableTextBoxColumnDate : FormattableTextBoxColumn
    {
        #region Events
        /// <summary>
        /// Hides the inherited SetCellFormat in the same way as the separator column, so only
        /// handlers attached through this type are raised.
        /// </summary>
        public event FormatCellEventHandler SetCellFormat;
        #endregion

        protected override void Paint(
            System.Drawing.Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            Brush backBrush,
            Brush foreBrush,
            bool alignToRight)
        {
            DataGridFormatCellEventArgs args = null;
            if (this.SetCellFormat != null)
            {
                int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
                args = new DataGridFormatCellEventArgs(rowNum,
                    index,
                    this.GetColumnValueAtRow(source, rowNum));
                this.SetCellFormat(this, args);
                if (args.BackBrush != null) backBrush = args.BackBrush;
                if (args.ForeBrush != null) foreBrush = args.ForeBrush;
                if (args.DisableCell)
                {
                    backBrush = Brushes.LightGray;
                    foreBrush = Brushes.Gray;
                }
            }
            //spezielle Handhabung der Farben falls die Zeile selektiert ist
            if (this.DataGridTableStyle.DataGrid is DataGridEx)
            {
                DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
                if (ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
                {
                    backBrush = System.Drawing.SystemBrushes.ActiveCaption;
                    foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;
                }
            }
            // The unboxing cast needs the column to hold a boxed Int32; DBNull or any other type
            // throws an InvalidCastException while painting.
            int value =  (int)this.GetColumnValueAtRow(source, rowNum);
            Rectangle cellBounds = bounds;
            g.FillRectangle(backBrush, cellBounds);

            string valueAsString = "";
            // Zero counts as no date and draws an empty cell. Otherwise, for example, 86400
            // seconds is one day after the start, so the cell shows 2 January 1970 in the current
            // culture's short date format. No time-zone conversion is applied, and negative counts
            // give dates before 1970.
            if (value != 0)
            {
                DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
                TimeSpan time = new TimeSpan(0, 0, value);
                DateTime toReturn = date + time;
                valueAsString = toReturn.ToShortDateString();
            }
            
            cellBounds.Y += 2;
            g.DrawString(valueAsString, this.DataGridTableStyle.DataGrid.Font, foreBrush, cellBounds);
            if (args != null)
            {
                if (args.BackBrushDispose) args.BackBrush.Dispose();
                if (args.ForeBrushDispose) args.ForeBrush.Dispose();
                if (args.TextFontDispose) args.TextFont.Dispose();
            }
        }
    }

    /// <summary>
    /// Edits a date stored as a string by placing a DateTimePicker over the cell; the picker's
    /// check box separates "no date" (an empty string) from a chosen date.
    /// </summary>
    public class FormattableDateTimeColumn : System.Windows.Forms.DataGridColumnStyle
    {
        #region Events
        public event FormatCellEventHandler SetCellFormat;
        #endregion

		/// <summary>
		/// One picker serves every row of the column and stays hidden until Edit moves it over the
		/// active cell.
		/// </summary>
		private DateTimePicker myDateTimePicker = new DateTimePicker();

        public FormattableDateTimeColumn()
        {
			myDateTimePicker.Visible = false;
			myDateTimePicker.ShowCheckBox = true;
			// Starts unchecked, which is the state Commit turns into an empty string.
			myDateTimePicker.Checked = false;
			myDateTimePicker.Format = DateTimePickerFormat.Short;
        }

        /// <summary>
        /// Set only by TimePickerValueChanged. Commit writes to the row only when this is true, so
        /// entering and leaving a cell without changing it leaves the stored value alone.
        /// </summary>
        private bool isEditing;

        /// <summary>
        /// Drops the pending change and unhooks the change handler, so later changes to the picker
        /// do not mark the column as edited.
        /// </summary>
        protected override void Abort(int rowNum)
        {
            isEditing = false;
		    this.myDateTimePicker.ValueChanged -= new System.EventHandler(TimePickerValueChanged);
            this.Invalidate();
        }

        /// <summary>
        /// Shrinks the picker to an empty rectangle and unhooks the handler first, so this happens
        /// whether or not a value is written. With a change pending, the picker's date is stored as
        /// its short date string, or as an empty string when the box is unchecked. If the write
        /// throws, Abort runs and false is returned.
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            this.myDateTimePicker.Bounds = System.Drawing.Rectangle.Empty;
			this.myDateTimePicker.ValueChanged -= new System.EventHandler(this.TimePickerValueChanged);

            if (!this.isEditing)
                return true;

			this.isEditing = false;
			
            try
            {
                // The stored text uses the current culture's short date format, which is also what
                // Convert.ToDateTime in Edit uses to parse it back.
                string h = "";

                if(myDateTimePicker.Checked == true)
                {
                    h = myDateTimePicker.Value.ToShortDateString();
                }

                this.SetColumnValueAtRow(dataSource, rowNum, h);
            }
            catch (System.Exception)
            {
                this.Abort(rowNum);
                return false;
            }
            this.Invalidate();
            return true;
        }

        /// <summary>
        /// Loads the cell into the picker before showing it. A parseable string ticks the box and
        /// sets the date; an empty or unparseable string leaves the box unchecked. The cast needs
        /// the column to hold strings.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Holt den aktuell im Grid vorhandenen Wert
            string currentValue = (string)this.GetColumnValueAtRow(source, rowNum);

            if (currentValue != "")
            {
                try
                {
                    // Wert an den Controll weitergeben
                    this.myDateTimePicker.Value = Convert.ToDateTime(currentValue);
                    this.myDateTimePicker.Checked = true;
                }
                catch (Exception)
                {
                    this.myDateTimePicker.Checked = false;
                }
            }
            else
            {
                this.myDateTimePicker.Checked = false;
            }
         
            // The change handler is hooked only when the picker is shown, and only after its value
            // has been loaded, so loading does not count as an edit. Removing a handler that was
            // never added has no effect, which lets Commit and Abort always detach it.
            if (cellIsVisible)
            {
                // Visible if the cell is visible
                this.myDateTimePicker.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                this.myDateTimePicker.Visible = true;
                // Event Handler zuweisen wenn der Wert sich ändert
				this.myDateTimePicker.ValueChanged += new System.EventHandler(this.TimePickerValueChanged);
            }
            else
            {
                myDateTimePicker.Visible = false;
            }


            if (myDateTimePicker.Visible == true)
                DataGridTableStyle.DataGrid.Invalidate(bounds);
        }

        /// <summary>
        /// The width is fixed at 100 pixels, and the height follows the picker so rows are tall
        /// enough to host it.
        /// </summary>
        protected override Size GetPreferredSize(Graphics g, object value)
        {            
            return new Size(100, myDateTimePicker.PreferredHeight);
        }

        protected override int GetMinimumHeight()
        {
            return myDateTimePicker.PreferredHeight;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return myDateTimePicker.PreferredHeight;
        }

        /// <summary>
        /// The shorter Paint overloads pass alignToRight as false and use Red and Blue as the
        /// default back and fore brushes. Those colours show only when neither a handler nor the
        /// selection mark replaces them.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(
            System.Drawing.Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            bool alignToRight)
        {
            this.Paint(g, bounds, source, rowNum, System.Drawing.Brushes.Red, System.Drawing.Brushes.Blue, alignToRight);
        }

        /// <summary>
        /// Zeichnen der Zelle
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="backBrush"></param>
        /// <param name="foreBrush"></param>
        /// <param name="alignToRight"></param>
        protected override void Paint(
          System.Drawing.Graphics g,
          Rectangle bounds,
          CurrencyManager source,
          int rowNum,
          Brush backBrush,
          Brush foreBrush,
          bool alignToRight)
        {
            //Verarbeitung des Formatierungsereignisses (benutzerdefiniert oder Standardfarben)
            int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
            // Unlike the text columns, the arguments are built even when no handler is attached,
            // and DisableCell and the dispose flags are not read here.
            DataGridFormatCellEventArgs args = new DataGridFormatCellEventArgs(rowNum,
                index,
                this.GetColumnValueAtRow(source, rowNum));
            if ((SetCellFormat != null))
            {
                SetCellFormat(this, args);

                if (args.BackBrush != null) backBrush = args.BackBrush;
                if (args.ForeBrush != null) foreBrush = args.ForeBrush;
            }
            //spezielle Handhabung der Farben falls die Zeile selektiert ist
            if (this.DataGridTableStyle.DataGrid is DataGridEx)
            {
                DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
                if (ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
                {
                    backBrush = System.Drawing.SystemBrushes.ActiveCaption;
                    foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;
                }
            }
            // the string representation of value
            string valueAsString = (string)this.GetColumnValueAtRow(source, rowNum);

            Rectangle cellBounds = bounds;
            g.FillRectangle(backBrush, cellBounds);
            // The text rectangle is moved down two pixels and shortened by two, so it still ends
            // at the cell's bottom edge; for bounds at Y 10 with height 20, it spans Y 12 to 30.
            cellBounds.Offset(0, 2);
            cellBounds = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height - 2);
            g.DrawString(valueAsString, this.DataGridTableStyle.DataGrid.Font, foreBrush, cellBounds);
        }

        /// <summary>
        /// Moves the picker out of any previous grid's Controls and into the new grid, so it is
        /// always a child of the grid this column belongs to; a null grid leaves it with no parent.
        /// </summary>
        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);

            if (this.myDateTimePicker.Parent != null)
            {
                this.myDateTimePicker.Parent.Controls.Remove(this.myDateTimePicker);
            }
            if (value != null)
                value.Controls.Add(this.myDateTimePicker);
        }

        /// <summary>
        /// Handler bei Wertschanges im Control
        /// setzt das isEditing Flag und teilt dem Control mit dass sich der 
        /// Wert der Spalte geändert hat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimePickerValueChanged(object sender, EventArgs e)
        {
            // ColumnStartedEditing tells the grid the cell is being edited, so the grid later
            // calls Commit, which then sees isEditing and writes the value.
            isEditing = true;
            this.ColumnStartedEditing(this.myDateTimePicker);
        }
    }


    /// <summary>
    /// Edits a Guid cell by choosing among ComboItem entries and writing the chosen item's ID, and
    /// paints the text of the item that matches the stored Guid.
    /// </summary>
    public class FormattableComboBoxColumn : System.Windows.Forms.DataGridColumnStyle
    {
        public event FormatCellEventHandler SetCellFormat;

        /// <summary>
        /// Flag ob der Wert in der Zelle geändert/editiert wurde
        /// </summary>
        private bool isEditing;

		/// <summary>
		/// Combobox-Control, 
		/// </summary>
		private QuarorioSeparatorComboBox myComboBox = new QuarorioSeparatorComboBox();

        /// <summary>
        /// Maps each item's ID to the item for the lookups in Edit and Paint. SortedList.Add throws
        /// ArgumentException when two items share an ID.
        /// </summary>
        private System.Collections.SortedList _itemsCache = new System.Collections.SortedList();

		/// <summary>
		/// The array is walked once and must not be null. The drop-down lists items in array order,
		/// while the cache sorts them by ID.
		/// </summary>
		public FormattableComboBoxColumn(ComboItem[] itemArray)
		{
			myComboBox.Visible = false;
			// DropDownList allows only entries from the list to be picked; no free text can be
			// typed.
			myComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			for(int i = 0 ; i < itemArray.Length ; i++)
			{
				ComboItem item = (ComboItem)itemArray[i];
				myComboBox.Items.Add(item);
				_itemsCache.Add(item.ID, item);
			}
			
		}


        /// <summary>
        /// Drops the pending change and unhooks the selection handler, so later selection changes
        /// are not taken as edits.
        /// </summary>
        protected override void Abort(int rowNum)
        {
            isEditing = false;
            myComboBox.SelectedIndexChanged -= new System.EventHandler(this.ComboValueChanged);
            this.Invalidate();
        }

        /// <summary>
        /// Writes the selected item's ID only when a selection change was seen and something is
        /// selected. With no selection, the stored value stays as it was, so this column never
        /// clears a cell.
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // Zurücksetzen des Control auf Hidde gesetzt
            // rausnehmen des Eventhandlers um Exceptions bei wiederholung zu
            // vermeiden
            this.myComboBox.Bounds = System.Drawing.Rectangle.Empty;
            this.myComboBox.SelectedIndexChanged -= new System.EventHandler(this.ComboValueChanged);

            // hier Abbruch wenn der Zelleninhalt nicht geändert wurde.
            if (!this.isEditing)
            {
                return true;
            }
            isEditing = false;
            try
            {
				// Einstellen der Combobox auf das gewählte Item
				// Setzen des Wertes in der Zelle auf die LootupValue Basis

				if (this.myComboBox.SelectedIndex != -1) 
				{
					this.SetColumnValueAtRow(dataSource, rowNum, ((ComboItem)this.myComboBox.SelectedItem).ID);
				}

            }
            catch (Exception)
            {
                this.Abort(rowNum);
                return false;
            }
            // repaint der Zelle
            this.Invalidate();

            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Holt den aktuell im Grid vorhandenen Wert
			object currentValue = this.GetColumnValueAtRow(source, rowNum);

			// Only a non-empty Guid selects an item. DBNull, null, Guid.Empty or any other type
			// leave the combo with no selection, and any exception from the lookup is swallowed.
			if (currentValue != null && currentValue is System.Guid)
			{
				if((System.Guid)currentValue != System.Guid.Empty)
					try 
					{
						// Wert aus der Lookup-Liste holen
						this.myComboBox.SelectedItem = _itemsCache[(System.Guid)currentValue];
					}
					catch (Exception) {}
				else
					this.myComboBox.SelectedIndex = -1;
			}
			else this.myComboBox.SelectedIndex = -1;


            // The selection is loaded above before this handler is hooked, so only changes made
            // after the combo appears mark the cell as edited.
            if (cellIsVisible)
            {
				// Visible if the cell is visible
				this.myComboBox.Bounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                this.myComboBox.Visible = true;
                // Event Handler zuweisen wenn der Wert in der Combobox geändert wird
                this.myComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboValueChanged);
            }
            else
            {
                this.myComboBox.Visible = false;
            }

            if (myComboBox.Visible == true)
                DataGridTableStyle.DataGrid.Invalidate(bounds);
        }

        /// <summary>
        /// One pixel taller than the combo's preferred height, and the same value is used for the
        /// minimum and preferred row heights.
        /// </summary>
        protected override Size GetPreferredSize(Graphics g, object value)
        {            
            return new Size(100,this.myComboBox.PreferredHeight+1);
        }

        protected override int GetMinimumHeight()
        {
            return myComboBox.PreferredHeight+1;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return myComboBox.PreferredHeight+1;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            this.Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(
            System.Drawing.Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            bool alignToRight)
        {
            this.Paint(g, bounds, source, rowNum, System.Drawing.Brushes.Red, System.Drawing.Brushes.Blue, alignToRight);
        }

        /// <summary>
        /// Zeichnen der Zelle
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="backBrush"></param>
        /// <param name="foreBrush"></param>
        /// <param name="alignToRight"></param>
        protected override void Paint(
          System.Drawing.Graphics g,
          Rectangle bounds,
          CurrencyManager source,
          int rowNum,
          Brush backBrush,
          Brush foreBrush,
          bool alignToRight)
        {
            //Verarbeitung des Formatierungsereignisses (benutzerdefiniert oder Standardfarben)
            int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
			// As in the date picker column, the arguments are always built, and only the two
			// brushes are taken from the handler.
			DataGridFormatCellEventArgs args = new DataGridFormatCellEventArgs(rowNum,
                                                                               index,
			                                                                   this.GetColumnValueAtRow(source, rowNum));
            if ((this.SetCellFormat != null))
            {
                SetCellFormat(this, args);

				if (args.BackBrush != null) backBrush = args.BackBrush;
				if (args.ForeBrush != null) foreBrush = args.ForeBrush;
            }
			//spezielle Handhabung der Farben falls die Zeile selektiert ist
			if(this.DataGridTableStyle.DataGrid is DataGridEx)
			{
				DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
				if(ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
				{
					backBrush = System.Drawing.SystemBrushes.ActiveCaption;
					foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;
				}
			}
            string valueAsString= "";

            // A Guid found in the cache is shown through the item's ToString. Empty, unknown or
            // non-Guid values paint an empty cell, so an unknown ID does not throw here.
            object val = this.GetColumnValueAtRow(source, rowNum);
            if (val != null && val is Guid)
            {
                Guid guidVal = (Guid)val;
                if (guidVal != Guid.Empty && _itemsCache.ContainsKey(guidVal))
                {
                    valueAsString = _itemsCache[guidVal].ToString();
                }
            }
			Rectangle cellBounds = bounds;
            g.FillRectangle(backBrush, cellBounds);
			// Same two-pixel text inset as the date picker column: shifted down by two and
			// shortened by two.
			cellBounds.Offset(0, 2);
			cellBounds = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height-2);
            g.DrawString(valueAsString, this.DataGridTableStyle.DataGrid.Font, foreBrush, cellBounds);
        }

        /// <summary>
        /// Moves the combo from any previous grid into the new grid's Controls, so it can be laid
        /// over that grid's cells.
        /// </summary>
        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);

            if (this.myComboBox.Parent != null)
            {
                this.myComboBox.Parent.Controls.Remove(this.myComboBox);
            }
            if (value != null)
                value.Controls.Add(this.myComboBox);
        }

        /// <summary>
        /// Handler bei Wertschanges im Control
        /// setzt das isEditing Flag und teilt dem Control mit dass sich der 
        /// Wert der Spalte geändert hat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboValueChanged(object sender, EventArgs e)
        {
            // ColumnStartedEditing lets the grid know the cell is being edited, so the grid later
            // calls Commit, which then stores the selected ID.
            isEditing = true;
            this.ColumnStartedEditing(this.myComboBox);
        }
    }
    //-- FormattableComboBoxColumn:DataGridColumnStyle
	//======================================================================

	public class FormattableIconColumn : System.Windows.Forms.DataGridColumnStyle
	{
		#region Events

		public event QUARORIO.CPTypes.Types.FormatCellEventHandler SetCellFormat;

		#endregion

		/// <summary>
		/// Gr. des Icons in pixeln. ist gleichzeitig die min Zeilenhöhe.
		/// </summary>
		private int _iconSize		=  20;

		public FormattableIconColumn()
		{
		}


		/// <summary>
		/// Abort, Commit and Edit do nothing, so the column only displays: no control is shown, and
		/// Commit always reports success without writing.
		/// </summary>
		protected override void Abort(int rowNum)
		{
		}


		protected override bool Commit(CurrencyManager dataSource,
			int rowNum)
		{
			return true;
		}


		protected override void Edit(CurrencyManager source, int rowNum,
			Rectangle bounds, bool readOnly, string instantText,
			bool cellIsVisible)
		{
		}


		/// <summary>
		/// Preferred size is 100 pixels wide and one icon tall; the minimum and preferred heights
		/// are both _iconSize, 20 pixels.
		/// </summary>
		protected override Size GetPreferredSize(Graphics g, object value)
		{            
			return new Size(100,this._iconSize);
		}


		protected override int GetMinimumHeight()
		{
			return _iconSize;
		}


		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return _iconSize;
		}



		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum)
		{
			this.Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(System.Drawing.Graphics g,
                                      Rectangle bounds, 
                                      CurrencyManager source,
                                      int rowNum, 
                                      bool alignToRight)
		{
			// Red and Blue are the default back and fore brushes, used when no handler and no
			// selection mark replace them.
			this.Paint(g, bounds, source, rowNum, System.Drawing.Brushes.Red, System.Drawing.Brushes.Blue, alignToRight);
		}

		/// <summary>
		/// Zeichnen der Zelle
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bounds"></param>
		/// <param name="source"></param>
		/// <param name="rowNum"></param>
		/// <param name="backBrush"></param>
		/// <param name="foreBrush"></param>
		/// <param name="alignToRight"></param>
		protected override void Paint(System.Drawing.Graphics g, 
			Rectangle bounds, 
			CurrencyManager source, 
			int rowNum, 
			Brush backBrush, 
			Brush foreBrush, 
			bool alignToRight)
		{
			//Verarbeitung des Formatierungsereignisses (benutzerdefiniert oder Standardfarben)
			int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
			DataGridFormatCellEventArgs args = new DataGridFormatCellEventArgs(rowNum,
				index,
				this.GetColumnValueAtRow(source, rowNum));
			if ((this.SetCellFormat != null))
			{
				SetCellFormat(this, args);

				if (args.BackBrush != null) backBrush = args.BackBrush;
				if (args.ForeBrush != null) foreBrush = args.ForeBrush;
			}
			//spezielle Handhabung der Farben falls die Zeile selektiert ist
			if(this.DataGridTableStyle.DataGrid is DataGridEx)
			{
				DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
				if(ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
				{
					backBrush = System.Drawing.SystemBrushes.ActiveCaption;
					foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;
				}
			}

			System.Drawing.Rectangle rect = bounds;
			g.FillRectangle(backBrush, rect);

			object val = this.GetColumnValueAtRow(source, rowNum);
			// Only System.Drawing.Icon values are drawn; any other value leaves just the filled
			// background.
			if (val != null && val is System.Drawing.Icon)
			{
				System.Drawing.Icon icon = (System.Drawing.Icon)val;

				if(icon != null)
				{				
					// Centres the icon at its own size: in a 100 by 20 cell, a 16 by 16 icon gets
					// x 42 and y 2. An icon larger than the cell gets offset 0 on that axis and is
					// drawn from the cell's corner at full size.
					int x = (bounds.Width - icon.Width) / 2;
					int y = (bounds.Height - icon.Height) / 2;

					if (x < 0) x = 0;
					if (y < 0) y = 0;

					System.Drawing.Rectangle iconRect = new Rectangle(bounds.X + x, bounds.Y + y, icon.Width, icon.Height);
					g.DrawIcon(icon,iconRect);
				}
			}
		}

	}
	//--- FormattableIconColumn


  public class FormattableBooleanColumn : System.Windows.Forms.DataGridBoolColumn
  {
    public event QUARORIO.CPTypes.Types.FormatCellEventHandler SetCellFormat;

    /// <summary>
    /// Raised from CheckBoxChanged for every change of the hosted check box, before the value is
    /// written to the row.
    /// </summary>
    public event BoolValueChangedEventHandler BoolValueChanged;

    /// <summary>
    /// Source from the last Edit; CheckBoxChanged writes to this source.
    /// </summary>
    private System.Windows.Forms.CurrencyManager m_cmSource;

    /// <summary>
    /// Row set by Edit and Commit; CheckBoxChanged writes to this row, and Commit compares it with
    /// m_leaveRow.
    /// </summary>
    private int m_iRowNum;

    /// <summary>
    /// One check box serves the whole column and is moved over whichever cell Edit is called for.
    /// </summary>
    private System.Windows.Forms.CheckBox myCheckBox = new System.Windows.Forms.CheckBox();

    /// <summary>
    /// Set once the check box has been added to the grid's Controls, so only the first Edit adds
    /// it.
    /// </summary>
    private bool m_bIsCheckBound;

    /// <summary>
    /// Cell bounds from the last Edit, repainted when the check box loses focus.
    /// </summary>
    private System.Drawing.Rectangle m_bounds;

	/// <summary>
	/// Row whose check box last lost focus, or -1 when there is none.
	/// </summary>
	private int m_leaveRow = -1;

	/// <summary>
	/// When true, the next Edit flips the loaded value once and then clears the flag.
	/// </summary>
	private bool m_doChange = false;

    public FormattableBooleanColumn()
    {
      myCheckBox.Visible = false;
      myCheckBox.CheckAlign = ContentAlignment.MiddleCenter;
      ///// Background Color of the Checkbox depened from the current Skin ////
      myCheckBox.BackColor = System.Drawing.SystemColors.ActiveCaption;
      myCheckBox.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
	  myCheckBox.Leave+=new EventHandler(CheckBoxLeave);
    }

    /// <summary>
    /// If the check box lost focus on the row still held in m_iRowNum, this arms m_doChange and
    /// clears m_leaveRow, so the sequence Leave, Commit, Edit ends with the next Edit flipping the
    /// value. Only after the comparison is m_iRowNum moved to the committed row.
    /// </summary>
    protected override bool Commit(CurrencyManager dataSource, int rowNum)
    {
		if (m_leaveRow == m_iRowNum)
		{
			m_leaveRow = -1;
			m_doChange = true;
		}
		m_iRowNum = rowNum;
      return base.Commit(dataSource, rowNum);
    }

    protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
    {
      if (!m_bIsCheckBound)
      {
        m_bIsCheckBound = true;
        this.DataGridTableStyle.DataGrid.Controls.Add(this.myCheckBox);
      }
      m_bounds = bounds;
      m_cmSource = source;
      // The handler is unhooked while the stored value is loaded, so loading neither raises
      // BoolValueChanged nor writes back. The cast needs a non-null bool; DBNull throws here.
      myCheckBox.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
      myCheckBox.Checked = (bool)this.GetColumnValueAtRow(source, rowNum);
      m_iRowNum = rowNum;
      // Hooked again before the optional flip below, so a flip caused by m_doChange goes through
      // CheckBoxChanged and reaches the row.
      myCheckBox.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
      myCheckBox.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
      myCheckBox.Visible = true;
      myCheckBox.Focus();
	if (m_doChange)
	{
		myCheckBox.Checked = !myCheckBox.Checked;
		m_doChange = false;
	}
	  this.DataGridTableStyle.DataGrid.Invalidate(bounds);
    }

    /// <summary>
    /// Brushes are chosen as in the other columns. The background is then filled LightGray for a
    /// disabled cell, or with the chosen back brush when args.Permission is false. With Permission
    /// true and the cell enabled, nothing is filled here. base.Paint then draws the check state
    /// unless the handler cleared UseBaseClassDrawing.
    /// </summary>
    protected override void Paint(System.Drawing.Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
    {
      int index = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
      DataGridFormatCellEventArgs args = new DataGridFormatCellEventArgs(rowNum,
                                                                         index,
                                                                         this.GetColumnValueAtRow(source, rowNum));
	  bool useBaseClassDrawing = true;
      if ((SetCellFormat != null))
      {
        this.SetCellFormat(this, args);

        if (args.BackBrush != null) backBrush = args.BackBrush;
        if (args.ForeBrush != null) foreBrush = args.ForeBrush;
		useBaseClassDrawing = args.UseBaseClassDrawing;
      }
      //spezielle Handhabung der Farben falls die Zeile selektiert ist
      if (this.DataGridTableStyle.DataGrid is DataGridEx)
      {
        DataGridEx ownGrid = (DataGridEx)this.DataGridTableStyle.DataGrid;
        if (ownGrid.ShowSelectionMark && ownGrid.CurrentRowIndex == rowNum)
        {
          backBrush = System.Drawing.SystemBrushes.ActiveCaption;
          foreBrush = System.Drawing.SystemBrushes.ActiveCaptionText;

        }
      }
      // Draw the Background
	  if (args != null)
	  {
		  if (args.DisableCell)
		  {
			  // DisableCell also passes LightGray on to base.Paint, while the fore brush stays as
			  // chosen above.
			  backBrush = Brushes.LightGray;
				g.FillRectangle(backBrush, bounds);
		  }
		  else
          if ( !args.Permission )
              g.FillRectangle(backBrush, bounds);
	  }
	  if (useBaseClassDrawing )
      base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
    }

    /// <summary>
    /// Row and column in the event arguments are always -1; only the check state is meaningful.
    /// </summary>
    private void CheckBoxChanged(object sender, System.EventArgs e)
    {
      // fire Bool Value Event
      if (this.BoolValueChanged != null)
      {
        // raised Event with Bool Value Params
        // row and column values are -1 because it is not required in Management Console and MLMA
        BoolValueChangedEventArgs args = new BoolValueChangedEventArgs(-1, -1, ((CheckBox)sender).Checked);
        this.BoolValueChanged(this, args);
      }
      // Each toggle goes straight into the data source through the saved source and row, without
      // waiting for Commit.
      this.SetColumnValueAtRow(m_cmSource, m_iRowNum, this.myCheckBox.Checked);

	  this.myCheckBox.Refresh();
    }

	/// <summary>
	/// Records the current row for the next Commit, hides the check box, and repaints the cell it
	/// covered so the painted check state shows again.
	/// </summary>
	private void CheckBoxLeave(object sender,EventArgs e)
	{
		m_leaveRow = m_iRowNum;
		myCheckBox.Visible = false;
		this.DataGridTableStyle.DataGrid.Invalidate(m_bounds);
	}
  }

  /// <summary>
  /// Carries a check state plus a row and a column that callers may change afterwards; BoolValue is
  /// fixed when the object is constructed.
  /// </summary>
  public class BoolValueChangedEventArgs : EventArgs 
  {
    private int columnVal;

    private int rowVal;

    private bool boolVal;

    public BoolValueChangedEventArgs(int row, int col, bool val)
    {
      this.rowVal  = row;
      this.columnVal = col;
      this.boolVal = val;
    }

    public int Column
    {
      get
      {
        return this.columnVal;
      } 
      set
      { 
        this.columnVal = value;
      }
    } 

    public int Row
    {
      get
      {
        return this.rowVal;
      } 
      set
      { 
        this.rowVal = value;
      }
    } 

    public bool BoolValue
    {
      get
      {
        return this.boolVal;
      } 
    } 
  }

  /// <summary>
  /// Signature of handlers for FormattableBooleanColumn.BoolValueChanged.
  /// </summary>
  public delegate void BoolValueChangedEventHandler(object sender, BoolValueChangedEventArgs e);

}
