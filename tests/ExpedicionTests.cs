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

        [Theory]
        [InlineData("99", "No existe el pedido PV-99.")]
        [InlineData("", "Introduzca el número del pedido.")]
        public void UnPedidoQueNoExisteOSinNumero_NoSeAbre(string numero, string mensaje)
        {
            var p = new Prueba();
            p.Mensaje();
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", numero);
                Assert.Equal(new[] { mensaje }, p.Mensajes);
                Assert.Empty(Celdas(f, "tablaLineas", 1));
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
                p.Parametro("PDA_EXPEDICION_NO_DISPO_SN", "N");
                Assert.Equal(Color.White, ColorLinea(p));
            });
        }

        private static Color ColorLinea(Prueba p)
        {
            return ((DataGridView)Buscar(Abrir(p, "PV", "2"), "tablaLineas")).Rows[0].DefaultCellStyle.BackColor;
        }

        [Fact]
        public void UnPedidoServidoSinLineasPendientes_SeOfreceConfirmar()
        {
            var p = new Prueba();
            p.Mensaje(DialogResult.No);
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "3");
                Assert.Equal(new[] { "El pedido PV-3 no tiene líneas pendientes. ¿Desea confirmarlo?" }, p.Mensajes);
                Assert.Equal("", Buscar(f, "textoNumero").Text);
            });
        }

        [Fact]
        public void UnPedidoSinLineasPendientesNiServido_DaElErrorDeHistorico()
        {
            var p = new Prueba();
            p.Linea(2, 1)["C_PREP1"] = 2500m;
            p.Mensaje();
            p.Ejecutar(() =>
            {
                Abrir(p, "PV", "2");
                Assert.Equal(new[] { Mensajes.ErrorPedidoHistorico }, p.Mensajes);
            });
        }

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
        public void AjustarUnaLinea_LaDejaEnLoServidoMasLoEscrito_SinPasarDeLoDisponible()
        {
            var p = new Prueba();
            p.Mensaje().Elegir(0).Mensaje();
            p.Ejecutar(() =>
            {
                var f = Abrir(p, "PV", "1");
                Escribir(f, "textoCantidadPreparada", "5000");
                Assert.Equal(string.Format(Mensajes.ErrorCantidadPreparadaSuperaDisponible, 5000, 3030, System.Environment.NewLine), p.Mensajes[1]);
                Assert.Equal(1560m, p.Linea(1, 1)["C_UNI1"]);

                Escribir(f, "textoCantidadPreparada", "100");
                Assert.Equal(820m, p.Linea(1, 1)["C_UNI1"]);
                Assert.Equal("100", Celdas(f, "tablaLineas", 2)[0]);
            });
        }
    }
}
