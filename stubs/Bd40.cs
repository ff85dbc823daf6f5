// Stand-in for the database access library Dalrazo.Bd40: binds delegates to database functions.
using System;
using System.Data;

namespace Dalrazo.Bd40
{
    [AttributeUsage(AttributeTargets.Delegate)]
    public class NombreAttribute : Attribute
    {
        public NombreAttribute(string nombre) { Nombre = nombre; }
        public string Nombre { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class VARCHAR2Attribute : Attribute
    {
        public VARCHAR2Attribute(int longitud) { }
    }

    public class DalrazoException : Exception
    {
        public DalrazoException(string mensaje, string objeto) : base(mensaje) { }
    }
}

namespace Dalrazo.Bd40.Funciones
{
    public static class Funcion
    {
        /// <summary>
        /// Delegado de tipo T (con [Nombre("PKG.FUNCION")]) que, al invocarlo, ejecuta esa función
        /// como procedimiento almacenado en la conexión, en la transacción que recibe, con el otro
        /// argumento como parámetro de entrada (su nombre en mayúsculas), y devuelve el parámetro
        /// ReturnValue (DBNull = null). Solo admite la forma de delegado que se usa: transacción y
        /// texto, devolviendo texto. La base de datos en memoria tiene un solo esquema, así que
        /// p_propietario no cambia el nombre.
        /// </summary>
        public static T Crear<T>(IDbConnection p_conexion, string p_propietario) where T : class
        {
            var nombre = ((NombreAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(NombreAttribute))).Nombre;
            var parametro = typeof(T).GetMethod("Invoke").GetParameters()[1].Name.ToUpperInvariant();
            Func<IDbTransaction, string, string> funcion = (p_transaccion, p_valor) =>
            {
                using (var comando = p_conexion.CreateCommand())
                {
                    comando.CommandType = CommandType.StoredProcedure;
                    comando.CommandText = nombre;
                    comando.Transaction = p_transaccion;
                    var resultado = comando.CreateParameter();
                    resultado.Direction = ParameterDirection.ReturnValue;
                    comando.Parameters.Add(resultado);
                    var entrada = comando.CreateParameter();
                    entrada.ParameterName = parametro;
                    entrada.Value = p_valor ?? (object)DBNull.Value;
                    comando.Parameters.Add(entrada);
                    comando.ExecuteNonQuery();
                    return resultado.Value as string;
                }
            };
            return (T)(object)Delegate.CreateDelegate(typeof(T), funcion.Target, funcion.Method);
        }
    }
}
