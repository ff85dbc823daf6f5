/*
 * Per-transaction context handed to each Conector.Ejecutar callback: the transaction itself, one
 * wrapper per database package, factories for procedure parameters, calls to custom procedures,
 * and print template lookup and printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Datos.Entidades;
using Dalrazo.Impresion;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Contexto de una transacción: los paquetes de la base de datos, los procesos a medida y la
    /// impresión.
    /// </summary>
    public interface IContexto
    {
        IDbTransaction Transaccion { get; }

        Rf_sga_pkg Rf_sga_pkg { get; }
        Cs_accspy_pkg Cs_accspy_pkg { get; }
        Gacaja_pkg Gacaja_pkg { get; }
        Gamovilotcaja_pkg Gamovilotcaja_pkg { get; }
        Global Global { get; }

        ParametroFuncion<String> CrearParametroAlfanumerico(String nombre, String valor);

        ParametroFuncion<String> CrearParametroAlfanumerico(String nombre, DireccionParametro direccion);

        ParametroFuncion<Decimal?> CrearParametroNumerico(String nombre, Decimal? valor);

        /// <summary>
        /// Output parameters in the array are filled in place after the call, so callers read them
        /// from the same objects they passed.
        /// </summary>
        void AMedida(String proceso, String momento, IParametroFuncion[] parametros);

        PlantillaImpresion ObtenerPlantillaImpresion(IEmpresa empresa, String documento, String tipo, String opcion);

        void Imprimir(PlantillaImpresion plantilla, IDictionary<String, Object> parametros, IDestinoImpresion destino);
    }
}
