using System.Windows.Forms;

namespace Dalrazo.Rf
{
    public static class UtilidadesForms
    {
        /// <summary>
        /// El control recibirá el foco cuando se muestre el formulario.
        /// </summary>
        public static FocoInicial EstablecerFoco(Form formulario, Control control)
        {
            return new FocoInicial(formulario, control);
        }
    }
}
