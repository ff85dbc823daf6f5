using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Etiqueta que muestra un dato.
    /// </summary>
    public class EtiquetaTexto : Label
    {
    }
}
