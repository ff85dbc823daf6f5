using System;

namespace Dalrazo.Impresion
{
    /// <summary>
    /// Plantilla de impresión de un documento (ALBARANES, ALBETIQ...) para un tipo y una opción.
    /// </summary>
    public class PlantillaImpresion
    {
        public PlantillaImpresion(String documento, String descripcion)
        {
            Documento = documento;
            Descripcion = descripcion;
        }

        public String Documento { get; private set; }
        public String Descripcion { get; private set; }
    }
}
