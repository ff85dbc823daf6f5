/*
 * Decides whether picking stock must be replenished and opens the picking breakdown form. Both
 * decisions rest on the pallet list that PalePicking.ObtenerPales returns for the article,
 * warehouse, lot, location, pending quantity, client, order date and expiry filters.
 */
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalrazo.Sga.Expedicion
{
	internal class ExtraccionPickingNueva : IExtraccionPicking
	{
		public bool DebeAprovisionarPicking(IContexto p_contexto, IEmpresa p_empresa, Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Articulo p_articulo, Cantidad p_pendiente, DateTime? p_galotes_min_f_cad, int p_ggclipr_cod, DateTime p_f_ped, string p_sga_extraer_f_cad_tratar)
		{
			PalePicking[] pales = PalePicking.ObtenerPales(p_contexto, p_empresa, p_articulo, p_almacen, p_lote, p_ubicacion, p_pendiente, p_ggclipr_cod, p_f_ped, p_galotes_min_f_cad, p_sga_extraer_f_cad_tratar);
			// Replenishment is needed exactly when no pallet qualifies; the pallets' quantities
			// are not summed or compared with p_pendiente here.
			return !pales.Any();
		}

		public DialogResult AbrirDesglosePedidoPicking(IConector p_conector, IEmpresa p_empresa, Image p_icono, IPedido p_pedido, ILineaPedido p_lineaPedido, Articulo p_articulo, Cantidad p_cantidadPendiente, out Cantidad p_cantidadExtraida, Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Cantidad p_restoPicking, ref string p_ggalbtip_cod, ref int? p_n_albaran, DateTime? p_galotes_min_f_cad, int p_ggclipr_cod, DateTime p_f_ped, string p_sga_extraer_f_cad_tratar)
		{
			// The pallet query runs in the connector's context before the form opens, and the
			// resulting array is handed to the form. Lot, location and expiry reach the form only
			// through this list.
			PalePicking[] pales = p_conector.Ejecutar(p_contexto => PalePicking.ObtenerPales(
				p_contexto,
				p_empresa,
				p_articulo,
				p_almacen,
				p_lote,
				p_ubicacion,
				p_cantidadPendiente,
				p_ggclipr_cod,
				p_f_ped,
				p_galotes_min_f_cad,
				p_sga_extraer_f_cad_tratar)
			);


			return FormularioDesglosePedidoPickingNuevo.Abrir(p_conector, p_empresa, p_icono, p_pedido, p_lineaPedido, p_articulo, p_cantidadPendiente, out p_cantidadExtraida, p_almacen, p_restoPicking, ref p_ggalbtip_cod, ref p_n_albaran, pales);
		}
	}
}
