using System;

namespace Dalrazo.Impresion
{
    /// <summary>
    /// Guarda el documento como PDF en el fichero indicado.
    /// </summary>
    public class DestinoPdf : IDestinoImpresion
    {
        public DestinoPdf(String fichero)
        {
            Fichero = fichero;
        }

        public String Fichero { get; private set; }
    }
}
