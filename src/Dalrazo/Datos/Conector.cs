using System;
using System.Data;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Conector sobre una conexión: cada llamada abre una transacción que se confirma al terminar,
    /// o se deshace y relanza la excepción si falla.
    /// </summary>
    public class Conector : IConector
    {
        public Conector(IDbConnection conexion)
        {
            Conexion = conexion;
        }

        public IDbConnection Conexion { get; private set; }

        public T Ejecutar<T>(Func<IContexto, T> funcion)
        {
            using (var transaccion = Conexion.BeginTransaction())
            {
                try
                {
                    var resultado = funcion(new Contexto(transaccion));
                    transaccion.Commit();
                    return resultado;
                }
                catch
                {
                    transaccion.Rollback();
                    throw;
                }
            }
        }

        public void Ejecutar(Action<IContexto> accion)
        {
            Ejecutar<Object>(contexto =>
            {
                accion(contexto);
                return null;
            });
        }
    }
}
