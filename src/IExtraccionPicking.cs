/*
 * Declares a way to take an order line's pending quantity out of picking. The first method
 * decides, inside an already open context, whether the picking location needs replenishing for a
 * given lot, location, article and pending quantity. The second opens the extraction dialog,
 * returning the extracted quantity through out and carrying ggalbtip_cod and n_albaran by ref.
 */
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Sga.Expedicion
{
	/// <summary>
	/// Forma de extraer de picking la cantidad pendiente de una línea de pedido.
	/// </summary>
	public interface IExtraccionPicking
	{
		bool DebeAprovisionarPicking(IContexto p_contexto, IEmpresa p_empresa, Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Articulo p_articulo, Cantidad p_pendiente, DateTime? p_galotes_min_f_cad, int p_ggclipr_cod, DateTime p_f_ped, string p_sga_extraer_f_cad_tratar);

		DialogResult AbrirDesglosePedidoPicking(IConector p_conector, IEmpresa p_empresa, Image p_icono, IPedido p_pedido, ILineaPedido p_lineaPedido, Articulo p_articulo, Cantidad p_cantidadPendiente, out Cantidad p_cantidadExtraida, Almacen p_almacen, Lote p_lote, Ubicacion p_ubicacion, Cantidad p_restoPicking, ref string p_ggalbtip_cod, ref int? p_n_albaran, DateTime? p_galotes_min_f_cad, int p_ggclipr_cod, DateTime p_f_ped, string p_sga_extraer_f_cad_tratar);
	}
}
