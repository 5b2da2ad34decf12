/*
 * Draws each grid cell as a rounded bubble filled with the cell's own appearance back colour, and
 * stops rows from painting their own back colour and borders. The grid first calls
 * GetPhasesToFilter to learn which phases this filter takes for an element. It then calls
 * DrawElement in those phases. Both methods tell rows and cells apart by element type.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace ConversationControl
{
   internal class CellDrawFilter : IUIElementDrawFilter
   {
      /// <summary>
      /// Radius in pixels of each bubble corner. Each corner arc is drawn inside a square 2 ×
      /// CornerRadius wide.
      /// </summary>
      private int _cornerRadius = 3;

      public int CornerRadius
      {
         get { return _cornerRadius; }
         set { _cornerRadius = value; }
      }

      #region IUIElementDrawFilter Membres

      public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
      {
         if (drawParams.Element is RowUIElement)
         {
            drawParams.AppearanceData.BorderAlpha = Alpha.UseAlphaLevel;
            Debug.WriteLine(drawPhase);
            // Returning true tells the grid this phase is handled, so rows skip their default back
            // colour and border drawing.
            return true;
         }
         else if (drawParams.Element is CellUIElement)
         {
            int left = drawParams.Element.Rect.X;
            int top = drawParams.Element.Rect.Y;
            int width = drawParams.Element.Rect.Width;
            int height = drawParams.Element.Rect.Height;

            using (var p = new GraphicsPath())
            {
               // The path runs clockwise from the top edge. With radius 10 and a cell at X 0 that
               // is 200 wide, the top line runs from 10 to 180, and the right top arc fills the
               // box from 180 to 200.
               p.AddLine(left + _cornerRadius, top, left + width - _cornerRadius*2, top);
               p.AddArc(left + width - _cornerRadius*2, top, _cornerRadius*2, _cornerRadius*2, 270, 90); // Right Top corner
               p.AddLine(left + width, top + _cornerRadius, left + width, top + height - _cornerRadius*2);
               p.AddArc(left + width - _cornerRadius*2, top + height - _cornerRadius*2, _cornerRadius*2, _cornerRadius*2, 0, 90); // Right Bottom Corner
               p.AddLine(left + width - _cornerRadius*2, top + height, left + _cornerRadius, top + height);
               p.AddArc(left, top + height - _cornerRadius*2, _cornerRadius*2, _cornerRadius*2, 90, 90); // Left Bottom Corner
               p.AddLine(left, top + height - _cornerRadius*2, left, top + _cornerRadius);
               p.AddArc(left, top, _cornerRadius*2, _cornerRadius*2, 180, 90); // Left Top Corner
               p.CloseFigure();

               // The 3-pixel pen is centred on the path and the fill comes after it, so the fill
               // covers the pen's inner half and only the outer edge shows as the border.
               var pen = new Pen(Color.Black, 3);
               drawParams.Graphics.DrawPath(pen, p);

               // This back colour comes from the per-row appearance that UltraGrid1InitializeRow
               // puts on the Conversation cell.
               var brush = new SolidBrush(((CellUIElement) drawParams.Element).Cell.Appearance.BackColor);
               using (var region = new Region(p))
                  drawParams.Graphics.FillRegion(brush, region);

               brush.Dispose();
               pen.Dispose();
            }

            // The bubble stands in for the grid's own back colour, and the method returns false, so
            // the grid still draws the cell's content over it.
            drawParams.AppearanceData.BackColorAlpha = Alpha.UseAlphaLevel;
         }

         return false;
      }

      public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
      {
         if (drawParams.Element is RowUIElement)
            return DrawPhase.BeforeDrawBackColor | DrawPhase.BeforeDrawBorders;
         else if (drawParams.Element is CellUIElement)
            return DrawPhase.BeforeDrawElement;

         // Any other element is drawn by the grid with no filtering.
         return DrawPhase.None;
      }

      #endregion
   }
}
