namespace Dalrazo.Datos
{
    /// <summary>
    /// Dirección de un parámetro de una función de la base de datos.
    /// </summary>
    public enum DireccionParametro
    {
        Entrada,
        Salida
    }
}
