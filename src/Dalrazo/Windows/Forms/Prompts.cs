using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Textos de una pantalla: el formato de la pantalla y la clave de texto de cada control.
    /// </summary>
    public class Prompts : Component
    {
        private readonly Dictionary<Control, String> claves = new Dictionary<Control, String>();

        public String Formato { get; set; }

        public void SetItem(Control control, String clave)
        {
            claves[control] = clave;
        }
    }
}
