/*
 * Hosts a grid that shows chat-style messages as bubbles, backed by a private DataTable. The
 * constructor builds the grid, attaches the creation and draw filters, then defines the table
 * columns and binds the table. AddMessage appends a table row. The grid then raises InitializeRow,
 * which writes the row's name, date and note as HTML into the one visible Conversation column and
 * gives that cell the row's colours. For right-aligned messages it also adds the row id to the
 * creation filter's list, which the filter reads when it places cells.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace ConversationControl
{
   public class ConversationControl : UserControl
   {
      /// <summary>
      /// Set the Alignment for the message
      /// </summary>
      public enum MessageAlignment
      {
         Left,
         Right
      }

      #region Structors
      public ConversationControl()
      {
         InitializeComponent();
         // HookupFilters must run before any row is bound, because UltraGrid1InitializeRow casts
         // the grid's CreationFilter to CellCreationFilter.
         HookupFilters();
         SetupGridData();
      }
      #endregion

      #region Methods
      private void HookupFilters()
      {
         // HorizontalOffset 50 is how far right-aligned bubbles shift, and also how much the
         // creation filter narrows the Conversation column.
         CellCreationFilter creationFilter = new CellCreationFilter
                                             {
                                                HorizontalOffset = 50
                                             };

         // Associate the IUIElementCreationFilter and IUIElementDrawFilter
         // objects with the ultraGrid object
         ultraGrid1.CreationFilter = creationFilter;

         CellDrawFilter drawFilter = new CellDrawFilter
                                     {
                                        CornerRadius = 10
                                     };

         ultraGrid1.DrawFilter = drawFilter;
      }

      private void SetupGridData()
      {
         // AutoIncrement lets AddMessage pass null for id and still get a unique key, which the
         // creation filter uses to recognise right-aligned rows.
         _dataTable.Columns.Add("id", typeof(Int32)).AutoIncrement = true;
         _dataTable.Columns.Add("Name", typeof(string));
         _dataTable.Columns.Add("Date", typeof(DateTime));
         _dataTable.Columns.Add("Note", typeof(string));
         _dataTable.Columns.Add("ForeColor", typeof(Color));
         _dataTable.Columns.Add("BackColor", typeof(Color));
         // This column order must match the value order in AddMessage and the hidden column
         // indexes in UltraGrid1InitializeLayout.
         _dataTable.Columns.Add("MessageAlignment", typeof(MessageAlignment));

         ultraGrid1.DataSource = _dataTable;
      }

      public void AddMessage(string user, DateTime time, string message, Color foreColor, Color backColor, MessageAlignment messageAlignment)
      {
         // Adding to the bound table raises InitializeRow for the new row before it is looked up
         // below.
         _dataTable.Rows.Add(null, user, time, message, foreColor, backColor, messageAlignment);

         // Get the new row
         UltraGridRow row = ultraGrid1.Rows[ultraGrid1.Rows.Count - 1];

         // Scroll the grid so the row is visible
         ultraGrid1.ActiveRowScrollRegion.ScrollRowIntoView(row);
      }

      public void Clear()
      {
         _dataTable.Clear();
      }
      #endregion
      #region EventHandlers

      private readonly DataTable _dataTable = new DataTable();

      private const string FormatText = @"<p><span style=""float:left;clear:left;font-weight:bold;"">{0}</span> <span style=""float:right;font-weight:bold;"">{1}</span></p>  <p><span style=""float:left;clear:left;"">{2}</span></p>";

      private void UltraGrid1InitializeLayout(object sender, InitializeLayoutEventArgs e)
      {
         if (e.Layout.Bands[0] != null)
         {
            // Indexes 0 to 6 are the seven data columns from SetupGridData, so only the added
            // Conversation column stays visible.
            e.Layout.Bands[0].Columns[0].Hidden = true;
            e.Layout.Bands[0].Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Bands[0].Columns[1].Hidden = true;
            e.Layout.Bands[0].Columns[2].Hidden = true;
            e.Layout.Bands[0].Columns[3].Hidden = true;
            e.Layout.Bands[0].Columns[4].Hidden = true;
            e.Layout.Bands[0].Columns[5].Hidden = true;
            e.Layout.Bands[0].Columns[6].Hidden = true;

            e.Layout.Bands[0].ColHeadersVisible = false;

            // The padding keeps text inside the bubble clear of the rounded corners, and the
            // spacing leaves room around each bubble.
            e.Layout.Bands[0].Override.CellPadding = 10;
            e.Layout.Bands[0].Override.CellSpacing = 3;

            e.Layout.Override.ActiveAppearancesEnabled = DefaultableBoolean.False;
            e.Layout.Override.SelectedAppearancesEnabled = DefaultableBoolean.False;

            var column = e.Layout.Bands[0].Columns.Add("Conversation");
            {
               // The creation filter replaces this width, sizing the column from the grid width
               // each time the grid's child elements are created.
               column.Width = 270;
               column.CellMultiLine = DefaultableBoolean.True;
               column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.HTML;
            }

            // AutoFree lets each row grow to fit its multi-line HTML content.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
         }
      }

      private void UltraGrid1InitializeRow(object sender, InitializeRowEventArgs e)
      {
         var appearance = new Infragistics.Win.Appearance
                          {
                             BackColor = (Color) e.Row.Cells["BackColor"].Value,
                             ForeColor = (Color) e.Row.Cells["ForeColor"].Value
                          };

         // The id recorded here is what the creation filter checks to move this row's cell right
         // by HorizontalOffset.
         if ((MessageAlignment)e.Row.Cells["MessageAlignment"].Value == MessageAlignment.Right)
            ((CellCreationFilter)ultraGrid1.CreationFilter).RightAlignedCellIDs.Add((int) e.Row.Cells["id"].Value);

         e.Row.Cells["Conversation"].Appearance = appearance;
         // The name and note are encoded, so that their markup characters show as text.
         e.Row.Cells["Conversation"].SetValue(string.Format(FormatText,
                                                      WebUtility.HtmlEncode(Convert.ToString(e.Row.Cells["Name"].Value)),
                                                      e.Row.Cells["Date"].Value,
                                                      WebUtility.HtmlEncode(Convert.ToString(e.Row.Cells["Note"].Value))), false);
      }

      private void ultraGrid1_BeforeRowActivate(object sender, RowEventArgs e)
      {
      }

      private void ultraGrid1_AfterRowActivate(object sender, EventArgs e)
      {
         // Get rid of the active row highlight 
         ultraGrid1.ActiveRow = null;
      }
      #endregion

      #region Code puked out by Visual Studio

      private UltraGrid ultraGrid1;

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // Components are disposed only on an explicit Dispose call, not from a finaliser.
         if (disposing && components != null)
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
         Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
         UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0", -1);
         UltraGridColumn ultraGridColumn1 = new UltraGridColumn("id");
         UltraGridColumn ultraGridColumn2 = new UltraGridColumn("Column 0");
         UltraGridColumn ultraGridColumn3 = new UltraGridColumn("Column 1");
         Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
         ultraGrid1 = new UltraGrid();
         ((System.ComponentModel.ISupportInitialize)(ultraGrid1)).BeginInit();
         this.SuspendLayout();
         // 
         // ultraGrid1
         // 
         appearance35.BackColor = System.Drawing.SystemColors.Window;
         appearance35.BorderColor = System.Drawing.SystemColors.InactiveCaption;
         this.ultraGrid1.DisplayLayout.Appearance = appearance35;
         ultraGridColumn1.Header.VisiblePosition = 0;
         ultraGridColumn1.Width = 63;
         ultraGridColumn2.Header.VisiblePosition = 1;
         ultraGridColumn3.Header.VisiblePosition = 2;
         ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
         this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
         this.ultraGrid1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
         this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
         appearance36.BackColor = System.Drawing.SystemColors.ActiveBorder;
         appearance36.BackColor2 = System.Drawing.SystemColors.ControlDark;
         appearance36.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
         appearance36.BorderColor = System.Drawing.SystemColors.Window;
         this.ultraGrid1.DisplayLayout.GroupByBox.Appearance = appearance36;
         appearance37.ForeColor = System.Drawing.SystemColors.GrayText;
         this.ultraGrid1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance37;
         this.ultraGrid1.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
         appearance38.BackColor = System.Drawing.SystemColors.ControlLightLight;
         appearance38.BackColor2 = System.Drawing.SystemColors.Control;
         appearance38.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
         appearance38.ForeColor = System.Drawing.SystemColors.GrayText;
         this.ultraGrid1.DisplayLayout.GroupByBox.PromptAppearance = appearance38;
         this.ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
         this.ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
         appearance39.BackColor = System.Drawing.SystemColors.Window;
         appearance39.ForeColor = System.Drawing.SystemColors.ControlText;
         this.ultraGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance39;
         appearance40.BackColor = System.Drawing.SystemColors.Highlight;
         appearance40.ForeColor = System.Drawing.SystemColors.HighlightText;
         this.ultraGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance40;
         this.ultraGrid1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
         this.ultraGrid1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
         appearance41.BackColor = System.Drawing.SystemColors.Window;
         this.ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance41;
         appearance42.BorderColor = System.Drawing.Color.Silver;
         appearance42.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
         this.ultraGrid1.DisplayLayout.Override.CellAppearance = appearance42;
         this.ultraGrid1.DisplayLayout.Override.CellPadding = 0;
         appearance43.BackColor = System.Drawing.SystemColors.Control;
         appearance43.BackColor2 = System.Drawing.SystemColors.ControlDark;
         appearance43.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
         appearance43.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
         appearance43.BorderColor = System.Drawing.SystemColors.Window;
         this.ultraGrid1.DisplayLayout.Override.GroupByRowAppearance = appearance43;
         appearance44.TextHAlignAsString = "Left";
         this.ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance44;
         this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
         this.ultraGrid1.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
         appearance45.BackColor = System.Drawing.SystemColors.Window;
         appearance45.BorderColor = System.Drawing.Color.Silver;
         this.ultraGrid1.DisplayLayout.Override.RowAppearance = appearance45;
         this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
         appearance46.BackColor = System.Drawing.SystemColors.ControlLight;
         this.ultraGrid1.DisplayLayout.Override.TemplateAddRowAppearance = appearance46;
         this.ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
         this.ultraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
         this.ultraGrid1.Dock = DockStyle.Fill;
         this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
         this.ultraGrid1.Margin = new Padding(4, 4, 4, 4);
         this.ultraGrid1.Name = "ultraGrid1";
         this.ultraGrid1.Size = new System.Drawing.Size(200, 185);
         this.ultraGrid1.TabIndex = 0;
         this.ultraGrid1.Text = "ultraGrid1";
         this.ultraGrid1.InitializeLayout += new InitializeLayoutEventHandler(this.UltraGrid1InitializeLayout);
         this.ultraGrid1.InitializeRow += new InitializeRowEventHandler(this.UltraGrid1InitializeRow);
         this.ultraGrid1.AfterRowActivate += new EventHandler(this.ultraGrid1_AfterRowActivate);
         this.ultraGrid1.BeforeRowActivate += new RowEventHandler(this.ultraGrid1_BeforeRowActivate);
         // 
         // ConversationControl
         // 
         this.AutoScaleDimensions = new SizeF(8F, 16F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Controls.Add(this.ultraGrid1);
         this.Margin = new Padding(4, 4, 4, 4);
         this.Name = "ConversationControl";
         this.Size = new System.Drawing.Size(200, 185);
         ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion
      #endregion
   }
}
