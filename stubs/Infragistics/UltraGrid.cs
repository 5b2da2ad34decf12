// Stand-in for the Infragistics WinForms grid (commercial, not to be had here), written from this
// project's calls: the grid binds a list, follows its changes, lays out one element a row and a
// cell through the creation filter, and paints them through the draw filter. HTML cells show
// their text plain, tags dropped, entities decoded and one line a paragraph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
   public class UltraGrid : Control, ISupportInitialize
   {
      private readonly List<UltraGridRow> _rows = new List<UltraGridRow>();
      private IList _list;
      private UltraGridRow _activeRow;
      private UltraGridRow _scrollTarget;
      private int _firstRow;
      private UltraGridUIElement _element;

      public UltraGrid()
      {
         ActiveRowScrollRegion = new RowScrollRegion(this);
         DoubleBuffered = true;
      }

      #region Properties

      public UltraGridLayout DisplayLayout { get; } = new UltraGridLayout();

      public IUIElementCreationFilter CreationFilter { get; set; }

      public IUIElementDrawFilter DrawFilter { get; set; }

      public IReadOnlyList<UltraGridRow> Rows
      {
         get { return _rows; }
      }

      public RowScrollRegion ActiveRowScrollRegion { get; }

      /// <summary>
      /// Binds the grid to the list of the source: band 0 takes the list's columns, then
      /// InitializeLayout is raised, then a row is made for each item.
      /// </summary>
      public object DataSource
      {
         set
         {
            _list = (IList) ListBindingHelper.GetList(value);
            ((IBindingList) _list).ListChanged += ListChanged;
            DisplayLayout.Bands[0].Columns.Bind(ListBindingHelper.GetListItemProperties(_list));
            InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
            LoadRows();
         }
      }

      /// <summary>
      /// Setting a row raises BeforeRowActivate, then AfterRowActivate; setting null raises nothing.
      /// </summary>
      public UltraGridRow ActiveRow
      {
         get { return _activeRow; }
         set
         {
            if (value != null)
               BeforeRowActivate?.Invoke(this, new RowEventArgs(value));
            _activeRow = value;
            if (value != null)
               AfterRowActivate?.Invoke(this, EventArgs.Empty);
         }
      }

      public event InitializeLayoutEventHandler InitializeLayout;
      public event InitializeRowEventHandler InitializeRow;
      public event RowEventHandler BeforeRowActivate;
      public event EventHandler AfterRowActivate;

      #endregion

      #region Data

      private void ListChanged(object sender, ListChangedEventArgs e)
      {
         if (e.ListChangedType == ListChangedType.ItemAdded)
            AddRow(e.NewIndex);
         else if (e.ListChangedType == ListChangedType.Reset)
            LoadRows();
         Invalidate();
      }

      private void LoadRows()
      {
         _rows.Clear();
         _activeRow = _scrollTarget = null;
         _firstRow = 0;
         for (int index = 0; index < _list.Count; index++)
            AddRow(index);
      }

      private void AddRow(int index)
      {
         var row = new UltraGridRow(_list[index], DisplayLayout.Bands[0].Columns);
         _rows.Insert(index, row);
         InitializeRow?.Invoke(this, new InitializeRowEventArgs(row));
      }

      internal void ScrollRowIntoView(UltraGridRow row)
      {
         _scrollTarget = row;
         Invalidate();
      }

      #endregion

      #region Layout

      /// <summary>
      /// Lays the elements out again while the creation filter changes the visible columns' widths.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         int widths;
         do
         {
            widths = VisibleColumns().Sum(column => column.Width);
            _element = new UltraGridUIElement(this, ClientRectangle);
            CreateChildElements(_element, () => CreateRowElements(e.Graphics));
         }
         while (widths != VisibleColumns().Sum(column => column.Width));
         DrawElement(_element, e.Graphics);
      }

      private List<UltraGridColumn> VisibleColumns()
      {
         return DisplayLayout.Bands[0].Columns.List.FindAll(column => !column.Hidden);
      }

      private void CreateChildElements(UIElement element, Action createChildren)
      {
         if (CreationFilter == null || !CreationFilter.BeforeCreateChildElements(element))
            createChildren();
         CreationFilter?.AfterCreateChildElements(element);
      }

      /// <summary>
      /// One row element a row from the first one scrolled to, as tall as its wrapped text with the
      /// band's cell padding and spacing; one cell element a visible column, inset by the spacing.
      /// </summary>
      private void CreateRowElements(Graphics graphics)
      {
         UltraGridOverride bandOverride = DisplayLayout.Bands[0].Override;
         int padding = bandOverride.CellPadding;
         int spacing = bandOverride.CellSpacing;
         List<UltraGridColumn> columns = VisibleColumns();
         int[] heights = _rows.Select(row => columns.Select(column => TextHeight(graphics, row.Cells[column.Key], column.Width - 2 * padding)).DefaultIfEmpty().Max() + 2 * (padding + spacing)).ToArray();

         int target = _rows.IndexOf(_scrollTarget);
         if (target >= 0)
         {
            _firstRow = Math.Min(_firstRow, target);
            while (_firstRow < target && heights.Skip(_firstRow).Take(target - _firstRow + 1).Sum() > _element.Rect.Height)
               _firstRow++;
         }

         int top = _element.Rect.Top;
         for (int index = _firstRow; index < _rows.Count && top < _element.Rect.Bottom; index++)
         {
            var rowElement = new RowUIElement(_element, _rows[index], new Rectangle(_element.Rect.Left, top, _element.Rect.Width, heights[index]));
            _element.ChildElements.Add(rowElement);
            CreateChildElements(rowElement, () =>
            {
               int left = rowElement.Rect.Left + spacing;
               foreach (UltraGridColumn column in columns)
               {
                  var cellElement = new CellUIElement(rowElement, rowElement.Row.Cells[column.Key], new Rectangle(left, rowElement.Rect.Top + spacing, column.Width, rowElement.Rect.Height - 2 * spacing));
                  rowElement.ChildElements.Add(cellElement);
                  CreateChildElements(cellElement, () => { });
                  left += column.Width + spacing;
               }
            });
            top += heights[index];
         }
      }

      private int TextHeight(Graphics graphics, UltraGridCell cell, int width)
      {
         return (int) Math.Ceiling(graphics.MeasureString(CellText(cell), Font, width).Height);
      }

      private static string CellText(UltraGridCell cell)
      {
         string text = Convert.ToString(cell.Value);
         if (cell.Column.Style != ColumnStyle.HTML)
            return text;
         return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, @"</p>\s*", "\n"), "<[^>]*>", "").Trim());
      }

      #endregion

      #region Drawing

      /// <summary>
      /// Draws the back colour, the border, then the content and children of an element, asking the
      /// draw filter in each phase it wants.
      /// </summary>
      private void DrawElement(UIElement element, Graphics graphics)
      {
         var drawParams = new UIElementDrawParams { Element = element, Graphics = graphics };
         DrawPhase phases = DrawFilter == null ? DrawPhase.None : DrawFilter.GetPhasesToFilter(ref drawParams);
         if (Filter(phases, DrawPhase.BeforeDrawElement, ref drawParams))
            return;

         var cellElement = element as CellUIElement;
         Appearance appearance = cellElement != null ? cellElement.Cell.Appearance : element is RowUIElement ? DisplayLayout.Override.RowAppearance : DisplayLayout.Appearance;
         Rectangle rect = element.Rect;
         // An alpha set to UseAlphaLevel by the filter leaves the colour out (no alpha level is set).
         if (!Filter(phases, DrawPhase.BeforeDrawBackColor, ref drawParams) && drawParams.AppearanceData.BackColorAlpha != Alpha.UseAlphaLevel && appearance != null && !appearance.BackColor.IsEmpty)
            using (var brush = new SolidBrush(appearance.BackColor))
               graphics.FillRectangle(brush, rect);
         if (!Filter(phases, DrawPhase.BeforeDrawBorders, ref drawParams) && appearance != null && !appearance.BorderColor.IsEmpty)
            using (var pen = new Pen(appearance.BorderColor))
               graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

         if (cellElement != null)
         {
            int padding = DisplayLayout.Bands[0].Override.CellPadding;
            rect.Inflate(-padding, -padding);
            using (var brush = new SolidBrush(appearance == null || appearance.ForeColor.IsEmpty ? ForeColor : appearance.ForeColor))
               graphics.DrawString(CellText(cellElement.Cell), Font, brush, rect);
         }
         foreach (UIElement child in element.ChildElements)
            DrawElement(child, graphics);
      }

      private bool Filter(DrawPhase phases, DrawPhase phase, ref UIElementDrawParams drawParams)
      {
         return (phases & phase) != 0 && DrawFilter.DrawElement(phase, ref drawParams);
      }

      #endregion

      #region Mouse

      protected override void OnMouseDown(MouseEventArgs e)
      {
         base.OnMouseDown(e);
         var rowElement = (RowUIElement) _element?.ChildElements.Find(element => element.Rect.Contains(e.Location));
         if (rowElement != null)
            ActiveRow = rowElement.Row;
      }

      #endregion

      #region ISupportInitialize

      public void BeginInit()
      {
      }

      public void EndInit()
      {
      }

      #endregion
   }
}
