// Stand-in for the Infragistics WinForms grid (commercial, not to be had here), written from this
// project's calls: the layout, bands, columns, rows, cells, elements and events of the grid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
   #region Layout

   public class UltraGridLayout
   {
      public Appearance Appearance { get; set; }
      public List<UltraGridBand> BandsSerializer { get; } = new List<UltraGridBand>();
      public IReadOnlyList<UltraGridBand> Bands
      {
         get { return BandsSerializer; }
      }
      public UIElementBorderStyle BorderStyle { get; set; }
      public DefaultableBoolean CaptionVisible { get; set; }
      public GroupByBox GroupByBox { get; } = new GroupByBox();
      public int MaxColScrollRegions { get; set; }
      public int MaxRowScrollRegions { get; set; }
      public UltraGridOverride Override { get; } = new UltraGridOverride();
      public ScrollBounds ScrollBounds { get; set; }
      public ScrollStyle ScrollStyle { get; set; }
   }

   public class GroupByBox
   {
      public Appearance Appearance { get; set; }
      public Appearance BandLabelAppearance { get; set; }
      public UIElementBorderStyle BorderStyle { get; set; }
      public Appearance PromptAppearance { get; set; }
   }

   public class UltraGridOverride
   {
      public Appearance ActiveCellAppearance { get; set; }
      public Appearance ActiveRowAppearance { get; set; }
      public DefaultableBoolean ActiveAppearancesEnabled { get; set; }
      public DefaultableBoolean SelectedAppearancesEnabled { get; set; }
      public UIElementBorderStyle BorderStyleCell { get; set; }
      public UIElementBorderStyle BorderStyleRow { get; set; }
      public Appearance CardAreaAppearance { get; set; }
      public Appearance CellAppearance { get; set; }
      public int CellPadding { get; set; }
      public int CellSpacing { get; set; }
      public Appearance GroupByRowAppearance { get; set; }
      public Appearance HeaderAppearance { get; set; }
      public HeaderClickAction HeaderClickAction { get; set; }
      public HeaderStyle HeaderStyle { get; set; }
      public Appearance RowAppearance { get; set; }
      public DefaultableBoolean RowSelectors { get; set; }
      public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
      public RowSizing RowSizing { get; set; }
      public Appearance TemplateAddRowAppearance { get; set; }
   }

   public class RowScrollRegion
   {
      private readonly UltraGrid _grid;

      internal RowScrollRegion(UltraGrid grid)
      {
         _grid = grid;
      }

      public void ScrollRowIntoView(UltraGridRow row)
      {
         _grid.ScrollRowIntoView(row);
      }
   }

   #endregion

   #region Bands and columns

   public class UltraGridBand
   {
      /// <summary>
      /// The key and parent index are ignored in this stub, unlike Infragistics, where the band
      /// keeps its key.
      /// </summary>
      public UltraGridBand(string key, int parentIndex)
      {
      }

      public ColumnsCollection Columns { get; } = new ColumnsCollection();
      public UltraGridOverride Override { get; } = new UltraGridOverride();
      public bool ColHeadersVisible { get; set; }
   }

   public class ColumnsCollection
   {
      internal List<UltraGridColumn> List { get; private set; } = new List<UltraGridColumn>();

      public UltraGridColumn this[int index]
      {
         get { return List[index]; }
      }

      public UltraGridColumn this[string key]
      {
         get { return List.Find(column => column.Key == key); }
      }

      public void AddRange(object[] columns)
      {
         List.AddRange(columns.Cast<UltraGridColumn>());
      }

      /// <summary>
      /// Adds an unbound column, whose cells hold what SetValue gives them.
      /// </summary>
      public UltraGridColumn Add(string key)
      {
         var column = new UltraGridColumn(key);
         List.Add(column);
         return column;
      }

      /// <summary>
      /// The list's properties become the columns, in order; a column already there keeps its
      /// settings, and a column with no field goes.
      /// </summary>
      internal void Bind(PropertyDescriptorCollection properties)
      {
         var bound = new List<UltraGridColumn>();
         foreach (PropertyDescriptor property in properties)
         {
            UltraGridColumn column = this[property.Name] ?? new UltraGridColumn(property.Name);
            column.Property = property;
            bound.Add(column);
         }
         List = bound;
      }
   }

   public class UltraGridColumn
   {
      public UltraGridColumn(string key)
      {
         Key = key;
      }

      internal string Key { get; }
      internal PropertyDescriptor Property { get; set; }
      public ColumnHeader Header { get; } = new ColumnHeader();
      public int Width { get; set; }
      public bool Hidden { get; set; }
      public DefaultableBoolean CellMultiLine { get; set; }
      public ColumnStyle Style { get; set; }
   }

   public class ColumnHeader
   {
      /// <summary>
      /// VisiblePosition is stored but never read, and this stub's grid lays columns out in list
      /// order, unlike Infragistics, which orders columns by it.
      /// </summary>
      public int VisiblePosition { get; set; }
   }

   #endregion

   #region Rows and cells

   public class UltraGridRow
   {
      internal UltraGridRow(object listObject, ColumnsCollection columns)
      {
         Cells = columns.List.ToDictionary(column => column.Key, column => new UltraGridCell(listObject, column));
      }

      public IReadOnlyDictionary<string, UltraGridCell> Cells { get; }
   }

   /// <summary>
   /// A bound cell reads and writes its row's field; an unbound one holds its own value.
   /// </summary>
   public class UltraGridCell
   {
      private readonly object _listObject;
      private object _value;

      internal UltraGridCell(object listObject, UltraGridColumn column)
      {
         _listObject = listObject;
         Column = column;
      }

      internal UltraGridColumn Column { get; }

      /// <summary>
      /// Value has no setter in this stub, unlike Infragistics, where a cell's Value can be set
      /// directly; here only SetValue writes it.
      /// </summary>
      public object Value
      {
         get { return Column.Property == null ? _value : Column.Property.GetValue(_listObject); }
      }

      public Appearance Appearance { get; set; }

      /// <summary>
      /// storeInUndo is ignored in this stub, unlike Infragistics, which can record the change for
      /// undo.
      /// </summary>
      public void SetValue(object value, bool storeInUndo)
      {
         if (Column.Property == null)
            _value = value;
         else
            Column.Property.SetValue(_listObject, value);
      }
   }

   #endregion

   #region Elements

   public class UltraGridUIElement : UIElement
   {
      internal UltraGridUIElement(UltraGrid grid, Rectangle rect) : base(null, grid, rect)
      {
      }
   }

   public class RowUIElement : UIElement
   {
      internal RowUIElement(UltraGridUIElement parent, UltraGridRow row, Rectangle rect) : base(parent, parent.Control, rect)
      {
         Row = row;
      }

      public UltraGridRow Row { get; }
   }

   public class CellUIElement : UIElement
   {
      internal CellUIElement(RowUIElement parent, UltraGridCell cell, Rectangle rect) : base(parent, parent.Control, rect)
      {
         Row = parent.Row;
         Cell = cell;
      }

      public UltraGridRow Row { get; }
      public UltraGridCell Cell { get; }
   }

   #endregion

   #region Events

   public class InitializeLayoutEventArgs : EventArgs
   {
      internal InitializeLayoutEventArgs(UltraGridLayout layout)
      {
         Layout = layout;
      }

      public UltraGridLayout Layout { get; }
   }

   public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

   public class InitializeRowEventArgs : EventArgs
   {
      internal InitializeRowEventArgs(UltraGridRow row)
      {
         Row = row;
      }

      public UltraGridRow Row { get; }
   }

   public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

   public class RowEventArgs : EventArgs
   {
      internal RowEventArgs(UltraGridRow row)
      {
         Row = row;
      }

      public UltraGridRow Row { get; }
   }

   public delegate void RowEventHandler(object sender, RowEventArgs e);

   #endregion

   #region Enums

   public enum ColumnStyle { Default, HTML }

   public enum RowSizing { AutoFree }

   public enum RowSelectorHeaderStyle { SeparateElement }

   public enum HeaderClickAction { SortMulti }

   public enum ScrollBounds { ScrollToFill }

   public enum ScrollStyle { Immediate }

   #endregion
}
