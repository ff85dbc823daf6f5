/*
 * Shows the pallets of a package as a list with SSCC and quantity columns and no search field. The
 * result is OK when the user picks a row and Cancel otherwise. The picked row itself is not
 * returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Rf.Lov;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Lista de los palés de un bulto.
    /// </summary>
    internal static class FormularioDetalleBulto
    {
        internal static DialogResult Abrir(Image icono, DetalleBulto[] detalles)
        {
            var elegido = UtilidadesListaDeValores.Mostrar(
                UtilidadesListaDeValores.ListaDeValores(detalles)
                    .Titulo("Detalle del bulto")
                    .SinCampoBusqueda()
                    .Columna(x => x.Selector(d => d.Gacaja_cod).Titulo("SSCC").Ancho(150, UnidadAncho.Pixel))
                    .Columna(x => x.Selector(d => d.C_uni1).Titulo("Cant.").Ancho(60, UnidadAncho.Pixel).Alineacion(AlineacionColumna.Derecha)), null);
            // A null pick, when nothing was chosen, maps to Cancel.
            return elegido == null ? DialogResult.Cancel : DialogResult.OK;
        }

        /// <summary>
        /// A read-only row for the list. Its values are set only in the constructor, and C_uni1 may
        /// be null.
        /// </summary>
        internal class DetalleBulto
        {
            public DetalleBulto(String gacaja_cod, Decimal? c_uni1)
            {
                Gacaja_cod = gacaja_cod;
                C_uni1 = c_uni1;
            }

            public String Gacaja_cod { get; private set; }

            public Decimal? C_uni1 { get; private set; }
        }
    }
}
