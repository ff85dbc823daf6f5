// Stand-in for the report renderer and the printers: renders a template as a one-page PDF.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Dalrazo.Bd.Utilidades;

namespace Dalrazo.Impresion
{
    public static class MotorInformes
    {
        /// <summary>
        /// Cola de las impresoras: una carpeta por impresora. App.config "CarpetaImpresoras", por
        /// defecto %TEMP%/expedicion/impresoras.
        /// </summary>
        public static string CarpetaImpresoras { get; set; } = ConfigurationManager.AppSettings["CarpetaImpresoras"]
            ?? Path.Combine(Path.GetTempPath(), "expedicion", "impresoras");

        const int MaxLineas = 60;

        // Posición x de cada columna (celdas separadas por tabuladores en una línea).
        static readonly int[] Columnas = { 50, 170, 235, 450 };

        /// <summary>
        /// Genera el documento de la plantilla (ALBARANES: albarán y sus líneas; ALBETIQ: una
        /// etiqueta por bulto, que queda impreso) para los albaranes del rango de los parámetros y
        /// lo deja como PDF en el destino.
        /// </summary>
        public static void Imprimir(IDbTransaction p_transaccion, PlantillaImpresion p_plantilla, IDictionary<string, object> p_parametros, IDestinoImpresion p_destino)
        {
            if (p_plantilla == null)
                throw new ArgumentNullException(nameof(p_plantilla));
            if (p_destino == null)
                throw new ArgumentNullException(nameof(p_destino));
            var datos = UtilidadesMemoria.Datos(p_transaccion);
            Func<string, object> parametro = n => { object v; return p_parametros != null && p_parametros.TryGetValue(n, out v) && !(v is DBNull) ? v : null; };
            Func<string, string> texto = n => parametro(n) == null ? null : Convert.ToString(parametro(n), CultureInfo.InvariantCulture);
            Func<string, int?> numero = n => parametro(n) == null ? (int?)null : Convert.ToInt32(parametro(n), CultureInfo.InvariantCulture);

            var empgrupo_cod = texto("p_empgrupo_cod");
            var emp_cod = texto("p_emp_cod");
            var tip_vc = texto("p_tip_vc") ?? "V";
            var tipoDesde = texto("p_ggalbtip_cod_des");
            var tipoHasta = texto("p_ggalbtip_cod_has");
            var numeroDesde = numero("p_n_albaran_des");
            var numeroHasta = numero("p_n_albaran_has");

            var albaranes = datos.Filas("GGALBCAB")
                .Where(a => a.Cad("EMPGRUPO_COD") == empgrupo_cod && a.Cad("EMP_COD") == emp_cod && a.Cad("TIP_VC") == tip_vc
                    && (tipoDesde == null || String.CompareOrdinal(a.Cad("GGALBTIP_COD"), tipoDesde) >= 0)
                    && (tipoHasta == null || String.CompareOrdinal(a.Cad("GGALBTIP_COD"), tipoHasta) <= 0)
                    && (!numeroDesde.HasValue || a.EntN("N_ALBARAN") >= numeroDesde)
                    && (!numeroHasta.HasValue || a.EntN("N_ALBARAN") <= numeroHasta))
                .OrderBy(a => a.Cad("GGALBTIP_COD"), StringComparer.Ordinal).ThenBy(a => a.EntN("N_ALBARAN")).ToList();
            if (albaranes.Count == 0)
                throw new Exception(String.Format("No hay ningún albarán {0}/{1} que imprimir.", tipoDesde, numeroDesde));

            var lineas = new List<string>();
            // Only the ALBARANES and ALBETIQ documents have a layout here, coded in LineasAlbaran
            // and LineasEtiquetas. Any other template throws, and no layout is read from the
            // template itself, whereas a report renderer draws whatever template it is given.
            switch (p_plantilla.Documento)
            {
                case "ALBARANES":
                    foreach (var a in albaranes)
                        LineasAlbaran(datos, a, lineas);
                    break;
                case "ALBETIQ":
                    foreach (var a in albaranes)
                        LineasEtiquetas(datos, a, lineas, texto("p_impreso_sn") != "N");
                    break;
                default:
                    throw new Exception(String.Format("El motor de informes no conoce el documento {0}.", p_plantilla.Documento));
            }

            string fichero;
            if (p_destino is DestinoPdf)
                fichero = ((DestinoPdf)p_destino).Fichero;
            else if (p_destino is DestinoImpresora)
            {
                // Nothing reaches a printer. The document becomes a PDF in that printer's folder,
                // named after the template document and the first delivery note of the range, so
                // printing the same range again replaces the earlier file.
                var impresora = ((DestinoImpresora)p_destino).Impresora;
                // A blank name goes to the PREDETERMINADA folder, and characters not allowed in
                // file names become underscores, so "Almacén/1" is written to the folder
                // "Almacén_1".
                impresora = String.IsNullOrWhiteSpace(impresora) ? "PREDETERMINADA" : impresora.Trim();
                foreach (var c in Path.GetInvalidFileNameChars())
                    impresora = impresora.Replace(c, '_');
                fichero = Path.Combine(CarpetaImpresoras, impresora,
                    String.Format("{0}_{1}_{2}.pdf", p_plantilla.Documento, albaranes[0].Cad("GGALBTIP_COD"), albaranes[0].EntN("N_ALBARAN")));
            }
            else
                throw new Exception("Destino de impresión no soportado.");
            if (String.IsNullOrEmpty(fichero))
                throw new Exception("No se ha indicado el fichero del documento.");

            var carpeta = Path.GetDirectoryName(Path.GetFullPath(fichero));
            Directory.CreateDirectory(carpeta);
            File.WriteAllBytes(fichero, Pdf(p_plantilla.Descripcion ?? p_plantilla.Documento, lineas));
        }

        static void LineasAlbaran(DataSet p_datos, DataRow p_albaran, List<string> p_lineas)
        {
            var g = p_albaran.Cad("EMPGRUPO_COD");
            var cliente = p_datos.Buscar("GGCLIPR", g, p_albaran["GGCLIPR_COD"]);
            if (p_lineas.Count > 0)
                p_lineas.Add("");
            p_lineas.Add(String.Format("Albarán {0}/{1}    Fecha: {2:dd'/'MM'/'yyyy}    Pedido: {3}/{4}", p_albaran.Cad("GGALBTIP_COD"), p_albaran.EntN("N_ALBARAN"),
                p_albaran.Fec("F_ALBARAN"), p_albaran.Cad("GGPEDTIP_COD"), p_albaran.EntN("N_PEDIDO")));
            p_lineas.Add(String.Format("Cliente: {0} {1}", p_albaran.EntN("GGCLIPR_COD"), cliente == null ? "" : cliente.Cad("NOMBRE")));
            p_lineas.Add("");
            p_lineas.Add("Palé\tArtículo\tDescripción\tCantidad");
            var lineasAlbaran = p_datos.Filas("GGPEDLCAJA")
                .Where(l => l.EsDeAlbaran(g, p_albaran.Cad("EMP_COD"), p_albaran.Cad("TIP_VC"), p_albaran.Cad("GGALBTIP_COD"), p_albaran.EntN("N_ALBARAN")))
                .OrderBy(l => l.EntN("N_LIN_ALB")).ToList();
            foreach (var l in lineasAlbaran)
            {
                var caja = p_datos.Buscar("GACAJA", g, l.Cad("GACAJA_COD"));
                var linea = p_datos.Buscar("GGPEDLIN", g, l.Cad("EMP_COD"), l.Cad("TIP_VC"), l.Cad("GGPEDTIP_COD"), l.EntN("N_PEDIDO"), l.EntN("N_LIN"));
                var gaart_cod = linea != null ? linea.Cad("GAART_COD") : caja != null ? caja.Cad("GAART_COD") : "";
                var articulo = p_datos.Buscar("GAART", g, gaart_cod);
                var descripcion = articulo == null ? "" : articulo.Cad("DESCRIP") ?? "";
                p_lineas.Add(String.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}\t{3:0.###} {4}", l.Cad("GACAJA_COD"), gaart_cod,
                    descripcion.Length > 36 ? descripcion.Substring(0, 36) : descripcion, l.Dec("C_UNI1"), articulo == null ? "" : articulo.Cad("GAUNITIP_COD_UNI1")));
            }
            if (lineasAlbaran.Count == 0)
                p_lineas.Add("(sin líneas)");
        }

        static void LineasEtiquetas(DataSet p_datos, DataRow p_albaran, List<string> p_lineas, bool p_marcarImpreso)
        {
            var g = p_albaran.Cad("EMPGRUPO_COD");
            var cliente = p_datos.Buscar("GGCLIPR", g, p_albaran["GGCLIPR_COD"]);
            var bultos = p_datos.Filas("GVBULTO")
                .Where(b => b.EsDeAlbaran(g, p_albaran.Cad("EMP_COD"), p_albaran.Cad("TIP_VC"), p_albaran.Cad("GGALBTIP_COD"), p_albaran.EntN("N_ALBARAN")))
                .OrderBy(b => b.EntN("N_BULTO")).ToList();
            foreach (var b in bultos)
            {
                var tipo = p_datos.Buscar("GVPALLETIP", b.Cad("GVPALLETIP_COD"));
                if (p_lineas.Count > 0)
                    p_lineas.Add("");
                p_lineas.Add(String.Format("Bulto {0}  {1} {2}", b.EntN("N_BULTO"), b.Cad("GVPALLETIP_COD"), tipo == null ? "" : tipo.Cad("DESCRIP")));
                p_lineas.Add(String.Format("SSCC: (00) {0}", b.Cad("GACAJA_COD")));
                p_lineas.Add(String.Format("Albarán {0}/{1}    Pedido: {2}/{3}", p_albaran.Cad("GGALBTIP_COD"), p_albaran.EntN("N_ALBARAN"), b.Cad("GGPEDTIP_COD"), b.EntN("N_PEDIDO")));
                p_lineas.Add(String.Format("Cliente: {0}", cliente == null ? "" : cliente.Cad("NOMBRE")));
                p_lineas.Add(new string('-', 60));
                if (p_marcarImpreso)
                    b["IMPRESO_SN"] = "S";
            }
            if (bultos.Count == 0)
                p_lineas.Add(String.Format("Albarán {0}/{1}: sin bultos.", p_albaran.Cad("GGALBTIP_COD"), p_albaran.EntN("N_ALBARAN")));
        }

        /// <summary>PDF 1.4 de una página A4, solo texto en Helvetica (WinAnsi): el título y las líneas.</summary>
        static byte[] Pdf(string p_titulo, List<string> p_lineas)
        {
            var contenido = new StringBuilder();
            contenido.Append("BT\n/F1 14 Tf\n1 0 0 1 50 800 Tm\n(").Append(Escapar(p_titulo)).Append(") Tj\n/F1 9 Tf\n");
            // Output is always one page: with more than MaxLineas lines, say 75, the first 59 are
            // kept and a "..." line closes the page, so the rest is lost where a renderer would
            // carry on onto further pages.
            var lineas = p_lineas.Count > MaxLineas ? p_lineas.Take(MaxLineas - 1).Concat(new[] { "..." }).ToList() : p_lineas;
            for (var i = 0; i < lineas.Count; i++)
            {
                var celdas = lineas[i].Split('\t');
                for (var j = 0; j < celdas.Length && j < Columnas.Length; j++)
                    if (celdas[j].Length > 0)
                        contenido.AppendFormat(CultureInfo.InvariantCulture, "1 0 0 1 {0} {1} Tm\n({2}) Tj\n", Columnas[j], 775 - 12 * i, Escapar(celdas[j]));
            }
            contenido.Append("ET\n");

            var objetos = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                String.Format(CultureInfo.InvariantCulture, "<< /Length {0} >>\nstream\n{1}endstream", contenido.Length, contenido),
            };
            var pdf = new StringBuilder("%PDF-1.4\n%\u00E2\u00E3\u00CF\u00D3\n");
            var posiciones = new List<int>();
            for (var i = 0; i < objetos.Length; i++)
            {
                posiciones.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            var inicioXref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var p in posiciones)
                pdf.Append(p.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(inicioXref).Append("\n%%EOF\n");
            // Latin-1: un byte por carácter, así que las posiciones en caracteres son las de bytes.
            return pdf.ToString().Select(c => (byte)c).ToArray();
        }

        static string Escapar(string p_texto)
        {
            var r = new StringBuilder();
            foreach (var c in p_texto ?? "")
            {
                if (c == '(' || c == ')' || c == '\\')
                    r.Append('\\');
                r.Append(c > '\u00FF' || c < ' ' ? '?' : c);
            }
            return r.ToString();
        }
    }
}
