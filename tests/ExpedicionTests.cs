/*
 * Runs the shipping screen the way an operator does: typing into its fields and reading its grid,
 * its labels and its dialogs over the sample data. Abrir creates and shows a FormularioExpedicion
 * and enters the order type and number, which is what loads an order. Each test queues the answers
 * for the dialogs that loading raises, then calls Abrir inside p.Ejecutar. Results are checked on
 * p.Mensajes, on screen controls and on database rows, sometimes after changing parameters or rows
 * to steer the path taken.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dalrazo.Rf;
using Xunit;
using static Dalrazo.Sga.Expedicion.Tests.Prueba;

namespace Dalrazo.Sga.Expedicion.Tests
{
    /// <summary>
    /// The shipping screen as the operator uses it: FormularioExpedicion on the sample data.
    /// </summary>
    public class ExpedicionTests
    {
        private const string Observaciones = "Entregar por la mañana.";

        private static FormularioExpedicion Abrir(Prueba p, string tipo, string numero)
        {
            var f = new FormularioExpedicion("Expedición", null, p.Conector, p.Empresa);
            f.Show();
            Escribir(f, "textoTipo", tipo);
            Escribir(f, "textoNumero", numero);
            return f;
        }

        /// <summary>
        /// With no order loaded, the title comes from the constructor's first argument and
        /// Confirmar stays disabled.
        /// </summary>
        [Fact]
        public void LaPantallaAbreConLosTextosDeSusRecursos()
        {
            var p = new Prueba();
            p.Ejecutar(() =>
            {
                var f = new FormularioExpedicion("Expedición", null, p.Conector, p.Empresa);
                f.Show();
                Assert.Equal("Expedición", f.Text);
                Assert.Equal("Expedición de pedidos", Buscar(f, "marco1").Text);
                Assert.False(Buscar(f, "botonConfirmar").Enabled);
            });
        }

        /// <summary>
        /// The first answer takes the order's observations. Choosing row 1 of the note list loads
        /// AV/2 with its two lines, 840 and 600 pending, and enables Confirmar.
        /// </summary>
        [Fact]
        public void AbrirUnPedido_MuestraSusObservacionesYLasLineasDelAlbaranElegido()
        {
            var p = new Prueba();
            p.Mensaje().Responder<FormularioBase>(lista =>
            {
                // AV/4 is shipped (state E = SGA_GGALBCAB_GGESTADO_EXPED): only the open notes.
                Assert.Equal(new[] { "1", "2" }, Celdas(lista, "tabla", 1));
                ElegirFila(lista, 1);
            });
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "1");
                Assert.StartsWith(Observaciones, p.Mensajes[0]);
                Assert.Equal("AV/2", Buscar(f, "etiquetaAlbaranActual").Text);
                Assert.Equal(new[] { "AGUA15", "ARROZ1" }, Celdas(f, "tablaLineas", 1));
                Assert.Equal(new[] { "840", "600" }, Celdas(f, "tablaLineas", 2));
                Assert.True(Buscar(f, "botonConfirmar").Enabled);
            });
        }

        /// <summary>
        /// An empty SGA_GGALBCAB_GGESTADO_EXPED removes the state filter, so shipped note 4 is
        /// listed too. Cancelling the choice leaves the grid empty.
        /// </summary>
        [Fact]
        public void SinFiltroDeEstado_SeOfrecenTambienLosAlbaranesExpedidos()
        {
            var p = new Prueba();
            p.Parametro("SGA_GGALBCAB_GGESTADO_EXPED", "");
            p.Mensaje().Responder<FormularioBase>(lista =>
            {
                Assert.Equal(new[] { "1", "2", "4" }, Celdas(lista, "tabla", 1));
                lista.DialogResult = DialogResult.Cancel;
            });
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "1");
                Assert.Empty(Celdas(f, "tablaLineas", 1));
            });
        }

        /// <summary>
        /// After PV/1 loads, writing 99 or nothing as the number gives the matching second message.
        /// The screen is then reset: no lines, no current note, Confirmar disabled and the number
        /// field empty.
        /// </summary>
        [Theory]
        [InlineData("99", "No existe el pedido PV-99.")]
        [InlineData("", "Introduzca el número del pedido.")]
        public void UnPedidoQueNoExisteOSinNumero_NoSeAbreYDejaLaPantallaSinPedido(string numero, string mensaje)
        {
            var p = new Prueba();
            p.Mensaje().Elegir(0).Mensaje();
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "1");
                Escribir(f, "textoNumero", numero);
                Assert.Equal(mensaje, p.Mensajes[1]);
                Assert.Empty(Celdas(f, "tablaLineas", 1));
                Assert.Equal("", Buscar(f, "etiquetaAlbaranActual").Text);
                Assert.False(Buscar(f, "botonConfirmar").Enabled);
                Assert.Equal("", Buscar(f, "textoNumero").Text);
            });
        }

        [Fact]
        public void ElColorDeLaLineaSigueALoDisponible()
        {
            var p = new Prueba();
            p.Ejecutar(() =>
            {
                // PV/2: 2500 pending against 1620 available; then 100; then nothing available.
                Assert.Equal(Color.FromArgb(0xFF, 0xD8, 0x00), ColorLinea(p));
                p.Linea(2, 1)["C_UNI1"] = 100m;
                Assert.Equal(Color.Empty, ColorLinea(p));
                foreach (var caja in new[] { "084123450000000065", "084123450000000072", "084123450000000089", "084123450000000096" })
                    p.Fila("GACAJA", "G1", caja)["ESTADO"] = "B";
                Assert.Equal(Color.FromArgb(234, 86, 86), ColorLinea(p));
                // With PDA_EXPEDICION_NO_DISPO_SN set to N, the no-stock colour gives way to
                // white.
                p.Parametro("PDA_EXPEDICION_NO_DISPO_SN", "N");
                Assert.Equal(Color.White, ColorLinea(p));
            });
        }

        /// <summary>
        /// Opens PV/2 afresh on each call, so the colour reflects the latest changes to the data,
        /// and reads the background of its first row.
        /// </summary>
        private static Color ColorLinea(Prueba p)
        {
            return ((DataGridView)Buscar(Abrir(p, "PV", "2"), "tablaLineas")).Rows[0].DefaultCellStyle.BackColor;
        }

        [Fact]
        public void UnPedidoTodoPreparado_SeOfreceConfirmarYSeConfirmaSuAlbaran()
        {
            var p = new Prueba();
            p.Mensaje(DialogResult.Yes).Mensaje(DialogResult.Yes).Mensaje()
             .Mensaje(DialogResult.Yes).Mensaje().Mensaje(DialogResult.Yes);
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "3");
                Assert.Equal("", Buscar(f, "textoNumero").Text);
            });
            Assert.Equal("El pedido PV-3 no tiene líneas pendientes. ¿Desea confirmarlo?", p.Mensajes[0]);
            Assert.Equal("Albarán AV/3: 2 palés en 2 líneas.", p.Mensajes[2]);
            Assert.Equal("E", p.Fila("GGALBCAB", "G1", "E1", "V", "AV", 3)["ESTADO"]);
            Assert.Equal(720m, p.Linea(3, 1)["C_SERV1"]);
            Assert.Equal("B", p.Fila("GACAJA", "G1", "084123450000000119")["ESTADO"]);
            Assert.Equal("S", p.Fila("GVBULTO", "G1", "E1", "V", "PV", 3, 1)["IMPRESO_SN"]);
            Assert.True(File.Exists(Path.Combine(p.Carpeta, "impresoras", "ETIQUETAS", "ALBETIQ_AV_3.pdf")));
            Assert.True(File.Exists(Path.Combine(p.Carpeta, "impresoras", "ALBARANES", "ALBARANES_AV_3.pdf")));
        }

        [Fact]
        public void UnPedidoHistoricoSinServir_DaElErrorDeHistorico()
        {
            var p = new Prueba();
            p.Linea(2, 1)["HIST_SN"] = "S";
            p.Mensaje();
            p.Ejecutar(() =>
            {
                Abrir(p, "PV", "2");
                Assert.Equal(new[] { Mensajes.ErrorPedidoHistorico }, p.Mensajes);
            });
        }

        /// <summary>
        /// NADA has no pending line, so it gives a message. The scan carrying the GS1 prefix (240)
        /// still matches ARROZ1, and the breakdown opens on its line, PV-1-2.
        /// </summary>
        [Fact]
        public void LeerElArticulo_PreparaSuPrimeraLineaPendiente()
        {
            var p = new Prueba();
            p.Mensaje().Elegir(0).Mensaje().Responder<FormularioDesglosePedido>(d =>
            {
                Assert.StartsWith("Pedido: PV-1-2\nArtículo: ARROZ1", Buscar(d, "etiquetaLinea").Text);
                d.DialogResult = DialogResult.Cancel;
            });
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "1");
                Escribir(f, "textoArticulo", "NADA");
                Escribir(f, "textoArticulo", "(240)ARROZ1");
            });
            Assert.Equal("El artículo NADA no tiene líneas pendientes en el pedido.", p.Mensajes[1]);
        }

        [Fact]
        public void AjustarUnaLinea_LaDejaEnLoServidoMasLoEscrito_SinPasarDeLoDisponibleConLoPreparado()
        {
            // In boxes of 12: 3 pallets of AGUA15 prepared (180 boxes), 870 UN still in stock.
            var p = new Prueba();
            p.Parametro("SGA_GAUNITIP_VISUAL", "PRESEN");
            p.Conector.Ejecutar(c =>
            {
                foreach (var caja in new[] { "084123450000000010", "084123450000000027", "084123450000000034" })
                {
                    string tipo = "AV", linea = null, mensaje;
                    int? numero = 1;
                    c.Rf_sga_pkg.CONFIRMA_GACAJACONT("G1", "E1", "V", "PV", 1, 1, caja, null, ref tipo, ref numero, ref linea, null, null, out mensaje);
                }
            });
            p.Mensaje().Elegir(0).Mensaje();
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "1");
                Assert.Equal("CAJ", Buscar(f, "etiquetaUnidad").Text);
                Escribir(f, "textoCantidadPreparada", "253");
                // The limit is 180 prepared boxes plus 870 / 12 = 72.5 available, which is 252.5,
                // so 253 is refused and the line keeps 1560.
                Assert.Equal(string.Format(Mensajes.ErrorCantidadPreparadaSuperaDisponible, 253, new Cantidad(252.5m), System.Environment.NewLine), p.Mensajes[1]);
                Assert.Equal(1560m, p.Linea(1, 1)["C_UNI1"]);

                Escribir(f, "textoCantidadPreparada", "180");
                // 180 boxes × 12 = 2160 UN, plus the 720 already served, gives 2880, and nothing
                // is left pending.
                Assert.Equal(2880m, p.Linea(1, 1)["C_UNI1"]);
                Assert.Equal("0", Celdas(f, "tablaLineas", 2)[0]);
            });
        }
    }
}
