using System;
using System.Linq;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Utilidades;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Representa un pale de una cantidad determinada en un determinada ubicación y en la que
    /// el pale está abierto o cerrado.
    /// </summary>
    public class PalePicking
    {

        #region Constructor

        /// <summary>
        /// Inicializa una nueva instancia.
        /// </summary>
        private PalePicking(string p_codigo, Cantidad p_cantidad, string p_ubicacion, bool p_estaAbierto,
            bool p_esPalePicking, Lote p_lote)
        {
            Codigo = p_codigo;
            // Both start as the same value; only the settable Cantidad changes later, so
            // CantidadOriginal keeps the quantity as loaded.
            Cantidad = CantidadOriginal = p_cantidad;
            Ubicacion = p_ubicacion;
            EstaAbierto = p_estaAbierto;
            EsPalePicking = p_esPalePicking;
            Lote = p_lote;
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Obtiene el código.
        /// </summary>
        /// <value>El código.</value>
        public string Codigo { get; private set; }

        /// <summary>
        /// Obtiene o establece la cantidad.
        /// </summary>
        /// <value>La cantidad.</value>
        public Cantidad Cantidad { get; set; }

        /// <summary>
        /// Obtiene la cantidad original, antes de haber sido convertida o modificada.
        /// </summary>
        /// <value>The cantidad original.</value>
        public Cantidad CantidadOriginal { get; private set; }

        /// <summary>
        /// Obtiene la ubicación.
        /// </summary>
        /// <value>La ubicación.</value>
        public string Ubicacion { get; private set; }

        /// <summary>
        /// Obtiene si el pale está abierto.
        /// </summary>
        /// <value><c>true</c> si está abierto, <c>false</c> en caso contrario.</value>
        public bool EstaAbierto { get; private set; }

        /// <summary>
        /// Obtiene si es un pale de picking.
        /// </summary>
        /// <value><c>true</c> si es un pale de picking, <c>false</c> en caso contrario.</value>
        public bool EsPalePicking { get; private set; }

        /// <summary>
        /// Obtiene el lote.
        /// </summary>
        /// <value>El lote.</value>
        public Lote Lote { get; private set; }

        #endregion

        #region Métodos

        /// <summary>
        /// Obtiene los pales de una cantidad pendiente en una determinada lìnea
        /// </summary>
        /// <param name="p_cantidadPendiente">Cantidad mínima de la línea pendiente</param>
        /// <param name="p_ggclipr_cod">Cliente de la línea</param>
        /// <param name="p_f_ped">Fecha de la línea</param>
        public static PalePicking[] ObtenerPales(IContexto p_contexto, IEmpresa p_empresa, Articulo p_articulo,
            Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Cantidad p_cantidadPendiente, int p_ggclipr_cod,
            DateTime p_f_ped, DateTime? p_galotes_min_f_cad, string p_sga_extraer_f_cad_tratar)
        {
            // Display unit code comes from the SGA_GAUNITIP_VISUAL parameter, with "UNI1" passed
            // as its default, so both converters below target the same unit.
            string v_codigoUnidadVisual =
                UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "SGA_GAUNITIP_VISUAL", p_empresa,
                    "UNI1").Valor;

            // Open state is read once here and compared per row below, rather than repeating the
            // package call inside the projection.
            string v_estadoAbierto = p_contexto.Gacaja_pkg.DAME_ESTADO_ABIERTA();

            // One converter per article unit, each from that unit to the display unit; both are
            // handed to the list query.
            IConversorUnidadesArticulo v_conversorPrimeraUnidad = UtilidadesContexto.ObtenerConversor(p_contexto, p_empresa.Grupo, p_articulo, p_articulo.PrimeraUnidad, v_codigoUnidadVisual);
            IConversorUnidadesArticulo v_conversorSegundaUnidad = UtilidadesContexto.ObtenerConversor(p_contexto, p_empresa.Grupo, p_articulo, p_articulo.SegundaUnidad, v_codigoUnidadVisual);

            // Only C_UNI1 is kept as the pallet quantity; .Value throws if a row comes back
            // without it. The array is fully materialised, so later edits to a pallet's Cantidad
            // never rerun the query.
            return UtilidadesRf_sga_pkg.DAME_LISTA_SSCC_PICK_PRIOR_C(p_contexto.Rf_sga_pkg,
                v_conversorPrimeraUnidad, v_conversorSegundaUnidad, p_empresa.Grupo.Codigo, p_empresa.Codigo,
                p_articulo.Codigo, p_lote == null ? null : p_lote.Codigo, p_almacen.Codigo, p_cantidadPendiente, "V", p_ggclipr_cod, p_f_ped, 
                p_galotes_min_f_cad, null, null, null, null, null, p_ubicacion == null ? null : p_ubicacion.Codigo, p_sga_extraer_f_cad_tratar, null,
                null, null)
                .Select(r => new PalePicking(
                    r.GACAJA_COD,
                    r.C_UNI1.Value,
                    r.GAUBIC_COD,
                    r.ESTADO == v_estadoAbierto,
                    r.PICKING_SN == "S",
                    Dalrazo.Datos.Entidades.Lote.Crear(r.LOTE)))
                .ToArray();
        }

        #endregion
    }
}
