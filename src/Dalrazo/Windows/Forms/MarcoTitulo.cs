using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
    /// <summary>
    /// Marco con título.
    /// </summary>
    public class MarcoTitulo : GroupBox
    {
    }
}
