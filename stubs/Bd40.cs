// Stand-in for the database access library Dalrazo.Bd40: binds delegates to database functions.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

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
        public VARCHAR2Attribute(int longitud) { Longitud = longitud; }
        public int Longitud { get; private set; }
    }

    public class DalrazoException : Exception
    {
        public DalrazoException(string mensaje, string objeto) : base(mensaje) { Objeto = objeto; }
        public string Objeto { get; private set; }
    }
}

namespace Dalrazo.Bd40.Funciones
{
    public static class Funcion
    {
        /// <summary>
        /// Delegado de tipo T (con [Nombre("PKG.FUNCION")]) que, al invocarlo, ejecuta esa función
        /// como procedimiento almacenado en la conexión, en la transacción que recibe: un parámetro
        /// de entrada por cada otro argumento (su nombre en mayúsculas) y, si T devuelve algo, un
        /// parámetro ReturnValue cuyo valor se devuelve (DBNull = null). La base de datos en memoria
        /// tiene un solo esquema, así que p_propietario no cambia el nombre.
        /// </summary>
        public static T Crear<T>(IDbConnection p_conexion, string p_propietario) where T : class
        {
            if (p_conexion == null)
                throw new ArgumentNullException(nameof(p_conexion));
            var tipo = typeof(T);
            if (!typeof(Delegate).IsAssignableFrom(tipo))
                throw new ArgumentException(String.Format("{0} no es un delegado.", tipo.Name));
            var atributo = (NombreAttribute)Attribute.GetCustomAttribute(tipo, typeof(NombreAttribute));
            if (atributo == null || String.IsNullOrEmpty(atributo.Nombre))
                throw new ArgumentException(String.Format("El delegado {0} no indica la función de base de datos (atributo Nombre).", tipo.Name));

            var invoke = tipo.GetMethod("Invoke");
            var argumentos = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var transaccion = argumentos.FirstOrDefault(a => typeof(IDbTransaction).IsAssignableFrom(a.Type));
            var entradas = argumentos.Where(a => a != transaccion).ToArray();
            var tamanos = invoke.GetParameters().Where(p => !typeof(IDbTransaction).IsAssignableFrom(p.ParameterType))
                .Select(p => { var v = (VARCHAR2Attribute)Attribute.GetCustomAttribute(p, typeof(VARCHAR2Attribute)); return v == null ? 0 : v.Longitud; }).ToArray();
            var retorno = invoke.ReturnType;

            Expression cuerpo = Expression.Call(typeof(Funcion).GetMethod(nameof(Ejecutar), BindingFlags.NonPublic | BindingFlags.Static),
                Expression.Constant(p_conexion, typeof(IDbConnection)),
                Expression.Constant(atributo.Nombre),
                transaccion == null ? (Expression)Expression.Constant(null, typeof(IDbTransaction)) : Expression.Convert(transaccion, typeof(IDbTransaction)),
                Expression.Constant(entradas.Select(a => a.Name.ToUpperInvariant()).ToArray()),
                Expression.Constant(tamanos),
                Expression.NewArrayInit(typeof(object), entradas.Select(a => Expression.Convert(a, typeof(object)))),
                Expression.Constant(retorno != typeof(void)));
            if (retorno != typeof(void))
                cuerpo = Expression.Call(typeof(Funcion).GetMethod(nameof(Convertir), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(retorno), cuerpo);
            return Expression.Lambda<T>(cuerpo, argumentos).Compile();
        }

        static object Ejecutar(IDbConnection p_conexion, string p_nombre, IDbTransaction p_transaccion, string[] p_nombres, int[] p_tamanos,
            object[] p_valores, bool p_conRetorno)
        {
            using (var comando = p_conexion.CreateCommand())
            {
                comando.CommandType = CommandType.StoredProcedure;
                comando.CommandText = p_nombre;
                comando.Transaction = p_transaccion;
                IDbDataParameter resultado = null;
                if (p_conRetorno)
                {
                    resultado = comando.CreateParameter();
                    resultado.ParameterName = "RETURN_VALUE";
                    resultado.Direction = ParameterDirection.ReturnValue;
                    comando.Parameters.Add(resultado);
                }
                for (var i = 0; i < p_nombres.Length; i++)
                {
                    var parametro = comando.CreateParameter();
                    parametro.ParameterName = p_nombres[i];
                    parametro.Direction = ParameterDirection.Input;
                    parametro.Value = p_valores[i] ?? DBNull.Value;
                    if (p_tamanos[i] > 0)
                        parametro.Size = p_tamanos[i];
                    comando.Parameters.Add(parametro);
                }
                comando.ExecuteNonQuery();
                return resultado == null ? null : resultado.Value;
            }
        }

        static R Convertir<R>(object p_valor)
        {
            if (p_valor == null || p_valor is DBNull)
                return default(R);
            var destino = Nullable.GetUnderlyingType(typeof(R)) ?? typeof(R);
            if (destino.IsInstanceOfType(p_valor))
                return (R)p_valor;
            return (R)Convert.ChangeType(p_valor, destino, CultureInfo.InvariantCulture);
        }
    }
}
