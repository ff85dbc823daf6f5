/*
 * Describes one pallet held in a location, with its quantity, as bound to the form's grid and its
 * consultation list. Each ObtenerPales overload leads to the full one. That method reads the
 * visual unit and EMP_CODIGO_EAN parameters, builds a unit converter and calls
 * DAME_DATOS_EXTRACCION_PRIOR_C. It maps each returned row to an instance, keeping both the full
 * pallet code and a shortened display form.
 */
using System;
using System.Data;
using System.Linq;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;
using Dalrazo.Rf.Expedicion;

namespace Dalrazo.Sga.Expedicion
{
    public partial class PalesPorUbicacion
    {
        public Ubicacion Ubicacion
        {
            get;
            private set;
        }

        public String CodigoPale
        {
            get;
            private set;
        }

        public String CodigoPaleLargo
        {
            get;
            private set;
        }

        public Cantidad Cantidad
        {
            get;
            private set;
        }

        public Decimal Unid1
        {
            get;
            private set;
        }

        /// <summary>
        /// The grid's location column binds to this name; it reads through Ubicacion, so an
        /// instance without a location throws here.
        /// </summary>
        public String CodigoUbicacion
        {
            get { return Ubicacion.Codigo; }
        }

        public PalesPorUbicacion(Ubicacion ubicacion, String codigoPaleLargo, Cantidad cantidad, String codigoPaleCorto)
        {
            this.Ubicacion = ubicacion;
            // CodigoPale holds the shortened display form and CodigoPaleLargo the full code.
            this.CodigoPale = codigoPaleCorto;
            this.Cantidad = cantidad;
            this.CodigoPaleLargo = codigoPaleLargo;
        }

        /// <summary>
        /// Forwards to the full overload with no extraction criterion.
        /// </summary>
        public static PalesPorUbicacion[] ObtenerPales(IContexto p_contexto, IEmpresa p_empresa,
                                    Articulo p_articulo,
                                     Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Cantidad p_cantidadPendiente, Int32 p_ggclipr_cod, DateTime p_f_ped,
                                    DateTime? p_galotes_min_f_cad, String p_sga_extraer_f_cad_tratar)
        {
            return PalesPorUbicacion.ObtenerPales(p_contexto, p_empresa, p_articulo, p_almacen, p_lote, p_ubicacion, p_cantidadPendiente, p_ggclipr_cod, p_f_ped,
                                                  p_galotes_min_f_cad, null, p_sga_extraer_f_cad_tratar);
        }

        public static PalesPorUbicacion[] ObtenerPales(IContexto p_contexto, IEmpresa p_empresa,
                                    Articulo p_articulo,
                                    Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Cantidad? p_cantidadPendiente, Int32 p_ggclipr_cod, DateTime p_f_ped,
                                    DateTime? p_galotes_min_f_cad, String p_sga_criterio_extraer_caja, String p_sga_extraer_f_cad_tratar)
        {
            // The converter uses the article's first unit and the visual unit parameter, which
            // defaults to "UNI1"; quantities come back converted by it.
            String v_codigoUnidad_visual = UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "SGA_GAUNITIP_VISUAL", p_empresa, "UNI1").Valor;
            // A missing EAN parameter gives an empty string instead of null, so taking its Length
            // below cannot throw.
            String v_paramEMP_CODIGO_EAN = UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "EMP_CODIGO_EAN").Valor ?? "";
            IConversorUnidadesArticulo v_conversorUnidades =
                p_contexto.ObtenerConversor(p_empresa.Grupo, p_articulo, p_articulo.PrimeraUnidad, v_codigoUnidad_visual);

            return p_contexto.Rf_sga_pkg.DAME_DATOS_EXTRACCION_PRIOR_C
                (v_conversorUnidades,
                        p_empresa.Grupo.Codigo,
                        p_articulo.Codigo,
                        p_almacen.Codigo,
                        p_lote == null ? null : p_lote.Codigo,
                        p_ubicacion == null ? null : p_ubicacion.Codigo,
                        p_cantidadPendiente == null ? null : (Decimal?)p_cantidadPendiente,
                        null,
                        p_empresa.Codigo,
                        "V",
                        p_ggclipr_cod,
                        p_f_ped: p_f_ped,
                        p_galotes_min_f_cad: p_galotes_min_f_cad,
                        p_galclpr_cod: null,
                        p_sga_criterio_extraer_caja: p_sga_criterio_extraer_caja,
                        p_sga_extraer_f_cad_tratar: p_sga_extraer_f_cad_tratar).Select(
                    r => new PalesPorUbicacion(Ubicacion.Crear(r.GAUBIC_COD), r.GACAJA_COD, r.C_UNI1 ?? 0,
                                                AcortarCodigoPale(r.GACAJA_COD, v_paramEMP_CODIGO_EAN.Length))).ToArray();
        }

        /// <summary>
        /// Follows the same rules as the form's helper: null or empty gives null, a code shorter
        /// than the limit is returned whole, and otherwise the last characters are kept behind
        /// "...".
        /// </summary>
        internal static string AcortarCodigoPale(string codigoPale, int numeroCaracteres)
        {
            if (string.IsNullOrEmpty(codigoPale)) return null;
            if (numeroCaracteres > codigoPale.Length)return codigoPale;
            return "..." + codigoPale.Substring(codigoPale.Length - numeroCaracteres);
        }
    }
}
