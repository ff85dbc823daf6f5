// Stand-in: the result rows of the ERP's PL/SQL packages (RF_SGA_PKG, CS_ACCSPY_PKG), one class
// per cursor, with the column names that the callers read. Quantities in the first unit unless a
// converter has been applied by the caller (see Dalrazo.Datos.UtilidadesRf_sga_pkg).
using System;

namespace Dalrazo.Datos
{
    public class Rf_sga_pkg__DAME_DATOS_EXTRACCION_PRIOR_C_RES
    {
        public string GAUBIC_COD { get; set; }
        public string GACAJA_COD { get; set; }
        public decimal? C_UNI1 { get; set; }
    }

    public class Rf_sga_pkg__DAME_DATOS_EXTRACCION_CAJAS_RES
    {
        public string GALOCALIZ_COD { get; set; }
        public string GACAJA_COD { get; set; }
        public decimal QUNI1 { get; set; }
        public decimal? C_UNI1 { get; set; }
    }

    public class Rf_sga_pkg__DAME_LISTA_SSCC_PICK_PRIOR_C_RES
    {
        public string GACAJA_COD { get; set; }
        public decimal? C_UNI1 { get; set; }
        public string GAUBIC_COD { get; set; }
        public string ESTADO { get; set; }
        public string PICKING_SN { get; set; }
        public string LOTE { get; set; }
    }

    public class Rf_sga_pkg__SGA_DAME_TIPOS_BULTO_RES
    {
        public string COD { get; set; }
        public string DESCRIP { get; set; }
    }

    public class Rf_sga_pkg__SGA_DAME_BULTOS_PDTES_IMP_RES
    {
        public string GGALBTIP_COD { get; set; }
        public int? N_ALBARAN { get; set; }
        public int? N_BULTO { get; set; }
    }

    public class Rf_sga_pkg__DAME_BULTOS_RES
    {
        public int? N_BULTO { get; set; }
        public string GVPALLETIP_COD { get; set; }
        public string GACAJA_COD { get; set; }
        public decimal? C_UNI1 { get; set; }
        public string GGALBTIP_COD { get; set; }
        public int? N_ALBARAN { get; set; }
    }

    public class Rf_sga_pkg__DAME_DETALLE_BULTO_RES
    {
        public string GACAJA_COD { get; set; }
        public decimal? C_UNI1 { get; set; }
    }

    public class Rf_sga_pkg__DAME_LINEAS_PEDIDO_RES
    {
        public int N_LIN { get; set; }
        public string GAART_COD { get; set; }
        public string DESCRIP { get; set; }
        public string GAUNITIP_COD_UNI1 { get; set; }
        public string GAUNITIP_COD_UNI2 { get; set; }
        public string GALMACEN_COD { get; set; }
        public decimal? C_PEND1 { get; set; }
        public decimal? C_PEND2 { get; set; }
        public decimal? C_PREP1 { get; set; }
        public decimal? C_DISPO1 { get; set; }
    }

    public class Cs_accspy_pkg__DAME_ALBARANES_PED_RES
    {
        public string TIPO { get; set; }
        public int? N_ALBARAN { get; set; }
        public string ESTADO { get; set; }
        public DateTime? F_ALBARAN { get; set; }
    }
}
