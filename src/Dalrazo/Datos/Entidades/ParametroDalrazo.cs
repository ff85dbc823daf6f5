using System;

namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// Valor de un parámetro Dalrazo.
    /// </summary>
    public class ParametroDalrazo
    {
        public ParametroDalrazo(String valor)
        {
            Valor = valor;
        }

        public String Valor { get; private set; }
    }
}
