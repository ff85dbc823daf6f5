/*
 * Runs the breakdown of one order line as a modal dialog. Abrir builds the form, and its
 * constructor reads the configuration parameters, the minimum expiry date, the client and the
 * order date once. OnLoad then calls Refrescar, which rereads the picking quantity, rebuilds the
 * header and closes with OK once nothing is pending. Each button hands the shared pending quantity
 * and the delivery note type and number by ref to a child dialog, then calls Refrescar again.
 * ExtraerDePales takes given quantities from pallets as a static helper and writes the note values
 * back only after Ejecutar returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Desglose de una línea de pedido: muestra lo pendiente y lo que queda en picking, y deja
    /// extraer palés completos o extraer de picking hasta que no quede nada pendiente.
    /// </summary>
    [ParametrosNecesarios("SGA_GAUNITIP_VISUAL",
                          "SGA_EXTRAER_F_CAD_TRATAR",
                          "SGA_EXTRAER_F_CAD_GACLATIP_COD",
                          "SGA_EXTRAER_F_CAD_DEF_GACLATIP",
                          "SGA_EXTRAER_F_CAD_DIAS_DEF")]
    internal class FormularioDesglosePedido : FormularioBase
    {
        private readonly IConector conector;
        private readonly IEmpresa empresa;
        private readonly IPedido pedido;
        private readonly ILineaPedido linea;
        private readonly Articulo articulo;
        private readonly Almacen almacen;
        private readonly IExtraccionPicking extraccionPicking;
        /// <summary>
        /// Quantity still to serve, lowered by the child dialogs; once it is zero or less,
        /// Refrescar closes the form.
        /// </summary>
        private Cantidad pendiente;
        /// <summary>
        /// What the picking location holds in the visual unit, reread by every Refrescar and passed
        /// to the picking dialog.
        /// </summary>
        private Cantidad restoPicking;
        /// <summary>
        /// Delivery note type and number, which the child dialogs may fill or change through ref;
        /// Abrir hands the final values back.
        /// </summary>
        private string ggalbtip_cod;
        private int? n_albaran;

        private readonly string paramSGA_GAUNITIP_VISUAL;
        private readonly string paramSGA_EXTRAER_F_CAD_TRATAR;
        private readonly DateTime? galotes_min_f_cad;
        private readonly int ggclipr_cod;
        private readonly DateTime f_ped;

        /// <summary>
        /// The ref values are copied back whatever the dialog result, so a note set before a cancel
        /// still reaches the caller; they are read before the using block disposes the form.
        /// </summary>
        internal static DialogResult Abrir(IConector conector, IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente, Almacen almacen, ref string ggalbtip_cod, ref int? n_albaran, IExtraccionPicking extraccionPicking)
        {
            using (var formulario = new FormularioDesglosePedido(conector, empresa, icono, pedido, linea, articulo, pendiente, almacen, ggalbtip_cod, n_albaran, extraccionPicking))
            {
                var resultado = formulario.ShowDialog();
                ggalbtip_cod = formulario.ggalbtip_cod;
                n_albaran = formulario.n_albaran;
                return resultado;
            }
        }

        /// <summary>
        /// Texto de cabecera de los desgloses: pedido-línea, artículo y cantidad pendiente.
        /// </summary>
        internal static string DescribirLinea(IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente)
        {
            // Pedido, linea and the pending quantity are written through their ToString; Refrescar
            // appends the picking amount after this text.
            return String.Format("Pedido: {0}-{1}\nArtículo: {2}\n{3}\nPendiente: {4}", pedido, linea, articulo.Codigo, articulo.Descripcion, pendiente);
        }

        /// <summary>
        /// Saca de cada palé la cantidad dada (en unidades de visualización) para la línea, todo en
        /// una transacción. El albarán solo cambia si todo va bien.
        /// </summary>
        internal static void ExtraerDePales(IConector conector, IEmpresa empresa, IPedido pedido, ILineaPedido linea, string unidadVisual, IEnumerable<KeyValuePair<string, decimal>> cantidades, ref string ggalbtip_cod, ref int? n_albaran)
        {
            // Lambdas cannot capture ref parameters, so the note values travel through locals and
            // reach the caller only after Ejecutar returns, leaving the caller's values untouched
            // if it throws.
            var tipo = ggalbtip_cod;
            var numero = n_albaran;
            conector.Ejecutar(contexto =>
            {
                // Two converters, from the article's first and second unit to the visual unit, are
                // built once and shared by every pallet.
                var conversor = contexto.ObtenerConversor(empresa.Grupo, linea.Articulo, linea.Articulo.PrimeraUnidad, unidadVisual);
                var conversor2 = contexto.ObtenerConversor(empresa.Grupo, linea.Articulo, linea.Articulo.SegundaUnidad, unidadVisual);
                // Each pair is a pallet key and the quantity to take from it; tipo and numero are
                // passed by ref, so whatever one call writes is seen by the next pallet, while
                // n_lin starts null for each.
                foreach (var cantidad in cantidades)
                {
                    string n_lin = null, mensaje;
                    UtilidadesRf_sga_pkg.CONFIRMA_GACAJACONT(contexto.Rf_sga_pkg, conversor, conversor2, empresa.Grupo.Codigo, empresa.Codigo, "V",
                        null, null, null, pedido.Tipo, pedido.Numero, linea.Numero, cantidad.Key, cantidad.Value, null,
                        ref tipo, ref numero, ref n_lin, null, null, null, null, null, null, null, null, null, null, null, null, out mensaje);
                    // This reply means the pallet lacks the quantity; throwing stops the loop at
                    // that pallet and keeps the caller's note values as they were.
                    if (mensaje == "PREGUNTA_REAPROVISIONAR_PICKING")
                        throw new Exception(String.Format("El palé {0} no tiene tanta cantidad: reaprovisione el picking.", cantidad.Key));
                }
            });
            ggalbtip_cod = tipo;
            n_albaran = numero;
        }

        private FormularioDesglosePedido(IConector conector, IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente, Almacen almacen, string ggalbtip_cod, int? n_albaran, IExtraccionPicking extraccionPicking)
            : base(null, icono)
        {
            InitializeComponent();
            this.conector = conector;
            this.empresa = empresa;
            this.pedido = pedido;
            this.linea = linea;
            this.articulo = articulo;
            this.pendiente = pendiente;
            this.almacen = almacen;
            this.ggalbtip_cod = ggalbtip_cod;
            this.n_albaran = n_albaran;
            this.extraccionPicking = extraccionPicking;

            // The expiry minimum, client and order date are read as FormDesglosePedidoCompleto
            // reads them.
            var datos = conector.Ejecutar(contexto =>
            {
                // The treatment parameter is read first because it is also an input to the minimum
                // expiry query below.
                var tratar = contexto.ObtenerParametroDalrazo("SGA_EXTRAER_F_CAD_TRATAR", empresa).Valor;
                return new
                {
                    SGA_GAUNITIP_VISUAL = contexto.ObtenerParametroDalrazo("SGA_GAUNITIP_VISUAL", empresa, "UNI1").Valor,
                    SGA_EXTRAER_F_CAD_TRATAR = tratar,
                    GALOTES_MIN_F_CAD = contexto.Rf_sga_pkg.DAME_GALOTES_MIN_F_CADUCIDAD(empresa.Grupo.Codigo, empresa.Codigo, articulo.Codigo, "V", null, null, tratar,
                        contexto.ObtenerParametroDalrazo("SGA_EXTRAER_F_CAD_GACLATIP_COD", empresa).Valor,
                        contexto.ObtenerParametroDalrazo("SGA_EXTRAER_F_CAD_DEF_GACLATIP", empresa).Valor,
                        contexto.ObtenerParametroDalrazo("SGA_EXTRAER_F_CAD_DIAS_DEF", empresa).Valor),
                    GGCLIPR_COD = (int)contexto.ObtenerCampoNumerico("GGPEDCAB", "GGCLIPR_COD", empresa.Grupo.Codigo, empresa.Codigo, "V", pedido.Tipo, pedido.Numero).Value,
                    F_PED = contexto.ObtenerCampoFecha("GGPEDCAB", "F_PED", empresa.Grupo.Codigo, empresa.Codigo, "V", pedido.Tipo, pedido.Numero).Value
                };
            });
            // Everything comes from a single Ejecutar call; the values are unpacked into readonly
            // fields that the picking button passes on to the extraction calls.
            paramSGA_GAUNITIP_VISUAL = datos.SGA_GAUNITIP_VISUAL;
            paramSGA_EXTRAER_F_CAD_TRATAR = datos.SGA_EXTRAER_F_CAD_TRATAR;
            galotes_min_f_cad = datos.GALOTES_MIN_F_CAD;
            ggclipr_cod = datos.GGCLIPR_COD;
            f_ped = datos.F_PED;
        }

        /// <summary>
        /// The first refresh runs on load, so a line that already has nothing pending ends the
        /// dialog with OK straight away.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Refrescar();
        }

        /// <summary>
        /// Vuelve a leer lo que queda en picking; sin nada pendiente, cierra con OK.
        /// </summary>
        private void Refrescar()
        {
            // Only recoger is kept; resto is discarded and a null recoger counts as zero.
            restoPicking = conector.Ejecutar(contexto =>
            {
                decimal? recoger, resto;
                UtilidadesRf_sga_pkg.DAME_CANTIDAD_ARTICULO_PICKING(contexto.Rf_sga_pkg,
                    contexto.ObtenerConversor(empresa.Grupo, articulo, articulo.PrimeraUnidad, paramSGA_GAUNITIP_VISUAL),
                    contexto.ObtenerConversor(empresa.Grupo, articulo, articulo.SegundaUnidad, paramSGA_GAUNITIP_VISUAL),
                    empresa.Grupo.Codigo, almacen.Codigo, articulo.Codigo, out recoger, out resto);
                return (Cantidad)(recoger ?? 0);
            });

            // The header is rebuilt each time, so it shows the pending quantity left by the last
            // child dialog.
            etiquetaLinea.Text = DescribirLinea(pedido, linea, articulo, pendiente) + "\nEn picking: " + restoPicking;

            if (pendiente <= 0)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #region Eventos de los controles

        /// <summary>
        /// The full-pallet dialog updates pendiente and the note values directly through ref;
        /// Refrescar then shows the new figure or closes the form.
        /// </summary>
        private void botonCompleto_Click(object sender, EventArgs e)
        {
            FormDesglosePedidoCompleto.Abrir(conector, empresa, Icono, pedido, linea, articulo, ref pendiente, almacen, ref ggalbtip_cod, ref n_albaran);
            Refrescar();
        }

        private void botonPicking_Click(object sender, EventArgs e)
        {
            // When the check asks for reprovisioning, a message is shown and the handler returns
            // without Refrescar, so the screen keeps its previous figures.
            if (conector.Ejecutar(contexto => extraccionPicking.DebeAprovisionarPicking(contexto, empresa, almacen, null, null, articulo, pendiente, galotes_min_f_cad, ggclipr_cod, f_ped, paramSGA_EXTRAER_F_CAD_TRATAR)))
            {
                CuadroMensaje.Abrir(this, "No hay existencias en picking: hay que reaprovisionar el picking.");
                return;
            }

            Cantidad extraida;
            // Only an OK result subtracts the extracted amount: with pendiente 10, extraida 4
            // leaves 6 and the form stays open, while extraida 10 leaves 0 and Refrescar closes
            // with OK. The note values are passed by ref whatever the result.
            if (extraccionPicking.AbrirDesglosePedidoPicking(conector, empresa, Icono, pedido, linea, articulo, pendiente, out extraida, almacen, null, null, restoPicking,
                    ref ggalbtip_cod, ref n_albaran, galotes_min_f_cad, ggclipr_cod, f_ped, paramSGA_EXTRAER_F_CAD_TRATAR) == DialogResult.OK)
                pendiente = pendiente - extraida;

            // Runs after a cancel as well, so the picking quantity is always reread.
            Refrescar();
        }

        #endregion

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// The line label goes inside marco1, while both buttons sit on the form anchored
        /// bottom-right so they follow resizing.
        /// </summary>
        private void InitializeComponent()
        {
            this.etiquetaLinea = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.botonCompleto = new Dalrazo.Windows.Forms.Boton();
            this.botonPicking = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.etiquetaLinea);
            this.marco1.Text = "Desglose de la línea";
            // 
            // etiquetaLinea
            // 
            this.etiquetaLinea.Location = new System.Drawing.Point(8, 40);
            this.etiquetaLinea.Name = "etiquetaLinea";
            this.etiquetaLinea.Size = new System.Drawing.Size(224, 120);
            // 
            // botonCompleto
            // 
            this.botonCompleto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonCompleto.Location = new System.Drawing.Point(80, 293);
            this.botonCompleto.Name = "botonCompleto";
            this.botonCompleto.Size = new System.Drawing.Size(75, 23);
            this.botonCompleto.TabIndex = 1;
            this.botonCompleto.Text = "C&ompleto";
            this.botonCompleto.Click += new System.EventHandler(this.botonCompleto_Click);
            // 
            // botonPicking
            // 
            this.botonPicking.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonPicking.Location = new System.Drawing.Point(161, 293);
            this.botonPicking.Name = "botonPicking";
            this.botonPicking.Size = new System.Drawing.Size(75, 23);
            this.botonPicking.TabIndex = 2;
            this.botonPicking.Text = "P&icking";
            this.botonPicking.Click += new System.EventHandler(this.botonPicking_Click);
            // 
            // FormularioDesglosePedido
            // 
            this.Controls.Add(this.botonCompleto);
            this.Controls.Add(this.botonPicking);
            this.Name = "FormularioDesglosePedido";
            this.Text = "Desglose";
            this.marco1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent, which the constructor calls before anything else, so the
        /// handlers and Refrescar can rely on them.
        /// </summary>
        private Dalrazo.Windows.Forms.EtiquetaTexto etiquetaLinea;
        private Dalrazo.Windows.Forms.Boton botonCompleto;
        private Dalrazo.Windows.Forms.Boton botonPicking;
    }
}
