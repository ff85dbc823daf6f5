using System;
using System.Windows.Forms;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Control que recibe el foco cuando se muestra el formulario.
    /// </summary>
    public class FocoInicial
    {
        public FocoInicial(Form formulario, Control control)
        {
            formulario.Shown += (sender, e) => control.Focus();
        }
    }
}
