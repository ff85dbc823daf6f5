namespace Dalrazo.Datos
{
    /// <summary>
    /// Unidad de un artículo: la primera unidad o la de presentación.
    /// </summary>
    public enum TipoUnidadArticulo
    {
        PrimeraUnidad,
        Presentacion
    }
}
