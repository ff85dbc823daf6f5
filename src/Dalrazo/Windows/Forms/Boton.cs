using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Botón de las pantallas RF.
    /// </summary>
    public class Boton : Button
    {
    }
}
