using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Tabla de datos de las pantallas RF.
    /// </summary>
    public class Tabla : DataGridView
    {
    }
}
