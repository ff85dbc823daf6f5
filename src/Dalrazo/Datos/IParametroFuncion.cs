using System;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Parámetro de una función o procedimiento de la base de datos.
    /// </summary>
    public interface IParametroFuncion
    {
        String Nombre { get; }

        DireccionParametro Direccion { get; }

        /// <summary>
        /// Valor tal como se intercambia con la base de datos.
        /// </summary>
        Object ValorBd { get; set; }
    }
}
