using System;

namespace Dalrazo.Rf.Componentes
{
    /// <summary>
    /// Identificador de aplicación GS1 leído de una etiqueta, con su valor.
    /// </summary>
    public class IdentificadorAplicacion
    {
        public IdentificadorAplicacion(String clave, String valor)
        {
            Clave = clave;
            Valor = valor;
        }

        public String Clave { get; private set; }

        public String Valor { get; private set; }
    }
}
