using System;

namespace Dalrazo.Datos.Entidades
{
    public class Lote
    {
        private Lote(String codigo)
        {
            Codigo = codigo;
        }

        public String Codigo { get; private set; }

        /// <summary>
        /// Null cuando no hay código de lote.
        /// </summary>
        public static Lote Crear(String codigo)
        {
            return codigo == null ? null : new Lote(codigo);
        }
    }
}
