/*
 * Panel that draws its own border and a bold title taken from Text, repainting whenever its size
 * or text changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Panel con borde que muestra su texto como título en la parte superior.
    /// </summary>
    public class Marco : Panel
    {
        public Marco()
        {
            // Redraws the whole panel on resize so the border follows the new edges.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        [Browsable(true)]
        public override String Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The -1 keeps the pen's right and bottom edges inside the control.
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            using (var fuente = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Text, fuente, new Point(6, 8), ForeColor);
        }
    }
}
