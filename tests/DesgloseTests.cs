using System.Linq;
using System.Windows.Forms;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Rf.Objetos;
using Xunit;
using static Dalrazo.Sga.Expedicion.Tests.Prueba;

namespace Dalrazo.Sga.Expedicion.Tests
{
    /// <summary>
    /// Preparing a line of PV/1 (AGUA15, 840 pending) on note AV/1 through the breakdown: whole
    /// pallets, packages and picking with either strategy.
    /// </summary>
    public class DesgloseTests
    {
        private const string Pale010 = "084123450000000010", Pale027 = "084123450000000027", PalePicking = "084123450000000058";

        /// <summary>Opens PV/1 on AV/1 and prepares its first line; the dialogs are answered by p.</summary>
        private static FormularioExpedicion PrepararLinea(Prueba p, IExtraccionPicking extraccion = null)
        {
            // Passing a strategy selects the constructor that takes one. Without one, the screen's
            // own default opens FormularioDesglosePedidoPickingNuevo, while
            // ExtraccionPickingOriginal opens FormularioDesglosePedidoPicking.
            var f = extraccion == null
                ? new FormularioExpedicion("Expedición", null, p.Conector, p.Empresa)
                : new FormularioExpedicion("Expedición", null, p.Conector, p.Empresa, extraccion);
            f.Show();
            Escribir(f, "textoTipo", "PV");
            Escribir(f, "textoNumero", "1");
            Pulsar(f, "botonPreparar");
            return f;
        }

        private static Prueba Desglose(Prueba p, System.Action<FormularioDesglosePedido> accion)
        {
            return p.Responder(accion);
        }

        /// <summary>
        /// Only writes textoPale; the tests trigger its check with Validar or by pressing a button.
        /// </summary>
        private static void Pale(Form f, string codigo)
        {
            Buscar(f, "textoPale").Text = codigo;
        }

        /// <summary>
        /// Pallet ...010 holds 720 of the 840 pending, so after extracting it the reopened
        /// breakdown and the line grid both show 840 − 720 = 120. The No answers the question
        /// raised after extraction. The pallet becomes GGPEDLCAJA row 1 of AV/1 and is flagged as
        /// in shipment.
        /// </summary>
        [Fact]
        public void ExtraerUnPaleCompleto_ActualizaLoPendienteYElAlbaran()
        {
            var p = new Prueba();
            p.Mensaje().Elegir(0);
            Desglose(p, d => Pulsar(d, "botonCompleto"))
                .Responder<FormDesglosePedidoCompleto>(c =>
                {
                    // Proposed pallets are shown as three dots followed by the last seven digits
                    // of their code.
                    Assert.Equal(new[] { "...0000010", "...0000027", "...0000034", "...0000041" }, Celdas(c, "dataGridView1", 1));
                    Pale(c, Pale010);
                    Pulsar(c, "btnExtraer");
                })
                .Mensaje(DialogResult.No);
            Desglose(p, d =>
            {
                Assert.Contains("Pendiente: 120", Buscar(d, "etiquetaLinea").Text);
                d.DialogResult = DialogResult.Cancel;
            });
            p.Ejecutar(() =>
            {
                var f = PrepararLinea(p);
                Assert.Equal("120", Celdas(f, "tablaLineas", 2)[0]);
                Assert.Equal("AV/1", Buscar(f, "etiquetaAlbaranActual").Text);
            });
            var linea = p.Fila("GGPEDLCAJA", "G1", "E1", "V", "AV", 1, 1);
            Assert.Equal(Pale010, linea["GACAJA_COD"]);
            Assert.Equal(720m, linea["C_UNI1"]);
            Assert.Equal("S", p.Fila("GACAJA", "G1", Pale010)["EXPEDICION_SN"]);
            // The pallet's last movement takes the date of note AV/1.
            Assert.Equal(new System.DateTime(2026, 12, 10), p.Fila("GACAJA", "G1", Pale010)["F_ULT_MOV"]);
        }

        /// <summary>
        /// Three scans are tried in turn: a text that is not an SSCC, an SSCC that is not active,
        /// and an active pallet of another article. The third passes the field check but is refused
        /// on extraction. The four expected messages follow that order, after the order's first
        /// message.
        /// </summary>
        [Fact]
        public void LaLecturaDelPale_SeComprueba()
        {
            var p = new Prueba();
            p.Mensaje().Elegir(0);
            Desglose(p, d => Pulsar(d, "botonCompleto"))
                .Responder<FormDesglosePedidoCompleto>(c =>
                {
                    Pale(c, "ART1");
                    Assert.False(Validar(c, "textoPale"));
                    Pale(c, "084123450000000126");
                    Assert.False(Validar(c, "textoPale"));
                    // An ARROZ1 pallet: active, but not a whole pallet of this line's article.
                    Pale(c, "084123450000000065");
                    Assert.True(Validar(c, "textoPale"));
                    Pulsar(c, "btnExtraer");
                    // This opens the stock list answered below; the three Mensaje answers before
                    // it take the three failed checks above.
                    Pulsar(c, "botonConsulta");

                    // Only proposed pallets: the scan is compared with the full code.
                    p.Parametro("SGA_EXPED_COMP_OBLIGA_PROPUEST", "S");
                    Pale(c, Pale027);
                    Assert.True(Validar(c, "textoPale"));
                    Pale(c, PalePicking);
                    Assert.False(Validar(c, "textoPale"));
                    c.DialogResult = DialogResult.Cancel;
                })
                .Mensaje().Mensaje().Mensaje()
                .Responder<FormularioBase>(lista =>
                {
                    // First pallet of each location, by expiry.
                    Assert.Equal(new[] { "R-01-01", "R-01-02", "R-02-01" }, Celdas(lista, "tabla", 1));
                    lista.DialogResult = DialogResult.Cancel;
                })
                .Mensaje();
            Desglose(p, d => d.DialogResult = DialogResult.Cancel);
            p.Ejecutar(() => PrepararLinea(p));
            Assert.Equal(new[]
            {
                "La etiqueta leída no identifica un SSCC.",
                "No es un SSCC activo.",
                "No es un palé válido",
                "La etiqueta leída no identifica un SSCC propuesto.",
            }, p.Mensajes.Skip(1));
        }

        /// <summary>
        /// Calls FormDesglosePedidoCompleto.Abrir directly with an empty preparation list and line
        /// instead of an order. The label therefore reads as a preparation list, while the same
        /// four pallets are proposed. pendiente, tipo and numero are passed by reference.
        /// </summary>
        [Fact]
        public void ElCompletoSeAbreTambienParaUnaListaDePreparacion()
        {
            var p = new Prueba();
            p.Responder<FormDesglosePedidoCompleto>(c =>
            {
                Assert.Equal("Lista Prep:", Buscar(c, "etiquetaPedido").Text);
                Assert.Equal(4, Celdas(c, "dataGridView1", 1).Length);
                c.DialogResult = DialogResult.Cancel;
            });
            p.Ejecutar(() =>
            {
                Cantidad pendiente = 840;
                string tipo = null;
                int? numero = null;
                FormDesglosePedidoCompleto.Abrir(p.Conector, p.Empresa, null, new ListaPreparacion<LineaPreparacion>(), new LineaPreparacion(),
                    new Articulo("AGUA15", "Agua", "UN", "CAJ"), ref pendiente, new Almacen("A1"), ref tipo, ref numero);
            });
        }

        [Fact]
        public void UnPaleSeMeteEnUnBultoNuevoYOtroEnUnoYaCreado_NoEnUnoDeOtroAlbaran()
        {
            var p = new Prueba();
            p.Linea(1, 1)["C_UNI1"] = 3000m;
            p.Mensaje().Elegir(0);
            Desglose(p, d => Pulsar(d, "botonCompleto"))
                .Responder<FormDesglosePedidoCompleto>(c =>
                {
                    Pale(c, Pale010);
                    Pulsar(c, "btnExtraer");
                    Pale(c, Pale027);
                    Pulsar(c, "btnExtraer");
                    Pulsar(c, "btnExtraer");
                    c.DialogResult = DialogResult.Cancel;
                })
                .Mensaje(DialogResult.Yes)
                .Responder<FormularioSeleccionBulto>(bultos => Pulsar(bultos, "botonNuevo"))
                .Responder<FormularioBase>(tipos =>
                {
                    Assert.Equal(new[] { "AME", "CAJ", "EUR", "MED" }, Celdas(tipos, "tabla", 0));
                    ElegirFila(tipos, 2);
                })
                .Mensaje(DialogResult.Yes)
                .Responder<FormularioSeleccionBulto>(bultos => Pulsar(bultos, "botonSeleccionar"))
                .Mensaje()
                .Mensaje(DialogResult.Yes)
                .Responder<FormularioSeleccionBulto>(bultos =>
                {
                    var tabla = (DataGridView)Buscar(bultos, "tabla1");
                    // Row 1 is the second package; the detail lists its pallets before it is
                    // chosen.
                    tabla.CurrentCell = tabla.Rows[1].Cells[0];
                    Pulsar(bultos, "botonDetalle");
                    Pulsar(bultos, "botonSeleccionar");
                })
                .Responder<FormularioBase>(detalle =>
                {
                    Assert.Equal(new[] { Pale010 }, Celdas(detalle, "tabla", 0));
                    detalle.DialogResult = DialogResult.Cancel;
                });
            Desglose(p, d => d.DialogResult = DialogResult.Cancel);
            p.Ejecutar(() => PrepararLinea(p));

            // Package 1 is on the shipped note AV/4.
            Assert.Equal("Se ha producido un error en la extracción de completo:\nEl bulto 1 ya está en el albarán AV/4.", p.Mensajes[3]);
            var bulto = p.Fila("GVBULTO", "G1", "E1", "V", "PV", 1, 2);
            Assert.Equal("EUR", bulto["GVPALLETIP_COD"]);
            Assert.Equal("084123450000000157", bulto["GACAJA_COD"]);
            Assert.Equal(2, p.Fila("GGPEDLCAJA", "G1", "E1", "V", "AV", 1, 1)["N_BULTO"]);
            Assert.Equal(2, p.Fila("GGPEDLCAJA", "G1", "E1", "V", "AV", 1, 2)["N_BULTO"]);
        }

        /// <summary>
        /// The only picking pallet, ...058, holds 150, and writing 120 updates its grid row.
        /// Accepting takes the 120 from it, leaving 150 − 120 = 30 on the pallet. The line gets
        /// C_PREP1 120, and 840 − 120 = 720 stays pending.
        /// </summary>
        [Fact]
        public void PickingConLaListaDePales_SacaLoEscritoDeCadaPale()
        {
            var p = new Prueba();
            p.Mensaje().Elegir(0);
            Desglose(p, d => Pulsar(d, "botonPicking"))
                .Responder<FormularioDesglosePedidoPickingNuevo>(n =>
                {
                    Assert.Equal(new[] { "...0000058" }, Celdas(n, "tabla", 0));
                    Assert.Equal(new[] { "150" }, Celdas(n, "tabla", 3));
                    Escribir(n, "textoCantidad", "120");
                    Assert.Equal(new[] { "120" }, Celdas(n, "tabla", 3));
                    Pulsar(n, "botonAceptar");
                });
            Desglose(p, d =>
            {
                Assert.Contains("Pendiente: 720\nEn picking: 30", Buscar(d, "etiquetaLinea").Text);
                d.DialogResult = DialogResult.Cancel;
            });
            p.Ejecutar(() => PrepararLinea(p));
            Assert.Equal(30m, p.Fila("GACAJA", "G1", PalePicking)["C_UNI1"]);
            Assert.Equal(120m, p.Linea(1, 1)["C_PREP1"]);
        }

        /// <summary>
        /// Calls ObtenerPales directly. Lot L2701 at location P-01 yields the picking pallet, while
        /// lot L2702 alone, or location R-01-01 alone, yields nothing.
        /// </summary>
        [Fact]
        public void LosPalesDePicking_SonLosDelLoteYLaUbicacionDados()
        {
            var p = new Prueba();
            string[] Pales(string lote, string ubicacion) => p.Conector.Ejecutar(c => Expedicion.PalePicking.ObtenerPales(c, p.Empresa,
                new Articulo("AGUA15", "Agua", "UN", "CAJ"), new Almacen("A1"), Lote.Crear(lote), Ubicacion.Crear(ubicacion),
                840, 1, System.DateTime.Today, null, "N").Select(x => x.Codigo).ToArray());
            Assert.Equal(new[] { PalePicking }, Pales("L2701", "P-01"));
            Assert.Empty(Pales("L2702", null));
            Assert.Empty(Pales(null, "R-01-01"));
        }

        /// <summary>
        /// Putting the only picking pallet in state B leaves no picking stock, so pressing Picking
        /// gives the replenish message.
        /// </summary>
        [Fact]
        public void SinPalesDePicking_HayQueReaprovisionar()
        {
            var p = new Prueba();
            p.Fila("GACAJA", "G1", PalePicking)["ESTADO"] = "B";
            p.Mensaje().Elegir(0);
            Desglose(p, d =>
            {
                Pulsar(d, "botonPicking");
                d.DialogResult = DialogResult.Cancel;
            }).Mensaje();
            p.Ejecutar(() => PrepararLinea(p));
            Assert.Equal("No hay existencias en picking: hay que reaprovisionar el picking.", p.Mensajes[1]);
        }

        /// <summary>
        /// Moving ...027 to warehouse A2 makes it fail the warehouse check. The stock warning comes
        /// when Picking is pressed, before the original dialog opens. In that dialog, accepting
        /// with nothing read, then ...027, then 200 from the picking pallet are each refused. 100
        /// is then accepted, so the pallet drops from 150 to 50 and the line from 840 to 740
        /// pending.
        /// </summary>
        [Fact]
        public void PickingOriginal_LeeElPaleYLaCantidad()
        {
            var p = new Prueba();
            p.Fila("GACAJA", "G1", Pale027)["GALMACEN_COD"] = "A2";
            p.Mensaje().Elegir(0);
            Desglose(p, d => Pulsar(d, "botonPicking"))
                .Mensaje()
                .Responder<FormularioDesglosePedidoPicking>(o =>
                {
                    Pulsar(o, "botonAceptar");
                    Pale(o, Pale027);
                    Buscar(o, "textoCantidad").Text = "100";
                    Pulsar(o, "botonAceptar");
                    Pale(o, PalePicking);
                    Buscar(o, "textoCantidad").Text = "200";
                    Pulsar(o, "botonAceptar");
                    Buscar(o, "textoCantidad").Text = "100";
                    Pulsar(o, "botonAceptar");
                })
                .Mensaje().Mensaje().Mensaje();
            Desglose(p, d =>
            {
                Assert.Contains("Pendiente: 740", Buscar(d, "etiquetaLinea").Text);
                d.DialogResult = DialogResult.Cancel;
            });
            p.Ejecutar(() => PrepararLinea(p, new ExtraccionPickingOriginal()));
            Assert.Equal(new[]
            {
                "Las existencias no son suficientes.",
                "La etiqueta leída no identifica un SSCC.",
                "El palé " + Pale027 + " no es del almacén A1.",
                "El palé " + PalePicking + " no tiene tanta cantidad: reaprovisione el picking.",
            }, p.Mensajes.Skip(1));
            Assert.Equal(50m, p.Fila("GACAJA", "G1", PalePicking)["C_UNI1"]);
        }
    }
}
