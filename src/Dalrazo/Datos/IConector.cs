using System;
using System.Data;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Ejecuta operaciones contra la base de datos, cada una en su propia transacción.
    /// </summary>
    public interface IConector
    {
        IDbConnection Conexion { get; }

        T Ejecutar<T>(Func<IContexto, T> funcion);

        void Ejecutar(Action<IContexto> accion);
    }
}
