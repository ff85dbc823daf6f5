// Stand-in for the Oracle client's command, transaction and parameter classes over the in-memory
// database (BaseDatosMemoria): TableDirect reads a row by primary key, StoredProcedure runs a
// procedure registered in BaseDatosMemoria.Procedimientos. No SQL.
using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace Dalrazo.Bd.Utilidades
{
    internal class TransaccionMemoria : IDbTransaction
    {
        readonly BaseDatosMemoria baseDatos;

        public TransaccionMemoria(BaseDatosMemoria p_baseDatos) { baseDatos = p_baseDatos; }

        public IDbConnection Connection { get { return baseDatos; } }
        public IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
        /// <summary>
        /// Commit accepts every pending change in the whole data set, and Rollback rejects every
        /// change since the last accept. This reaches beyond the work of this one transaction,
        /// unlike a database commit or rollback.
        /// </summary>
        public void Commit() { baseDatos.Datos.AcceptChanges(); }
        public void Rollback() { baseDatos.Datos.RejectChanges(); }
        public void Dispose() { }
    }

    internal class ParametroMemoria : IDbDataParameter
    {
        public ParametroMemoria() { Direction = ParameterDirection.Input; SourceVersion = DataRowVersion.Current; }

        public DbType DbType { get; set; }
        public ParameterDirection Direction { get; set; }
        public bool IsNullable { get { return true; } }
        public string ParameterName { get; set; }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
        public object Value { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        public int Size { get; set; }
    }

    internal class ParametrosMemoria : ArrayList, IDataParameterCollection
    {
        public object this[string parameterName]
        {
            get
            {
                var i = IndexOf(parameterName);
                if (i < 0)
                    throw new IndexOutOfRangeException(String.Format("No existe el parámetro {0}.", parameterName));
                return this[i];
            }
            set
            {
                var i = IndexOf(parameterName);
                if (i < 0) Add(value); else this[i] = value;
            }
        }

        public bool Contains(string parameterName) { return IndexOf(parameterName) >= 0; }

        public int IndexOf(string parameterName)
        {
            for (var i = 0; i < Count; i++)
                if (String.Equals(((IDataParameter)this[i]).ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public void RemoveAt(string parameterName)
        {
            var i = IndexOf(parameterName);
            if (i >= 0) RemoveAt(i);
        }
    }

    internal class ComandoMemoria : IDbCommand
    {
        readonly ParametrosMemoria parametros = new ParametrosMemoria();

        public ComandoMemoria(BaseDatosMemoria p_conexion) { Connection = p_conexion; CommandType = CommandType.Text; }

        public string CommandText { get; set; }
        public int CommandTimeout { get; set; }
        public CommandType CommandType { get; set; }
        public IDbConnection Connection { get; set; }
        public IDataParameterCollection Parameters { get { return parametros; } }
        public IDbTransaction Transaction { get; set; }
        public UpdateRowSource UpdatedRowSource { get; set; }

        BaseDatosMemoria BaseDatos { get { return (BaseDatosMemoria)Connection; } }

        public void Cancel() { }
        public IDbDataParameter CreateParameter() { return new ParametroMemoria(); }
        public void Prepare() { }
        public void Dispose() { }

        public int ExecuteNonQuery()
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                Action<IDbTransaction, IDataParameterCollection> procedimiento;
                // An unregistered procedure name is skipped here without error, whereas the
                // database rejects a call to a procedure that does not exist.
                if (CommandText != null && BaseDatos.Procedimientos.TryGetValue(CommandText, out procedimiento))
                    procedimiento(Transaction, parametros);
                return 0;
            }
            // Text commands throw here, whereas a real command runs them as SQL.
            throw new NotSupportedException("La base de datos en memoria solo ejecuta procedimientos registrados.");
        }

        public IDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (CommandType != CommandType.TableDirect)
                throw new NotSupportedException("La base de datos en memoria solo lee tablas por clave (TableDirect).");
            var tabla = BaseDatos.Datos.Tables[CommandText];
            if (tabla == null)
                throw new InvalidOperationException(String.Format("No existe la tabla {0}.", CommandText));
            var resultado = tabla.Clone();
            var fila = UtilidadesMemoria.Buscar(tabla, parametros.Cast<IDataParameter>().Select(p => p.Value).ToArray());
            if (fila != null)
                resultado.ImportRow(fila);
            return new DataTableReader(resultado);
        }

        public object ExecuteScalar()
        {
            using (var lector = ExecuteReader())
                return lector.Read() ? lector.GetValue(0) : null;
        }
    }
}
