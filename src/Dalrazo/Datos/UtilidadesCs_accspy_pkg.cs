using System;
using Dalrazo.Bd.Utilidades;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Llamadas a CS_ACCSPY_PKG con las cantidades en unidades de visualización.
    /// </summary>
    public static class UtilidadesCs_accspy_pkg
    {
        /// <summary>
        /// Cantidad pendiente de la línea en la primera y en la segunda unidad, convertidas con el
        /// conversor de cada una.
        /// </summary>
        public static void GGPEDLIN_DAME_CANT_PEND(Cs_accspy_pkg p_paquete, IConversorUnidadesArticulo p_conversor, IConversorUnidadesArticulo p_conversor2,
            String p_empgrupo_cod, String p_emp_cod, String p_tip_vc, String p_ggpedtip_cod, Int32 p_n_pedido, Int32 p_n_lin,
            out Decimal? p_c_pend1, out Decimal? p_c_pend2)
        {
            p_paquete.GGPEDLIN_DAME_CANT_PEND(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin, out p_c_pend1, out p_c_pend2);
            p_c_pend1 = p_conversor.ConvertirAVisual(p_c_pend1);
            p_c_pend2 = p_conversor2.ConvertirAVisual(p_c_pend2);
        }
    }
}
