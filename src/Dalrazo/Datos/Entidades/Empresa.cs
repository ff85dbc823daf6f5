/*
 * Company identified by its group and its own code, both fixed at construction.
 */
using System;

namespace Dalrazo.Datos.Entidades
{
    public class Empresa : IEmpresa
    {
        public Empresa(Grupo grupo, String codigo)
        {
            Grupo = grupo;
            Codigo = codigo;
        }

        public String Codigo { get; private set; }

        public Grupo Grupo { get; private set; }
    }
}
