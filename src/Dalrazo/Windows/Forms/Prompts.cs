using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Textos de una pantalla: el formato de la pantalla; la clave de texto de cada control no se
    /// guarda, pues nada la lee.
    /// </summary>
    public class Prompts : Component
    {
        public String Formato { get; set; }

        public void SetItem(Control control, String clave)
        {
        }
    }
}
