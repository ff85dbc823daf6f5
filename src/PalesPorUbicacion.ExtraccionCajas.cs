using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Clase que representa las cantidade de los pales en cada ubicación
    /// </summary>
    public partial class PalesPorUbicacion
    {
        /// <summary>
        /// Construye la clase a partir del resultado de la consulta SP
        /// </summary>
        /// <param name="r"></param>
        /// <param name="convUnidadesArticulo"></param>
        /// <param name="p_codigoLargoPale"></param>
        public PalesPorUbicacion(Datos.Rf_sga_pkg__DAME_DATOS_EXTRACCION_CAJAS_RES r, IConversorUnidadesArticulo convUnidadesArticulo, string p_codigoLargoPale)
        {
            // The pallet code comes from the caller instead of GACAJA_COD. This constructor does
            // not set Cantidad, and it does not use the converter.
            this.Ubicacion = Ubicacion.Crear(r.GALOCALIZ_COD);
            this.CodigoPale = p_codigoLargoPale;
            this.Unid1 = r.QUNI1;
        }
        /// <summary>
        /// Construye la clase a partir del resultado de la consulta SP
        /// </summary>
        /// <param name="r"></param>
        public PalesPorUbicacion(Datos.Rf_sga_pkg__DAME_DATOS_EXTRACCION_CAJAS_RES r, IConversorUnidadesArticulo convUnidadesArticulo)
        {
            // Cantidad is built from QUNI1 through the item's converter, while Unid1 keeps the raw
            // value.
            var cantidad = new Dalrazo.Rf.Cantidad(r.QUNI1, convUnidadesArticulo);

            this.Ubicacion = Ubicacion.Crear(r.GALOCALIZ_COD);
            this.CodigoPale = r.GACAJA_COD;
            this.Unid1 = r.QUNI1;
            this.Cantidad = cantidad;
        }
    }
}
