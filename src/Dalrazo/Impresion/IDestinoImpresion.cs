namespace Dalrazo.Impresion
{
    /// <summary>
    /// Destino al que se envía un documento impreso: una impresora o un fichero PDF.
    /// </summary>
    public interface IDestinoImpresion
    {
    }
}
