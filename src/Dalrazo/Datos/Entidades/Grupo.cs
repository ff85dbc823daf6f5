/*
 * Company group identified by its code, which is fixed at construction.
 */
using System;

namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// Grupo de empresas.
    /// </summary>
    public class Grupo
    {
        public Grupo(String codigo)
        {
            Codigo = codigo;
        }

        public String Codigo { get; private set; }
    }
}
