/*
 * Warehouse identified only by its code, set once at construction.
 */
using System;

namespace Dalrazo.Datos.Entidades
{
    public class Almacen
    {
        public Almacen(String codigo)
        {
            Codigo = codigo;
        }

        public String Codigo { get; private set; }
    }
}
