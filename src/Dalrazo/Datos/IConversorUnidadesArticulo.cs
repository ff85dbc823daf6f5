namespace Dalrazo.Datos
{
    /// <summary>
    /// Convierte cantidades de un artículo entre la unidad guardada y la unidad de visualización.
    /// </summary>
    public interface IConversorUnidadesArticulo
    {
        decimal? ConvertirVisual(decimal? p_cantidadVisual);

        decimal? ConvertirAVisual(decimal? p_cantidad);
    }
}
