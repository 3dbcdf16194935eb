using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Ralratix.AcctAddIn
{
    class CustomDrawing
    {
        //This class is for doing something special Drawing...
        public CustomDrawing()
        {

        }
        public static void DrawTabItem(object sender, DrawItemEventArgs e, bool UseDark)
        {
            // True maps to style 1 and false to style 0. Style 2 is reachable only through the int
            // overload.
            if (UseDark == true)
                DrawTabItem(sender, e, 1);
            else
                DrawTabItem(sender, e, 0);
        }

        public static void DrawTabItem(object sender, DrawItemEventArgs e, int TabStyle)
        {
            //int tabstyle gets 0, 1, 2 (default, Blue, Silver style)
            DrawItemState state;
            Rectangle rectangle;
            TabControl tabControl = (TabControl)sender;

            //Get the state from our e, but we need it for our own drawing...
            if (e.State == DrawItemState.Default)
            {
                state = e.State;
                rectangle = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height + 1);
            }
            else //any other state, e.g. DrawItemState.Selected
            {
                state = DrawItemState.Default;
                // Non-default states are drawn as Default, with the text shifted 4 right and 3
                // down instead of 1 and 1.
                rectangle = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 3, e.Bounds.Width, e.Bounds.Height);
            }

            Color backcolor = tabControl.Parent.BackColor; //We need this cause tab(and tabs area..) does not have its own size not drawn..

            //Now draw it!
            //Clear the default drawing and draw the things with our own color and image...
            Rectangle rect = tabControl.ClientRectangle; //Do Not use e.Bounds..
            // At least one tab page is needed, else GetTabRect gets index -1.
            Rectangle LastTabRect = tabControl.GetTabRect(tabControl.TabCount-1);

            // Strip from the last tab's right edge to the control's right edge plus 6, starting 4
            // above and 4 taller. Width 300 with the last tab at X 180 and width 60 gives X 240
            // and width 66.
            Rectangle rectClear = new Rectangle(LastTabRect.X + LastTabRect.Width, LastTabRect.Y - 4, rect.Width-LastTabRect.X-LastTabRect.Width+6, LastTabRect.Height+4);

            using (SolidBrush sbClear = new SolidBrush(backcolor))
                e.Graphics.FillRectangle(sbClear, rectClear);

            DrawItemEventArgs newEvent = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, state, Color.White, backcolor);
            newEvent.DrawBackground();

            // A missing resource or a bad image is swallowed, so the tab text below is still
            // drawn.
            try
            {
                Assembly assem = Assembly.GetExecutingAssembly();
                using (System.IO.Stream stream = assem.GetManifestResourceStream("GarravexActiveN.Image.TabA.bmp"))
                using (Image img = Image.FromStream(stream))
                    e.Graphics.DrawImage(img, newEvent.Bounds); //to fill around the drawing(make lines between tabs)
                string imgname;
                // Style 1 and style 2 have their own image; any other value falls back to TabC.
                if (TabStyle == 1)
                {
                    imgname = "TabB.bmp";
                }
                else if (TabStyle == 2)
                {
                    imgname = "TabS.bmp";
                }
                else
                {
                    imgname = "TabC.bmp";
                }

                using (System.IO.Stream stream = assem.GetManifestResourceStream("GarravexActiveN.Image." + imgname))
                using (Image img = Image.FromStream(stream))
                    e.Graphics.DrawImage(img, rectClear);
            }
            catch
            { }

            newEvent.Graphics.DrawString(tabControl.TabPages[e.Index].Text, newEvent.Font, Brushes.Navy, rectangle, StringFormat.GenericDefault);
        }
    }
}
