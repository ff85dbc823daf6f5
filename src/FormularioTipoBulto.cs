/*
 * Lets the user pick a package type by code and description, with no search field. The pick goes
 * out through tipo with OK, or tipo is null with Cancel when nothing is chosen.
 */
using System.Windows.Forms;
using Dalrazo.Rf;
using Dalrazo.Rf.Lov;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Lista para elegir el tipo de un bulto nuevo.
    /// </summary>
    internal static class FormularioTipoBulto
    {
        internal static DialogResult Abrir(TipoBulto[] tipos, out TipoBulto tipo)
        {
            tipo = UtilidadesListaDeValores.Mostrar(
                UtilidadesListaDeValores.ListaDeValores(tipos)
                    .Titulo("Tipo de bulto")
                    .SinCampoBusqueda()
                    .Columna(x => x.Selector(t => t.Codigo).Titulo("Tipo").Ancho(50, UnidadAncho.Pixel))
                    .Columna(x => x.Selector(t => t.Descripcion).Titulo("Descripción").Ancho(160, UnidadAncho.Pixel)), null);
            return tipo == null ? DialogResult.Cancel : DialogResult.OK;
        }
    }
}
