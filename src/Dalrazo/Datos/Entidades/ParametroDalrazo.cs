using System;

namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// Valor de un parámetro Dalrazo.
    /// </summary>
    public class ParametroDalrazo
    {
        public ParametroDalrazo(String nombre, String valor)
        {
            Nombre = nombre;
            Valor = valor;
        }

        public String Nombre { get; private set; }

        public String Valor { get; private set; }
    }
}
