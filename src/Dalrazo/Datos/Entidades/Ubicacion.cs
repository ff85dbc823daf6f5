using System;

namespace Dalrazo.Datos.Entidades
{
    public class Ubicacion
    {
        private Ubicacion(String codigo)
        {
            Codigo = codigo;
        }

        public String Codigo { get; private set; }

        /// <summary>
        /// Null cuando no hay código de ubicación.
        /// </summary>
        public static Ubicacion Crear(String codigo)
        {
            return codigo == null ? null : new Ubicacion(codigo);
        }
    }
}
