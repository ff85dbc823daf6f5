/*
 * Answers the same two picking questions without pallets. Replenishment is decided from the
 * picking quantities that the Rf_sga_pkg package reports for the article in the warehouse, and the
 * breakdown opens the older form. The lot, location, client, order date and expiry arguments are
 * accepted but not used.
 */
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Sga.Expedicion
{
	internal class ExtraccionPickingOriginal : IExtraccionPicking
	{
		public bool DebeAprovisionarPicking(IContexto p_contexto, IEmpresa p_empresa, Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Articulo p_articulo, Cantidad p_pendiente, DateTime? p_galotes_min_f_cad, int p_ggclipr_cod, DateTime p_f_ped, string p_sga_extraer_f_cad_tratar)
		{
			// UNI1 is passed as the fallback value for the display setting. Both converters share
			// this setting, one for each of the article's units, so the package call can give its
			// quantities in the display unit.
			var paramSGA_GAUNITIP_VISUAL = UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "SGA_GAUNITIP_VISUAL", p_empresa, "UNI1");
			var convUnidadArticuloUni1 = UtilidadesContexto.ObtenerConversor(p_contexto, p_empresa.Grupo, p_articulo, p_articulo.PrimeraUnidad, paramSGA_GAUNITIP_VISUAL.Valor);
			var convUnidadArticuloPresentacion = UtilidadesContexto.ObtenerConversor(p_contexto, p_empresa.Grupo, p_articulo, p_articulo.SegundaUnidad, paramSGA_GAUNITIP_VISUAL.Valor);

			decimal? cantidadRecogerVisual, cantidadRestoVisual;

			UtilidadesRf_sga_pkg.DAME_CANTIDAD_ARTICULO_PICKING(p_contexto.Rf_sga_pkg, convUnidadArticuloUni1, convUnidadArticuloPresentacion, p_empresa.Grupo.Codigo, p_almacen.Codigo, p_articulo.Codigo, out cantidadRecogerVisual, out cantidadRestoVisual);
			// A null quantity compares unequal to 0, so only an explicit zero triggers
			// replenishment.
			return cantidadRecogerVisual == 0;
		}

		public DialogResult AbrirDesglosePedidoPicking(IConector p_conector, IEmpresa p_empresa, Image p_icono, IPedido p_pedido, ILineaPedido p_lineaPedido, Articulo p_articulo, Cantidad p_pendiente, out Cantidad p_extraida, Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Cantidad p_restoPicking, ref string p_ggalbtip_cod, ref int? p_n_albaran, DateTime? p_galotes_min_f_cad, int p_ggclipr_cod, DateTime p_f_ped, string p_sga_extraer_f_cad_tratar)
		{
			// The shortage message is only a notice: the form opens afterwards either way.
			if (p_restoPicking < p_pendiente)
				CuadroMensaje.Abrir("Las existencias no son suficientes.");

			return FormularioDesglosePedidoPicking.Abrir(p_conector, p_empresa, p_icono, p_pedido, p_lineaPedido, p_articulo, p_pendiente, out p_extraida, p_almacen,p_restoPicking, ref p_ggalbtip_cod, ref p_n_albaran);
		}
	}
}
