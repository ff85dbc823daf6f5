namespace Dalrazo.Rf.Lov
{
    /// <summary>
    /// Unidad en la que se da el ancho de una columna.
    /// </summary>
    public enum UnidadAncho
    {
        Pixel
    }
}
