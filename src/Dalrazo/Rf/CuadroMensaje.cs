/*
 * Shows a modal message box sized for the RF screen. The static Abrir overloads build a fixed
 * 220x150 dialog, show it over the given owner, dispose it once it closes and return the
 * DialogResult of the button pressed. With YesNo the bottom row holds Sí and No; otherwise it
 * holds a single button labelled OK or Aceptar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Cuadro de mensaje a la medida de la pantalla RF.
    /// </summary>
    public class CuadroMensaje : Form
    {
        public static DialogResult Abrir(String mensaje)
        {
            return Abrir(null, mensaje, BotonCuadroMensaje.Aceptar);
        }

        public static DialogResult Abrir(IWin32Window propietario, String mensaje)
        {
            return Abrir(propietario, mensaje, BotonCuadroMensaje.Aceptar);
        }

        public static DialogResult Abrir(IWin32Window propietario, String mensaje, BotonCuadroMensaje botones)
        {
            using (var cuadro = new CuadroMensaje(mensaje, botones))
                return cuadro.ShowDialog(propietario);
        }

        private CuadroMensaje(String mensaje, BotonCuadroMensaje botones)
        {
            var etiquetaMensaje = new Label { Dock = DockStyle.Fill, Padding = new Padding(8), Text = mensaje };
            var panelBotones = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            // This button is built first as the default one. With YesNo it is replaced, so the Sí
            // button becomes AcceptButton, gets the focus, and Enter answers Yes.
            var aceptar = new Button { Text = botones == BotonCuadroMensaje.Ok ? "OK" : "Aceptar", DialogResult = DialogResult.OK };
            if (botones == BotonCuadroMensaje.YesNo)
            {
                panelBotones.Controls.Add(new Button { Text = "No", DialogResult = DialogResult.No });
                aceptar = new Button { Text = "Sí", DialogResult = DialogResult.Yes };
            }
            panelBotones.Controls.Add(aceptar);
            AcceptButton = aceptar;
            Shown += (sender, e) => aceptar.Focus();

            Text = "Mensaje";
            ClientSize = new Size(220, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            // The fill label is added before the bottom panel because WinForms docks the control
            // added last first. The panel takes its strip and the label fills the rest.
            Controls.Add(etiquetaMensaje);
            Controls.Add(panelBotones);
        }
    }
}
