using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.TPU.Controls;


namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime
{
	/// <summary>
	/// Popup window for selecting a country from a list.
	/// </summary>
	public class TpuPopupSelectCountry : TpuPopupBase
	{
		private System.ComponentModel.IContainer components;
		private TpuGrid gridItems;
		private List<String> _items;
		private String _currentItem;

		/// <summary>
		/// Initializes popup units and assigns title string.
		/// </summary>
		/// <param name="label">Title of popup</param>
		/// <param name="currentItem">currently selected country</param>
		/// <param name="items">List of countries.</param>
		public TpuPopupSelectCountry(String label, String currentItem, List<String> items)
		{
			InitializeComponent();
			_items = items;
			_currentItem = currentItem;
			// Stays None unless the user confirms with Enter, so a caller can tell a confirmed
			// choice from any other close by checking for OK.
			DialogResult = DialogResult.None;
			this.Label = label;
		}

		/// <summary>
		/// Keeps returned DialogResult value
		/// </summary>
		public DialogResult DialogResult { get; private set; }
		/// <summary>
		/// Keeps Tag value. You can use this value as a purpose of your choice.
		/// </summary>
		public object Tag { get; set; }
		/// <summary>
		/// Result holder. Value of item selected when popup is closed.
		/// </summary>
		public string Value { get; set; }
		/// <summary>
		/// Localized string that contains title information that is shown on popup form.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// Activates and initializes item-list on popup dialog.
		/// Base class is defining method called TpuActivate and can be overloaded by the derived popup-dialog.
		/// Typically a base setup by the base class is called by the derived class.
		/// </summary>
		protected override void TpuActivate()
		{
			try
			{
				base.TpuActivate();
				gridItems.Items.Clear();

				// Initialize a Grid. Grid has one Column and No Rows
				gridItems.SetSize(1, 1);
				gridItems.RowsHeader = 1;
				gridItems.Items[0, 0].Text = this.GetString("ListOfCountries");
				gridItems.Items.GetColumnInfo(0).Width = gridItems.Width - 1;

				// A null list leaves only the title header row, so nothing can be picked.
				if (_items != null)
				{
					int contentRow;

					foreach (String value in _items)
					{
						// The new row's index is one less than the value AddRow returns.
						contentRow = gridItems.Items.AddRow()-1;
						// The country string is kept in Tag because the cursor handler reads the
						// result from Tag, not from Text.
						gridItems.Items[0, contentRow].Tag = value;
						gridItems.Items[0, contentRow].Text = value;
						// This preselects the current country. With duplicate entries, the last
						// match wins. With no match, Row keeps its previous value.
						if (_currentItem != null && _currentItem.Equals(value))
						{
							gridItems.Row = contentRow;
						}
					}
				}

				gridItems.TpuInvalidate();
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}

		}

		private void gridItems_OnCursorChanged(Point cursor)
		{
			try
			{
				// The cursor can point outside the grid, so both coordinates are range-checked
				// before indexing Items.
				if (cursor.X < 0 || cursor.X > gridItems.Items.Columns - 1)
					return;
				if (cursor.Y < 0 || cursor.Y > gridItems.Items.Rows - 1)
					return;

				TpuGrid.TpuGridItem item = gridItems.Items[cursor.X, cursor.Y];
				if (item == null)
					return;

				// If a Tag is not a string, Value becomes null rather than throwing.
				this.Value = item.Tag as String;
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		/// <summary>
		/// Confirms with whatever Value the cursor handler stored last.
		/// </summary>
		private void gridItems_OnEnter()
		{
			try
			{
				DialogResult = DialogResult.OK;
				TpuFinishWindow();
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridItems = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid();
			this.SuspendLayout();
			// 
			// gridItems
			// 
			this.gridItems.BackColor = System.Drawing.Color.White;
			this.gridItems.Background = System.Drawing.Color.White;
			this.gridItems.Column = 0;
			this.gridItems.ColumnsHeader = 0;
			this.gridItems.DoubleBuffered = true;
			this.gridItems.Font = new System.Drawing.Font("Tahoma", 10F);
			this.gridItems.Location = new System.Drawing.Point(6, 3);
			this.gridItems.Name = "gridItems";
			this.gridItems.Row = 0;
			this.gridItems.RowsHeader = 1;
			this.gridItems.Size = new System.Drawing.Size(263, 141);
			this.gridItems.TabIndex = 1;
			this.gridItems.Text = "";
			this.gridItems.Transparent = false;
			this.gridItems.WholeLineSelection = true;
			this.gridItems.OnEnter += new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid.TpuGrid_OnEnter(this.gridItems_OnEnter);
			this.gridItems.OnCursorChanged += new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid.TpuGrid_OnCursorChanged(this.gridItems_OnCursorChanged);
			// 
			// TpuPopupSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.gridItems);
			this.Name = "TpuPopupSelect";
			this.Size = new System.Drawing.Size(275, 150);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
