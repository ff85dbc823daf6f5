// Stand-in for the ERP's Oracle database: an in-memory System.Data.DataSet behind IDbConnection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Dalrazo.Bd.Utilidades
{
    public class BaseDatosMemoria : IDbConnection
    {
        /// <summary>
        /// Base de datos vacía: el esquema (EsquemaMemoria) sin filas y los procedimientos por defecto.
        /// </summary>
        public BaseDatosMemoria()
        {
            Datos = EsquemaMemoria.Crear();
            Procedimientos = new Dictionary<string, Action<IDbTransaction, IDataParameterCollection>>(StringComparer.OrdinalIgnoreCase);
            Procedimientos["GGMENVIO_PKG.DESCRIP"] = Ggmenvio_descrip;
        }

        /// <summary>
        /// Base de datos con las filas del recurso incrustado "DatosEjemplo.xml" (stubs/DatosEjemplo.xml).
        /// </summary>
        public static BaseDatosMemoria CargarDatosEjemplo()
        {
            var bd = new BaseDatosMemoria();
            using (var flujo = Assembly.GetExecutingAssembly().GetManifestResourceStream("DatosEjemplo.xml"))
            {
                if (flujo == null)
                    throw new InvalidOperationException("No se encuentra el recurso DatosEjemplo.xml.");
                bd.Datos.ReadXml(flujo, XmlReadMode.IgnoreSchema);
            }
            bd.Datos.AcceptChanges();
            return bd;
        }

        public DataSet Datos { get; private set; }

        public Dictionary<string, Action<IDbTransaction, IDataParameterCollection>> Procedimientos { get; private set; }

        public string ConnectionString { get; set; }
        public int ConnectionTimeout { get { return 0; } }
        public string Database { get { return "ERP"; } }
        /// <summary>
        /// Always reports Open, and Open, Close and Dispose do nothing here. ADO.NET provider
        /// connections, by contrast, report Closed until Open is called.
        /// </summary>
        public ConnectionState State { get { return ConnectionState.Open; } }
        public IDbTransaction BeginTransaction() { return new TransaccionMemoria(this); }
        /// <summary>
        /// The isolation level is ignored here, whereas provider connections start the transaction
        /// at the level requested.
        /// </summary>
        public IDbTransaction BeginTransaction(IsolationLevel il) { return BeginTransaction(); }
        public void ChangeDatabase(string databaseName) { }
        public void Close() { }
        public IDbCommand CreateCommand() { return new ComandoMemoria(this); }
        public void Open() { }
        public void Dispose() { }

        // GGMENVIO_PKG.DESCRIP(p_ggmenvio_cod) RETURN VARCHAR2: descripción de la forma de envío.
        private void Ggmenvio_descrip(IDbTransaction p_transaccion, IDataParameterCollection p_parametros)
        {
            var cod = ((IDataParameter)p_parametros["P_GGMENVIO_COD"]).Value as string;
            var fila = cod == null ? null : Datos.Tables["GGMENVIO"].Rows.Find(cod);
            foreach (IDataParameter p in p_parametros)
                if (p.Direction == ParameterDirection.ReturnValue)
                    p.Value = fila == null ? DBNull.Value : fila["DESCRIP"];
        }
    }
}
