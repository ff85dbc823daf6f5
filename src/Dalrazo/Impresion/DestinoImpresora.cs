using System;

namespace Dalrazo.Impresion
{
    /// <summary>
    /// Envía el documento a la impresora indicada.
    /// </summary>
    public class DestinoImpresora : IDestinoImpresion
    {
        public DestinoImpresora(String impresora)
        {
            Impresora = impresora;
        }

        public String Impresora { get; private set; }
    }
}
