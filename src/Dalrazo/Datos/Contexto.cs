/*
 * Wraps one open transaction so that every operation of a unit of work runs on it. The constructor
 * builds each package wrapper from that transaction. The context's own methods run their commands
 * on it too: AMedida and template lookup create them through UtilidadesContexto.CrearComando,
 * which attaches the transaction, and Imprimir hands it to MotorInformes. All of this ends with
 * the commit or rollback that Conector.Ejecutar applies to that transaction. The parameter
 * factories build ParametroFuncion values that AMedida binds to a stored procedure and, for output
 * ones, fills back after the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Datos.Entidades;
using Dalrazo.Impresion;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Contexto sobre una transacción abierta por el conector.
    /// </summary>
    public class Contexto : IContexto
    {
        public Contexto(IDbTransaction transaccion)
        {
            Transaccion = transaccion;
            Rf_sga_pkg = new Rf_sga_pkg(transaccion);
            Cs_accspy_pkg = new Cs_accspy_pkg(transaccion);
            Gacaja_pkg = new Gacaja_pkg(transaccion);
            Gamovilotcaja_pkg = new Gamovilotcaja_pkg(transaccion);
            Global = new Global(transaccion);
        }

        public IDbTransaction Transaccion { get; private set; }

        public Rf_sga_pkg Rf_sga_pkg { get; private set; }
        public Cs_accspy_pkg Cs_accspy_pkg { get; private set; }
        public Gacaja_pkg Gacaja_pkg { get; private set; }
        public Gamovilotcaja_pkg Gamovilotcaja_pkg { get; private set; }
        public Global Global { get; private set; }

        public ParametroFuncion<String> CrearParametroAlfanumerico(String nombre, String valor)
        {
            return new ParametroFuncion<String>(nombre, DireccionParametro.Entrada, valor);
        }

        public ParametroFuncion<String> CrearParametroAlfanumerico(String nombre, DireccionParametro direccion)
        {
            return new ParametroFuncion<String>(nombre, direccion, null);
        }

        public ParametroFuncion<Decimal?> CrearParametroNumerico(String nombre, Decimal? valor)
        {
            return new ParametroFuncion<Decimal?>(nombre, DireccionParametro.Entrada, valor);
        }

        /// <summary>
        /// Ejecuta el procedimiento a medida registrado para el proceso y el momento; si no hay
        /// ninguno, no hace nada. Los parámetros de salida recogen lo que devuelve.
        /// </summary>
        public void AMedida(String proceso, String momento, IParametroFuncion[] parametros)
        {
            // The procedure name is the process and the moment joined by a dot: proceso "X" with
            // momento "Y" calls X.Y.
            using (var comando = this.CrearComando(CommandType.StoredProcedure, proceso + "." + momento))
            {
                // ToArray runs the Select at once, so every parameter is added to the command
                // before it executes; left lazy, none would be bound.
                var parametrosBd = parametros.Select(p =>
                {
                    var parametroBd = comando.CreateParameter();
                    parametroBd.ParameterName = p.Nombre;
                    parametroBd.Direction = p.Direccion == DireccionParametro.Salida ? ParameterDirection.Output : ParameterDirection.Input;
                    // Null values are sent to the database as DBNull.
                    parametroBd.Value = p.ValorBd ?? DBNull.Value;
                    comando.Parameters.Add(parametroBd);
                    return parametroBd;
                }).ToArray();

                comando.ExecuteNonQuery();

                // parametrosBd keeps the order of parametros, so index i pairs each output
                // parameter with its bound database parameter; for ParametroFuncion, assigning
                // ValorBd turns DBNull into the type's default.
                for (int i = 0; i < parametros.Length; i++)
                    if (parametros[i].Direccion == DireccionParametro.Salida)
                        parametros[i].ValorBd = parametrosBd[i].Value;
            }
        }

        public PlantillaImpresion ObtenerPlantillaImpresion(IEmpresa empresa, String documento, String tipo, String opcion)
        {
            // The key follows the template table's key order: group code, company code, document,
            // type, option; a missing row or an empty DESCRIP gives null.
            var descripcion = UtilidadesContexto.ObtenerCampo(this, "PLANTILLAS", "DESCRIP", empresa.Grupo.Codigo, empresa.Codigo, documento, tipo, opcion);
            if (descripcion == null)
                throw new Exception(String.Format("No existe la plantilla de impresión {0} del tipo {1} con la opción {2}.", documento, tipo, opcion));

            return new PlantillaImpresion(documento, (String)descripcion);
        }

        public void Imprimir(PlantillaImpresion plantilla, IDictionary<String, Object> parametros, IDestinoImpresion destino)
        {
            MotorInformes.Imprimir(Transaccion, plantilla, parametros, destino);
        }
    }
}
