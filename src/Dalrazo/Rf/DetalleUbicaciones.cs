namespace Dalrazo.Rf
{
    /// <summary>
    /// Detalle de las ubicaciones de las que sale una línea.
    /// </summary>
    public class DetalleUbicaciones
    {
    }
}
