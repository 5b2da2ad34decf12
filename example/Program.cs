using System;
using System.Drawing;
using System.Windows.Forms;
using Conversation = ConversationControl.ConversationControl;

namespace Example
{
   /// <summary>
   /// Hosts the control on a form: Send adds the box's text from "Me" at the right, Reply adds it
   /// from "Them" at the left, Clear empties the conversation.
   /// </summary>
   internal static class Program
   {
      [STAThread]
      private static void Main()
      {
         var conversation = new Conversation { Dock = DockStyle.Fill };
         var text = new TextBox { Dock = DockStyle.Fill };
         var send = new Button { Text = "Send", Dock = DockStyle.Right };
         var reply = new Button { Text = "Reply", Dock = DockStyle.Right };
         var clear = new Button { Text = "Clear", Dock = DockStyle.Right };
         send.Click += (sender, e) =>
         {
            conversation.AddMessage("Me", DateTime.Now, text.Text, Color.White, Color.SteelBlue, Conversation.MessageAlignment.Right);
            text.Clear();
         };
         reply.Click += (sender, e) => conversation.AddMessage("Them", DateTime.Now, text.Text, Color.Black, Color.Gainsboro, Conversation.MessageAlignment.Left);
         clear.Click += (sender, e) => conversation.Clear();

         var bar = new Panel { Dock = DockStyle.Bottom, Height = 28 };
         bar.Controls.AddRange(new Control[] { text, send, reply, clear });
         var form = new Form { Text = "Conversation", ClientSize = new Size(400, 500) };
         form.Controls.AddRange(new Control[] { conversation, bar });
         Application.Run(form);
      }
   }
}
