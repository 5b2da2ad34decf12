// Stand-in for the Infragistics WinForms grid (commercial, not to be had here), written from this
// project's calls: the filter interfaces, UI elements and appearances of Infragistics.Win.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
   #region Filters

   /// <summary>
   /// Asked by the grid for each element it creates: before its children are made (true: the filter
   /// made them) and once they are.
   /// </summary>
   public interface IUIElementCreationFilter
   {
      void AfterCreateChildElements(UIElement parent);
      bool BeforeCreateChildElements(UIElement parent);
   }

   /// <summary>
   /// Asked by the grid for each element it draws, in the phases GetPhasesToFilter returns. True
   /// skips what the grid would draw in that phase.
   /// </summary>
   public interface IUIElementDrawFilter
   {
      bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
      DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
   }

   [Flags]
   public enum DrawPhase
   {
      None = 0,
      BeforeDrawElement = 1,
      BeforeDrawBackColor = 2,
      BeforeDrawBorders = 4
   }

   public struct UIElementDrawParams
   {
      public UIElement Element;
      public Graphics Graphics;
      public AppearanceData AppearanceData;
   }

   public struct AppearanceData
   {
      public Alpha BorderAlpha;
      public Alpha BackColorAlpha;
   }

   #endregion

   #region Elements

   /// <summary>
   /// A rectangle of a control that the control lays out, then draws with its children.
   /// </summary>
   public abstract class UIElement
   {
      internal readonly List<UIElement> ChildElements = new List<UIElement>();

      internal UIElement(UIElement parent, Control control, Rectangle rect)
      {
         Parent = parent;
         Control = control;
         Rect = rect;
      }

      public Rectangle Rect { get; set; }

      public UIElement Parent { get; }

      public Control Control { get; }
   }

   #endregion

   #region Appearance

   public class Appearance
   {
      public Color BackColor { get; set; }
      public Color BackColor2 { get; set; }
      public Color ForeColor { get; set; }
      public Color BorderColor { get; set; }
      public GradientStyle BackGradientStyle { get; set; }
      public GradientAlignment BackGradientAlignment { get; set; }
      public TextTrimming TextTrimming { get; set; }
      public string TextHAlignAsString { get; set; }
   }

   public enum Alpha { Default, UseAlphaLevel }

   public enum DefaultableBoolean { True, False }

   public enum UIElementBorderStyle { Solid, Dotted }

   public enum GradientStyle { Vertical, Horizontal }

   public enum GradientAlignment { Element }

   public enum TextTrimming { EllipsisCharacter }

   public enum HeaderStyle { WindowsXPCommand }

   #endregion
}
