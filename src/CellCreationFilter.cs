using System.Collections.Generic;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace ConversationControl
{
   /// <summary>
   /// Moves each message cell within its row after the grid has created the elements.
   /// </summary>
   internal class CellCreationFilter : IUIElementCreationFilter
   {
      private int _horizontalOffset = 10;
      private List<int> _rightAlignedCellIDs = new List<int>();

      public int HorizontalOffset
      {
         get { return _horizontalOffset; }
         set { _horizontalOffset = value; }
      }

      public List<int> RightAlignedCellIDs
      {
         get { return _rightAlignedCellIDs; }
         set { _rightAlignedCellIDs = value; }
      }

      public void AfterCreateChildElements(UIElement parent)
      {
         UltraGridUIElement uiElement = parent as UltraGridUIElement;
         if (uiElement != null)
         {
            UltraGrid grid = uiElement.Control as UltraGrid;
            // For example, a grid 300 wide with HorizontalOffset 50 gives a column 228 wide. This
            // leaves room for right-aligned cells to shift by HorizontalOffset.
            grid.DisplayLayout.Bands[0].Columns["Conversation"].Width = uiElement.Rect.Width - HorizontalOffset - 22;
         }

         CellUIElement cell = parent as CellUIElement;
         if (cell != null)
         {
            if (_rightAlignedCellIDs.Contains((int) cell.Row.Cells["id"].Value))
            {
               // The cell starts HorizontalOffset to the right of the row's left edge. Both cases
               // sit 1 pixel below the row top.
               cell.Rect = new Rectangle(new Point(cell.Parent.Rect.X + HorizontalOffset, cell.Parent.Rect.Y + 1), new Size(cell.Rect.Width, cell.Rect.Height));
            }
            else
            {
               cell.Rect = new Rectangle(new Point(cell.Rect.Location.X, cell.Parent.Rect.Y + 1), new Size(cell.Rect.Width, cell.Rect.Height));
            }
         }
      }

      public bool BeforeCreateChildElements(UIElement parent)
      {
         // Returning false lets the grid create child elements as usual.
         return false;
      }
   }
}
