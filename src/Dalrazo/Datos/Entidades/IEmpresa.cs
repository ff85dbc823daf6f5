using System;

namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// Empresa del grupo con la que se trabaja.
    /// </summary>
    public interface IEmpresa
    {
        String Codigo { get; }

        Grupo Grupo { get; }
    }
}
