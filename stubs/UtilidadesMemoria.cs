// Stand-in helpers shared by the stand-in PL/SQL packages and the report renderer: row look-ups,
// typed field reads and the stock rules over the in-memory database (BaseDatosMemoria).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalrazo.Bd.Utilidades
{
    internal static class UtilidadesMemoria
    {
        public static DataSet Datos(IDbTransaction p_transaccion)
        {
            var bd = p_transaccion == null ? null : p_transaccion.Connection as BaseDatosMemoria;
            if (bd == null)
                throw new InvalidOperationException("La transacción no es de la base de datos en memoria.");
            return bd.Datos;
        }

        public static IEnumerable<DataRow> Filas(this DataSet p_datos, string p_tabla)
        {
            return p_datos.Tables[p_tabla].Rows.Cast<DataRow>().Where(f => f.RowState != DataRowState.Deleted);
        }

        /// <summary>Fila por clave primaria (valores en el orden de la clave); null si falta alguno o no existe.</summary>
        public static DataRow Buscar(DataTable p_tabla, object[] p_clave)
        {
            var clave = p_tabla.PrimaryKey;
            if (p_clave.Length != clave.Length || p_clave.Any(v => v == null || v is DBNull))
                return null;
            var valores = new object[clave.Length];
            for (var i = 0; i < clave.Length; i++)
                valores[i] = Convert.ChangeType(p_clave[i], clave[i].DataType);
            return p_tabla.Rows.Find(valores);
        }

        public static DataRow Buscar(this DataSet p_datos, string p_tabla, params object[] p_clave)
        {
            return Buscar(p_datos.Tables[p_tabla], p_clave);
        }

        /// <summary>Añade una fila con pares nombre, valor (null = DBNull).</summary>
        public static DataRow Insertar(this DataSet p_datos, string p_tabla, params object[] p_nombresValores)
        {
            var tabla = p_datos.Tables[p_tabla];
            var fila = tabla.NewRow();
            for (var i = 0; i < p_nombresValores.Length; i += 2)
                fila[(string)p_nombresValores[i]] = p_nombresValores[i + 1] ?? DBNull.Value;
            tabla.Rows.Add(fila);
            return fila;
        }

        public static string Cad(this DataRow p_fila, string p_columna)
        {
            return p_fila[p_columna] as string;
        }

        public static decimal? DecN(this DataRow p_fila, string p_columna)
        {
            return p_fila.IsNull(p_columna) ? (decimal?)null : Convert.ToDecimal(p_fila[p_columna]);
        }

        public static decimal Dec(this DataRow p_fila, string p_columna)
        {
            return p_fila.DecN(p_columna) ?? 0m;
        }

        public static int? EntN(this DataRow p_fila, string p_columna)
        {
            return p_fila.IsNull(p_columna) ? (int?)null : Convert.ToInt32(p_fila[p_columna]);
        }

        public static DateTime? Fec(this DataRow p_fila, string p_columna)
        {
            return p_fila.IsNull(p_columna) ? (DateTime?)null : (DateTime)p_fila[p_columna];
        }

        public static bool EsDePedido(this DataRow p_fila, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido)
        {
            return p_fila.Cad("EMPGRUPO_COD") == p_empgrupo_cod && p_fila.Cad("EMP_COD") == p_emp_cod && p_fila.Cad("TIP_VC") == p_tip_vc
                && p_fila.Cad("GGPEDTIP_COD") == p_ggpedtip_cod && p_fila.EntN("N_PEDIDO") == p_n_pedido;
        }

        public static bool EsDeAlbaran(this DataRow p_fila, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggalbtip_cod, int? p_n_albaran)
        {
            return p_fila.Cad("EMPGRUPO_COD") == p_empgrupo_cod && p_fila.Cad("EMP_COD") == p_emp_cod && p_fila.Cad("TIP_VC") == p_tip_vc
                && p_fila.Cad("GGALBTIP_COD") == p_ggalbtip_cod && p_fila.EntN("N_ALBARAN") == p_n_albaran;
        }

        public static IEnumerable<DataRow> LineasPedido(this DataSet p_datos, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido)
        {
            return p_datos.Filas("GGPEDLIN").Where(f => f.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido)).OrderBy(f => f.EntN("N_LIN"));
        }

        public static DataRow LineaPedido(this DataSet p_datos, string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, int p_n_lin)
        {
            return p_datos.Buscar("GGPEDLIN", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin);
        }

        /// <summary>Pendiente de una línea en primera unidad: max(0, pedido - servido - preparado); 0 si es histórica.</summary>
        public static decimal Pendiente(DataRow p_linea)
        {
            if (p_linea.Cad("HIST_SN") == "S")
                return 0m;
            return Math.Max(0m, p_linea.Dec("C_UNI1") - p_linea.Dec("C_SERV1") - p_linea.Dec("C_PREP1"));
        }

        public static bool EsActiva(DataRow p_caja)
        {
            var estado = p_caja.Cad("ESTADO");
            return estado == "A" || estado == "AB";
        }

        public static bool EsUbicacionPicking(this DataSet p_datos, string p_empgrupo_cod, string p_galmacen_cod, string p_gaubic_cod)
        {
            var ubicacion = p_datos.Buscar("GAUBIC", p_empgrupo_cod, p_galmacen_cod, p_gaubic_cod);
            return ubicacion != null && ubicacion.Cad("PICKING_SN") == "S";
        }

        public static bool EsUbicacionPicking(this DataSet p_datos, DataRow p_caja)
        {
            return p_datos.EsUbicacionPicking(p_caja.Cad("EMPGRUPO_COD"), p_caja.Cad("GALMACEN_COD"), p_caja.Cad("GAUBIC_COD"));
        }

        /// <summary>Stock disponible: palés del artículo y almacén activos (A o AB), fuera de expedición y con cantidad.</summary>
        public static IEnumerable<DataRow> CajasDisponibles(this DataSet p_datos, string p_empgrupo_cod, string p_gaart_cod, string p_galmacen_cod)
        {
            return p_datos.Filas("GACAJA").Where(c => c.Cad("EMPGRUPO_COD") == p_empgrupo_cod && c.Cad("GAART_COD") == p_gaart_cod
                && c.Cad("GALMACEN_COD") == p_galmacen_cod && EsActiva(c) && c.Cad("EXPEDICION_SN") != "S" && c.Dec("C_UNI1") > 0);
        }

        /// <summary>Del lote y de la ubicación dados (sin lote o sin ubicación, vale cualquiera).</summary>
        public static bool DelLoteYUbicacion(DataRow p_caja, string p_galotes_cod, string p_gaubic_cod)
        {
            return (String.IsNullOrEmpty(p_galotes_cod) || p_caja.Cad("GALOTES_COD") == p_galotes_cod)
                && (String.IsNullOrEmpty(p_gaubic_cod) || p_caja.Cad("GAUBIC_COD") == p_gaubic_cod);
        }

        /// <summary>Caducidad no anterior a la mínima (sin mínima o sin caducidad, vale).</summary>
        public static bool CaducidadValida(DataRow p_caja, DateTime? p_min_f_cad)
        {
            var f = p_caja.Fec("F_CADUCIDAD");
            return !p_min_f_cad.HasValue || !f.HasValue || f.Value.Date >= p_min_f_cad.Value.Date;
        }

        /// <summary>Siguiente SSCC propio: "0" + EMP_CODIGO_EAN (de la empresa, o el general) + serie (sigue al mayor usado) + dígito de control GS1.</summary>
        public static string NuevoSscc(this DataSet p_datos, string p_empgrupo_cod, string p_emp_cod)
        {
            var parametro = p_datos.Buscar("PARAMETROS", "EMP_CODIGO_EAN", p_empgrupo_cod, p_emp_cod) ?? p_datos.Buscar("PARAMETROS", "EMP_CODIGO_EAN", "", "");
            var prefijo = "0" + (parametro == null ? "" : parametro.Cad("VALOR") ?? "").Trim();
            var longitudSerie = 17 - prefijo.Length;
            if (longitudSerie < 1)
                throw new InvalidOperationException("El código EAN de la empresa (EMP_CODIGO_EAN) es demasiado largo para un SSCC.");
            long serie = 0;
            foreach (var codigo in p_datos.Filas("GACAJA").Select(f => f.Cad("GACAJA_COD")).Concat(p_datos.Filas("GVBULTO").Select(f => f.Cad("GACAJA_COD"))))
            {
                long n;
                if (codigo != null && codigo.Length == 18 && codigo.StartsWith(prefijo, StringComparison.Ordinal)
                    && long.TryParse(codigo.Substring(prefijo.Length, longitudSerie), out n))
                    serie = Math.Max(serie, n);
            }
            var cuerpo = prefijo + (serie + 1).ToString().PadLeft(longitudSerie, '0');
            if (cuerpo.Length != 17)
                throw new InvalidOperationException("Se ha agotado la serie de SSCC.");
            return cuerpo + DigitoControlGs1(cuerpo);
        }

        public static char DigitoControlGs1(string p_digitos)
        {
            var suma = 0;
            for (var i = 0; i < p_digitos.Length; i++)
                suma += (p_digitos[p_digitos.Length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
            return (char)('0' + (10 - suma % 10) % 10);
        }
    }
}
