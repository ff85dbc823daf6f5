/*
 * Read-only item record with code, description, first unit and an optional second unit, all set by
 * the constructor; check SegundaUnidad for null before using it.
 */
using System;

namespace Dalrazo.Datos.Entidades
{
    public class Articulo
    {
        public Articulo(String codigo, String descripcion, String primeraUnidad, String segundaUnidad)
        {
            Codigo = codigo;
            Descripcion = descripcion;
            PrimeraUnidad = primeraUnidad;
            SegundaUnidad = segundaUnidad;
        }

        public String Codigo { get; private set; }

        public String Descripcion { get; private set; }

        public String PrimeraUnidad { get; private set; }

        /// <summary>
        /// Null cuando el artículo no tiene segunda unidad.
        /// </summary>
        public String SegundaUnidad { get; private set; }
    }
}
