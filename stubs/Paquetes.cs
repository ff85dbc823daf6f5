// Stand-in for the ERP's smaller PL/SQL packages GACAJA_PKG, GAMOVILOTCAJA_PKG, GLOBAL and
// GAART_PKG over the in-memory database.
using System;
using System.Data;

namespace Dalrazo.Bd.Utilidades
{
    public class Gacaja_pkg
    {
        public Gacaja_pkg(IDbTransaction p_transaccion) { }

        /// <summary>Estado de un palé abierto (empezado): "AB".</summary>
        public string DAME_ESTADO_ABIERTA() { return "AB"; }
    }

    public class Gamovilotcaja_pkg
    {
        readonly IDbTransaction transaccion;

        public Gamovilotcaja_pkg(IDbTransaction p_transaccion) { transaccion = p_transaccion; }

        /// <summary>Si existe el albarán, el último movimiento del palé toma su fecha (devuelta en p_f_mov).</summary>
        public void CAMBIA_GAMOVICAJA_GAMOVI_F_MOV(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggalbtip_cod, int? p_n_albaran,
            ref DateTime? p_f_mov, string p_gacaja_cod)
        {
            var datos = UtilidadesMemoria.Datos(transaccion);
            var albaran = datos.Buscar("GGALBCAB", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggalbtip_cod, p_n_albaran);
            if (albaran == null || albaran.IsNull("F_ALBARAN"))
                return;
            var caja = datos.Buscar("GACAJA", p_empgrupo_cod, p_gacaja_cod);
            if (caja != null)
                caja["F_ULT_MOV"] = albaran["F_ALBARAN"];
            p_f_mov = albaran.Fec("F_ALBARAN");
        }
    }

    public class Global
    {
        readonly IDbTransaction transaccion;

        public Global(IDbTransaction p_transaccion) { transaccion = p_transaccion; }

        /// <summary>Clasificación del cliente para ese tipo de clasificación; null si no tiene.</summary>
        public string GGCLICLASI_GGCLASIF(string p_empgrupo_cod, string p_tip_vc, int p_ggclipr_cod, string p_ggclatip_cod)
        {
            var fila = UtilidadesMemoria.Datos(transaccion).Buscar("GGCLICLASI", p_empgrupo_cod, p_tip_vc, p_ggclipr_cod, p_ggclatip_cod);
            return fila == null ? null : fila.Cad("GGCLASIF_COD");
        }

        /// <summary>
        /// Cantidad × factor(origen) / factor(destino), con los factores del artículo (cuántas
        /// primeras unidades tiene una de esa unidad; la primera unidad vale 1). Null sigue null.
        /// </summary>
        public static decimal? GAUNITIP_C_CONVER_GAART(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, DateTime p_fecha,
            string p_gaunitip_cod_ori, string p_gaunitip_cod_int, string p_gaunitip_cod_des, decimal? p_cantidad)
        {
            if (!p_cantidad.HasValue)
                return null;
            if (p_gaunitip_cod_ori == p_gaunitip_cod_des)
                return p_cantidad;
            var datos = UtilidadesMemoria.Datos(p_transaccion);
            var articulo = datos.Buscar("GAART", p_empgrupo_cod, p_gaart_cod);
            if (articulo == null)
                throw new Exception(String.Format("No existe el artículo {0}.", p_gaart_cod));
            Func<string, decimal> factor = u =>
            {
                var fila = datos.Buscar("GAUNITIP_GAART", p_empgrupo_cod, p_gaart_cod, u);
                if (fila != null && fila.Dec("FACTOR") > 0)
                    return fila.Dec("FACTOR");
                if (u != null && u == articulo.Cad("GAUNITIP_COD_UNI1"))
                    return 1m;
                throw new Exception(String.Format("El artículo {0} no tiene factor de conversión para la unidad {1}.", p_gaart_cod, u));
            };
            return p_cantidad.Value * factor(p_gaunitip_cod_ori) / factor(p_gaunitip_cod_des);
        }
    }

    public static class Gaart_pkg
    {
        /// <summary>Primera unidad y unidad de presentación del artículo.</summary>
        public static void DAME_UNIDADES_ARTICULO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, out string p_gaunitip_cod_uni1,
            out string p_gaunitip_cod_presen, DateTime? p_fecha)
        {
            var articulo = UtilidadesMemoria.Datos(p_transaccion).Buscar("GAART", p_empgrupo_cod, p_gaart_cod);
            if (articulo == null)
                throw new Exception(String.Format("No existe el artículo {0}.", p_gaart_cod));
            p_gaunitip_cod_uni1 = articulo.Cad("GAUNITIP_COD_UNI1");
            p_gaunitip_cod_presen = articulo.Cad("GAUNITIP_COD_PRESEN");
        }
    }
}
