namespace Dalrazo.Rf.Componentes
{
    /// <summary>
    /// Panel que coloca sus controles uno tras otro.
    /// </summary>
    public class FlowLayoutPanel : System.Windows.Forms.FlowLayoutPanel
    {
    }
}
