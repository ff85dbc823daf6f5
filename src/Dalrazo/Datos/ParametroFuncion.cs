/*
 * Typed procedure parameter whose untyped ValorBd view lets the context bind it and write output
 * values back into Valor.
 */
using System;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Parámetro de función de tipo T (alfanumérico o numérico).
    /// </summary>
    public class ParametroFuncion<T> : IParametroFuncion
    {
        public ParametroFuncion(String nombre, DireccionParametro direccion, T valor)
        {
            Nombre = nombre;
            Direccion = direccion;
            Valor = valor;
        }

        public String Nombre { get; private set; }

        public DireccionParametro Direccion { get; private set; }

        public T Valor { get; set; }

        Object IParametroFuncion.ValorBd
        {
            get { return Valor; }
            // Null and DBNull become default(T), for example null for String and Decimal?; any
            // other value is cast to T.
            set { Valor = value == null || value is DBNull ? default(T) : (T)value; }
        }
    }
}
