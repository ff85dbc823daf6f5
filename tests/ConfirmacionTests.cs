/*
 * Confirms order PV/1 on the shipping screen after pallet ...010 and 120 of pallet ...096 are
 * already confirmed onto note AV/1. It then checks the messages, the table rows and the files
 * written under p.Carpeta. Preparada builds that state and queues the first dialog answers. Each
 * test adds the answers for its own path before Confirmar opens PV/1 and presses Confirmar. The
 * answers must match the dialogs in number and order, because p.Mensajes is read by index.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Dalrazo.Sga.Expedicion.Tests.Prueba;

namespace Dalrazo.Sga.Expedicion.Tests
{
    /// <summary>
    /// Confirming PV/1 with pallet ...010 and all of the open pallet ...096 prepared on AV/1: the
    /// note, its labels and print, the e-mail, the bespoke procedure and the pending lines.
    /// </summary>
    public class ConfirmacionTests
    {
        /// <summary>
        /// tipo and numero go in as AV/1, so both pallets land on that note. The answers queued
        /// here reach the note summary, which becomes the third message (index 2).
        /// </summary>
        private static Prueba Preparada(string gvpalletip_cod)
        {
            var p = new Prueba();
            p.Conector.Ejecutar(c =>
            {
                string tipo = "AV", linea = null, mensaje;
                int? numero = 1;
                c.Rf_sga_pkg.CONFIRMA_GACAJACONT("G1", "E1", "V", "PV", 1, 1, "084123450000000010", null, ref tipo, ref numero, ref linea, gvpalletip_cod, null, out mensaje);
                c.Rf_sga_pkg.CONFIRMA_GACAJACONT("G1", "E1", "V", "PV", 1, 2, "084123450000000096", 120m, ref tipo, ref numero, ref linea, null, null, out mensaje);
            });
            p.Mensaje().Elegir(0).Mensaje(DialogResult.Yes).Mensaje();
            return p;
        }

        /// <summary>Confirms PV/1; gives the order number left on the screen.</summary>
        private static string Confirmar(Prueba p)
        {
            // An empty result means the screen cleared the order after confirming; "1" means it
            // stopped with PV/1 still loaded.
            string numero = null;
            p.Ejecutar(() =>
            {
                var f = new FormularioExpedicion("Expedición", null, p.Conector, p.Empresa);
                f.Show();
                Escribir(f, "textoTipo", "PV");
                Escribir(f, "textoNumero", "1");
                Pulsar(f, "botonConfirmar");
                numero = Buscar(f, "textoNumero").Text;
            });
            return numero;
        }

        [Fact]
        public void Confirmar_GeneraElAlbaranImprimeEtiquetasYAlbaranLoEnviaYDejaHistoricoLoPendiente()
        {
            var p = Preparada("EUR");
            p.Mensaje(DialogResult.Yes).Mensaje().Mensaje(DialogResult.Yes).Mensaje(DialogResult.Yes);
            Assert.Equal("", Confirmar(p));

            Assert.Equal("Albarán AV/1: 2 palés en 2 líneas.", p.Mensajes[2]);
            Assert.Equal("Se ha generado el albarán AV/1.", p.Mensajes[4]);
            Assert.Equal("E", p.Fila("GGALBCAB", "G1", "E1", "V", "AV", 1)["ESTADO"]);
            Assert.Equal(1440m, p.Linea(1, 1)["C_SERV1"]);
            Assert.Equal("B", p.Fila("GACAJA", "G1", "084123450000000096")["ESTADO"]);
            Assert.True(File.Exists(Path.Combine(p.Carpeta, "impresoras", "ETIQUETAS", "ALBETIQ_AV_1.pdf")));
            Assert.Equal("S", p.Fila("GVBULTO", "G1", "E1", "V", "PV", 1, 2)["IMPRESO_SN"]);
            Assert.StartsWith("%PDF-1.4", File.ReadAllText(Path.Combine(p.Carpeta, "impresoras", "ALBARANES", "ALBARANES_AV_1.pdf")));
            var pdf = Path.Combine(p.Carpeta, "pdf", "AV_1.pdf");
            Assert.True(File.Exists(pdf));
            Assert.Equal(new[] { "Para: compras@cliente1.example", "Asunto: Albarán AV/1", "Adjunto: " + pdf },
                File.ReadAllLines(Directory.GetFiles(Path.Combine(p.Carpeta, "correo")).Single()));
            Assert.Equal("S", p.Linea(1, 2)["HIST_SN"]);
        }

        /// <summary>
        /// With printing switched off and no pallet type given, no printer folder is made at all.
        /// The note's PDF is still written, and message row 1 is marked as sent.
        /// </summary>
        [Fact]
        public void SinImprimirElAlbaran_SeEnviaIgualSuPdf()
        {
            var p = Preparada(null);
            p.Parametro("SGA_IMPRIMIR_ALB_CONFIRMAR", "N");
            p.Mensaje().Mensaje(DialogResult.No);
            Assert.Equal("", Confirmar(p));

            Assert.False(Directory.Exists(Path.Combine(p.Carpeta, "impresoras")));
            Assert.True(File.Exists(Path.Combine(p.Carpeta, "pdf", "AV_1.pdf")));
            Assert.Equal("S", p.Fila("MENSAJES", 1)["ENVIADO_SN"]);
        }

        /// <summary>
        /// The delegate registered for CONFIRMA_ENTREGA.POST_CTI writes an error that names the
        /// note it was given. The note already has state E, yet nothing is printed and the order
        /// stays on the screen.
        /// </summary>
        [Fact]
        public void UnErrorDelProcedimientoAMedida_ParaLaConfirmacion()
        {
            var p = Preparada(null);
            p.BaseDatos.Procedimientos["CONFIRMA_ENTREGA.POST_CTI"] = (t, parametros) =>
            {
                var albaran = ((IDataParameter)parametros["P_GGALBTIP_COD"]).Value + "/" + ((IDataParameter)parametros["P_N_ALBARAN"]).Value;
                ((IDataParameter)parametros["P_MENSAJE_ERROR"]).Value = "Entrega rechazada: " + albaran;
            };
            p.Mensaje();
            Assert.Equal("1", Confirmar(p));

            Assert.Equal("Entrega rechazada: AV/1", p.Mensajes[3]);
            Assert.Equal("E", p.Fila("GGALBCAB", "G1", "E1", "V", "AV", 1)["ESTADO"]);
            Assert.False(Directory.Exists(Path.Combine(p.Carpeta, "impresoras")));
        }

        /// <summary>
        /// Without the ALBARANES template for type AV, option 1, printing fails. The error is the
        /// fifth message, with its line break turned into Environment.NewLine, and the screen still
        /// clears the order.
        /// </summary>
        [Fact]
        public void SinPlantillaDeAlbaran_SeAvisaYLaConfirmacionSigue()
        {
            var p = Preparada(null);
            p.Fila("PLANTILLAS", "G1", "E1", "ALBARANES", "AV", "1").Delete();
            p.Parametro("SGA_IMPRIMIR_ALB_CONFIRMAR", "S");
            p.Mensaje().Mensaje().Mensaje().Mensaje(DialogResult.No);
            Assert.Equal("", Confirmar(p));

            Assert.Equal("Error imprimiendo el albarán:\nNo existe la plantilla de impresión ALBARANES del tipo AV con la opción 1.".Replace("\n", System.Environment.NewLine), p.Mensajes[4]);
            // No PDF was made, so the e-mail is not sent and SGA_ALBARANES_USRTMENSA_ERR is told.
            Assert.Equal("N", p.Fila("MENSAJES", 1)["ENVIADO_SN"]);
            Assert.Equal("Para: ADMIN", File.ReadAllLines(Directory.GetFiles(Path.Combine(p.Carpeta, "correo")).Single())[0]);
        }
    }
}
