/*
 * Wraps calls to the RF_SGA_PKG package so that callers work in display units. Each method takes
 * the package object and one or two article converters. Quantities going in are turned into the
 * stored unit with ConvertirVisual. Quantities coming back are turned into display units with
 * ConvertirAVisual, either through out parameters or by rewriting the C_UNI1 field of each result
 * row. The methods are static and keep no state of their own; each call runs on the transaction
 * the package object was built with.
 */
using System;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Rf;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Llamadas a RF_SGA_PKG con las cantidades en unidades de visualización: las de entrada se
    /// pasan a la unidad guardada y las de salida a la de visualización con los conversores dados.
    /// </summary>
    public static class UtilidadesRf_sga_pkg
    {
        /// <summary>
        /// Both quantities returned by the package, to pick and remaining, pass through
        /// p_conversor, so they reach the caller in that converter's display unit.
        /// </summary>
        public static void DAME_CANTIDAD_ARTICULO_PICKING(Rf_sga_pkg p_paquete, IConversorUnidadesArticulo p_conversor, IConversorUnidadesArticulo p_conversor2,
            String p_empgrupo_cod, String p_galmacen_cod, String p_gaart_cod, out Decimal? p_c_recoger, out Decimal? p_c_resto)
        {
            p_paquete.DAME_CANTIDAD_ARTICULO_PICKING(p_empgrupo_cod, p_galmacen_cod, p_gaart_cod, out p_c_recoger, out p_c_resto);
            p_c_recoger = p_conversor.ConvertirAVisual(p_c_recoger);
            p_c_resto = p_conversor.ConvertirAVisual(p_c_resto);
        }

        /// <summary>
        /// La cantidad de cada palé se devuelve en la primera unidad, sin convertir.
        /// </summary>
        public static Rf_sga_pkg__DAME_LISTA_SSCC_PICK_PRIOR_C_RES[] DAME_LISTA_SSCC_PICK_PRIOR_C(Rf_sga_pkg p_paquete, IConversorUnidadesArticulo p_conversor, IConversorUnidadesArticulo p_conversor2,
            String p_empgrupo_cod, String p_emp_cod, String p_gaart_cod, String p_galotes_cod, String p_galmacen_cod, Cantidad? p_c_pendiente, String p_tip_vc,
            Int32? p_ggclipr_cod, DateTime? p_f_ped, DateTime? p_galotes_min_f_cad, Int32? p_galclpr_cod, String p_sga_criterio_extraer_caja, String p_gaplaexp_cod,
            Int32? p_n_lista, Int32? p_n_lin_lista, String p_gaubic_cod, String p_sga_extraer_f_cad_tratar, String p_sga_extraer_f_cad_gaclatip_cod,
            String p_sga_extraer_f_cad_def_gaclatip, String p_sga_extraer_f_cad_dias_def)
        {
            // Rows come back exactly as the package returns them; the call forwards the group,
            // item, lot, warehouse, location and minimum expiry date, in that order.
            return p_paquete.DAME_LISTA_SSCC_PICK_PRIOR_C(p_empgrupo_cod, p_gaart_cod, p_galotes_cod, p_galmacen_cod, p_gaubic_cod, p_galotes_min_f_cad);
        }

        public static Rf_sga_pkg__DAME_DATOS_EXTRACCION_CAJAS_RES[] DAME_DATOS_EXTRACCION_CAJAS(Rf_sga_pkg p_paquete, IConversorUnidadesArticulo p_conversor,
            String p_empgrupo_cod, String p_gaart_cod, String p_galmacen_cod, String p_galotes_cod, String p_gaubic_cod, Decimal? p_c_pendiente, Decimal? p_c_pendiente2,
            String p_emp_cod, String p_tip_vc, Int32? p_ggclipr_cod, DateTime? p_f_ped, DateTime? p_galotes_min_f_cad, Int32? p_galclpr_cod,
            String p_sga_criterio_extraer_caja, String p_gaplaexp_cod, Int32? p_n_lista, Int32? p_n_lin_lista, String p_gacaja_cod,
            String p_sga_extraer_f_cad_tratar, String p_sga_extraer_f_cad_gaclatip_cod, String p_sga_extraer_f_cad_def_gaclatip, String p_sga_extraer_f_cad_dias_def)
        {
            // The pending quantity arrives in display units and is converted to the stored unit
            // before the call. For example, if the display unit were a box of 12 and the stored
            // unit a piece, 2 would go in as 24.
            var filas = p_paquete.DAME_DATOS_EXTRACCION_CAJAS(p_empgrupo_cod, p_gaart_cod, p_galmacen_cod, p_galotes_cod, p_gaubic_cod,
                p_conversor.ConvertirVisual(p_c_pendiente), p_galotes_min_f_cad, p_sga_criterio_extraer_caja);
            // Each row's C_UNI1 is set from its QUNI1 converted to display units, leaving QUNI1 as
            // the package gave it; the rows are changed in place and the same array is returned.
            foreach (var fila in filas)
                fila.C_UNI1 = p_conversor.ConvertirAVisual(fila.QUNI1);
            return filas;
        }

        /// <summary>
        /// Asigna el palé a la línea del pedido: entero si no se da cantidad, o la cantidad dada
        /// (en unidades de visualización).
        /// </summary>
        public static void CONFIRMA_GACAJACONT(Rf_sga_pkg p_paquete, IConversorUnidadesArticulo p_conversor, IConversorUnidadesArticulo p_conversor2,
            String p_empgrupo_cod, String p_emp_cod, String p_tip_vc, String p_gaplaexp_cod, Int32? p_n_lista, Int32? p_n_lin_lista,
            String p_ggpedtip_cod, Int32 p_n_pedido, Int32 p_n_lin, String p_gacaja_cod, Decimal? p_c_uni1, Decimal? p_c_uni2,
            ref String p_ggalbtip_cod, ref Int32? p_n_albaran, ref String p_n_lin_alb, String p_gvpalletip_cod, Int32? p_n_bulto, Int32? p_ggclipr_cod,
            DateTime? p_f_ped, DateTime? p_galotes_min_f_cad, Int32? p_galclpr_cod, String p_sga_criterio_extraer_caja, String p_gaubic_cod,
            String p_sga_extraer_f_cad_tratar, String p_sga_extraer_f_cad_gaclatip_cod, String p_sga_extraer_f_cad_def_gaclatip, String p_sga_extraer_f_cad_dias_def,
            out String p_mensaje)
        {
            // Only p_c_uni1 is converted to the stored unit before the call. The albarán type,
            // number and line are passed by ref, so values set by the package come back to the
            // caller, and p_mensaje returns its message.
            p_paquete.CONFIRMA_GACAJACONT(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin, p_gacaja_cod,
                p_conversor.ConvertirVisual(p_c_uni1), ref p_ggalbtip_cod, ref p_n_albaran, ref p_n_lin_alb, p_gvpalletip_cod, p_n_bulto, out p_mensaje);
        }

        public static Rf_sga_pkg__DAME_BULTOS_RES[] DAME_BULTOS(Rf_sga_pkg p_paquete, IConversorUnidadesArticulo p_conversor, IConversorUnidadesArticulo p_conversor2,
            String p_empgrupo_cod, String p_emp_cod, String p_tip_vc, String p_ggpedtip_cod, Int32 p_n_pedido, Int32 p_n_lin, String p_ggalbtip_cod, Int32? p_n_albaran)
        {
            // C_UNI1 is overwritten in place with its display value, so the returned rows no
            // longer hold the package's unit and must not be converted again.
            var filas = p_paquete.DAME_BULTOS(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido);
            foreach (var fila in filas)
                fila.C_UNI1 = p_conversor.ConvertirAVisual(fila.C_UNI1);
            return filas;
        }

        public static Rf_sga_pkg__DAME_DETALLE_BULTO_RES[] DAME_DETALLE_BULTO(Rf_sga_pkg p_paquete, IConversorUnidadesArticulo p_conversor, IConversorUnidadesArticulo p_conversor2,
            String p_empgrupo_cod, String p_emp_cod, String p_tip_vc, String p_ggpedtip_cod, Int32 p_n_pedido, String p_ggalbtip_cod, Int32? p_n_albaran, Int32? p_n_bulto)
        {
            // Detail rows get the same in-place conversion of C_UNI1 to display units.
            var filas = p_paquete.DAME_DETALLE_BULTO(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_bulto);
            foreach (var fila in filas)
                fila.C_UNI1 = p_conversor.ConvertirAVisual(fila.C_UNI1);
            return filas;
        }
    }
}
