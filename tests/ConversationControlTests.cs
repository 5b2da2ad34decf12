/*
 * Tests the conversation control by hosting it on a shown form, reaching its grid as the control's
 * first child, and then checking the grid's rows and cells and the pixels of the grid drawn to a
 * bitmap. Expected positions come from the grid's cell spacing and the bubble widths derived from
 * the grid width. The assembly attribute turns off parallel test runs, so the tests, and the forms
 * they show, run one at a time.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using Conversation = ConversationControl.ConversationControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConversationControl.Tests
{
   /// <summary>
   /// Each test puts the control on a form, as a program does, and reaches its grid as its child.
   /// </summary>
   public class ConversationControlTests
   {
      /// <summary>
      /// One fixed time for every message, so the expected text built from FormatText matches the
      /// cell exactly.
      /// </summary>
      private static readonly DateTime Time = new DateTime(2026, 12, 13, 10, 30, 0);

      #region Helpers

      /// <summary>
      /// The form is shown so the docked control is laid out at the given client size before any
      /// message is added; the caller's using block disposes the form.
      /// </summary>
      private static Conversation Show(Form form, int width, int height)
      {
         var control = new Conversation { Dock = DockStyle.Fill };
         form.ClientSize = new Size(width, height);
         form.Controls.Add(control);
         form.Show();
         return control;
      }

      private static UltraGrid Grid(Conversation control)
      {
         // Relies on the grid being the control's first child; the cast throws if another control
         // comes first.
         return (UltraGrid) control.Controls[0];
      }

      /// <summary>
      /// DrawToBitmap goes through the grid's OnPaint, so layout, scrolling and both filters run
      /// just as on screen.
      /// </summary>
      private static Bitmap Draw(UltraGrid grid)
      {
         var bitmap = new Bitmap(grid.Width, grid.Height);
         grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
         return bitmap;
      }

      private static bool Is(Bitmap bitmap, int x, int y, Color color)
      {
         // ARGB values are compared because Color equality also compares names, so a known colour
         // would not equal the same pixel read back.
         return bitmap.GetPixel(x, y).ToArgb() == color.ToArgb();
      }

      /// <summary>
      /// The middle of the lines where the pixel at x is of the colour, or -1.
      /// </summary>
      private static int Middle(Bitmap bitmap, int x, Color color)
      {
         int[] lines = Enumerable.Range(0, bitmap.Height).Where(y => Is(bitmap, x, y, color)).ToArray();
         // Takes the middle entry of the matching lines, e.g. matches at y 10 to 14 give lines[2]
         // = 12; with gaps it is the middle match, not the midpoint.
         return lines.Length == 0 ? -1 : lines[lines.Length / 2];
      }

      #endregion

      [Fact]
      public void ShowsEachMessageAsABubbleInItsColoursAndAlignment()
      {
         using (var form = new Form())
         {
            Conversation control = Show(form, 300, 400);
            control.AddMessage("Ann", Time, "Hello Bob", Color.Red, Color.Yellow, Conversation.MessageAlignment.Left);
            control.AddMessage("Bob", Time, "Hi <Ann> & co", Color.Blue, Color.LightGreen, Conversation.MessageAlignment.Right);

            UltraGrid grid = Grid(control);
            Assert.Equal(2, grid.Rows.Count);
            // Reads the private static FormatText by reflection; if the field is renamed, GetField
            // gives null and GetValue throws.
            var format = (string) typeof(Conversation).GetField("FormatText", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            UltraGridCell cell = grid.Rows[1].Cells["Conversation"];
            // Markup characters in a message show as text.
            Assert.Equal(string.Format(format, "Bob", Time, "Hi &lt;Ann&gt; &amp; co"), cell.Value);
            Assert.Equal(Color.Blue, cell.Appearance.ForeColor);
            Assert.Equal(Color.LightGreen, cell.Appearance.BackColor);

            Bitmap bitmap = Draw(grid);
            // x 8 lies inside the left bubble and x 58 inside the right one, which starts 50 px
            // in; the right bubble's middle is lower because its message came second.
            int left = Middle(bitmap, 8, Color.Yellow);
            int right = Middle(bitmap, 58, Color.LightGreen);
            Assert.True(left >= 0 && right > left);
            // The bubbles' black outlines, the left one at the cell spacing (3), the right one 50 px in.
            Assert.True(Is(bitmap, 2, left, Color.Black) && Is(bitmap, 49, right, Color.Black));
            // x 45 is in the 50 px margin left of the right bubble, so it still shows the grid's
            // own colour.
            Assert.True(Is(bitmap, 45, right, SystemColors.Window));
            // The corner outside the left bubble's rounded outline keeps the grid's colour.
            Assert.True(Is(bitmap, 4, 2, SystemColors.Window));
            // The left message's red text must appear somewhere between x 10 and 209 above the
            // right bubble's middle line, which puts it in the first bubble.
            Assert.Contains(Enumerable.Range(10, 200), x => Enumerable.Range(0, right).Any(y => Is(bitmap, x, y, Color.Red)));
         }
      }

      [Fact]
      public void ClearEmptiesTheConversationAndLaterMessagesShowAgain()
      {
         using (var form = new Form())
         {
            Conversation control = Show(form, 300, 400);
            control.AddMessage("Bob", Time, "Hi", Color.Black, Color.LightGreen, Conversation.MessageAlignment.Right);
            control.Clear();
            UltraGrid grid = Grid(control);
            Assert.Empty(grid.Rows);

            control.AddMessage("Ann", Time, "Back", Color.Black, Color.Yellow, Conversation.MessageAlignment.Left);
            Assert.Single(grid.Rows);
            // A yellow pixel at x 8 shows that the message added after Clear is drawn, not just
            // held as a row.
            Assert.True(Middle(Draw(grid), 8, Color.Yellow) >= 0);
         }
      }

      [Fact]
      public void BubblesFollowTheGridWidth()
      {
         using (var form = new Form())
         {
            Conversation control = Show(form, 300, 400);
            control.AddMessage("Ann", Time, "Hello", Color.Black, Color.Yellow, Conversation.MessageAlignment.Left);

            Bitmap bitmap = Draw(Grid(control));
            int y = Middle(bitmap, 8, Color.Yellow);
            // The bubble starts at x 3 and is 300 - 50 - 22 = 228 wide.
            Assert.True(Is(bitmap, 230, y, Color.Yellow));
            // The bubble spans x 3 to 230, so x 234 lies past its right edge and keeps the grid's
            // colour.
            Assert.True(Is(bitmap, 234, y, SystemColors.Window));
         }
      }

      [Fact]
      public void TheNewestMessageIsScrolledIntoView()
      {
         using (var form = new Form())
         {
            // A height of 200 is too short for twelve bubbles, so reaching the last one must
            // scroll the first out of view.
            Conversation control = Show(form, 300, 200);
            control.AddMessage("Ann", Time, "First", Color.Black, Color.Yellow, Conversation.MessageAlignment.Left);
            for (int index = 0; index < 10; index++)
               control.AddMessage("Ann", Time, "More", Color.Black, Color.LightGray, Conversation.MessageAlignment.Left);
            control.AddMessage("Ann", Time, "Last", Color.Black, Color.LightGreen, Conversation.MessageAlignment.Left);

            Bitmap bitmap = Draw(Grid(control));
            // No yellow anywhere at x 8 means the first message has been scrolled away.
            Assert.True(Middle(bitmap, 8, Color.Yellow) < 0);
            Assert.True(Middle(bitmap, 8, Color.LightGreen) >= 0);
         }
      }

      [Fact]
      public void ActivatingARowLeavesNoActiveRow()
      {
         using (var form = new Form())
         {
            Conversation control = Show(form, 300, 400);
            control.AddMessage("Ann", Time, "Hello", Color.Black, Color.Yellow, Conversation.MessageAlignment.Left);
            UltraGrid grid = Grid(control);

            // The grid stores the row and then raises its activate events, so ActiveRow reads null
            // afterwards only if a handler of those events sets it back.
            grid.ActiveRow = grid.Rows[0];
            Assert.Null(grid.ActiveRow);
         }
      }
   }
}
