/*
 * Dialog that takes stock out of picking for one order line by scanning one pallet label and
 * typing the quantity taken from it. Abrir builds the form with the current ggalbtip_cod and
 * n_albaran, shows it modally, then copies back the extracted quantity and those two values, which
 * the extraction may have changed. The caller should pass the returned values into its next call.
 * Accept checks the scan and the quantity, then sends one pallet and quantity pair to
 * FormularioDesglosePedido.ExtraerDePales. It closes with OK only when that call succeeds.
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
    /// Extracción de picking leyendo el palé y escribiendo la cantidad que se saca de él.
    /// </summary>
    [ParametrosNecesarios("SGA_GAUNITIP_VISUAL")]
    internal class FormularioDesglosePedidoPicking : FormularioBase
    {
        private readonly IConector conector;
        private readonly IEmpresa empresa;
        private readonly IPedido pedido;
        private readonly ILineaPedido linea;
        private readonly string paramSGA_GAUNITIP_VISUAL;
        private string ggalbtip_cod;
        private int? n_albaran;
        private Cantidad extraida;

        internal static DialogResult Abrir(IConector conector, IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente, out Cantidad extraida, Almacen almacen, Cantidad restoPicking, ref string ggalbtip_cod, ref int? n_albaran)
        {
            using (var formulario = new FormularioDesglosePedidoPicking(conector, empresa, icono, pedido, linea, articulo, pendiente, restoPicking, ggalbtip_cod, n_albaran))
            {
                var resultado = formulario.ShowDialog();
                // If the dialog is cancelled, extraida was never assigned and keeps its default
                // value.
                extraida = formulario.extraida;
                ggalbtip_cod = formulario.ggalbtip_cod;
                n_albaran = formulario.n_albaran;
                return resultado;
            }
        }

        private FormularioDesglosePedidoPicking(IConector conector, IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente, Cantidad restoPicking, string ggalbtip_cod, int? n_albaran)
            : base(null, icono)
        {
            InitializeComponent();
            this.conector = conector;
            this.empresa = empresa;
            this.pedido = pedido;
            this.linea = linea;
            this.ggalbtip_cod = ggalbtip_cod;
            this.n_albaran = n_albaran;
            // SGA_GAUNITIP_VISUAL is read once per dialog, when the form is built, and is passed
            // unchanged to ExtraerDePales on accept.
            paramSGA_GAUNITIP_VISUAL = conector.Ejecutar(contexto => contexto.ObtenerParametroDalrazo("SGA_GAUNITIP_VISUAL", empresa, "UNI1").Valor);

            // The label shows the line description and, on its own line, the quantity still in
            // picking.
            etiquetaLinea.Text = FormularioDesglosePedido.DescribirLinea(pedido, linea, articulo, pendiente) + "\nEn picking: " + restoPicking;
            UtilidadesForms.EstablecerFoco(this, textoPale);
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            // Application identifier 00 is the SSCC in GS1-128. The result is null when the
            // scanned label does not carry it, and that is rejected before the quantity is looked
            // at.
            var codigoPale = (string)textoPale.ObtenerValorClave("00");
            decimal cantidad;
            if (codigoPale == null)
            {
                CuadroMensaje.Abrir(this, "La etiqueta leída no identifica un SSCC.");
                return;
            }
            // Text that does not parse is rejected, and so are zero and negative values. For
            // example, "0", "-3" and "abc" all show the message and keep the form open.
            if (!Decimal.TryParse(textoCantidad.Text, out cantidad) || cantidad <= 0)
            {
                CuadroMensaje.Abrir(this, "Introduzca la cantidad que se extrae del palé.");
                return;
            }

            try
            {
                // ggalbtip_cod and n_albaran are the form's own fields passed by ref, so whatever
                // the extraction sets in them is what Abrir hands back. On an exception, the
                // message is shown and the form stays open.
                FormularioDesglosePedido.ExtraerDePales(conector, empresa, pedido, linea, paramSGA_GAUNITIP_VISUAL,
                    new[] { new KeyValuePair<string, decimal>(codigoPale, cantidad) }, ref ggalbtip_cod, ref n_albaran);
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, ex.Message);
                return;
            }

            extraida = cantidad;
            // Setting DialogResult closes the modal dialog. This is reached only after a
            // successful extraction.
            this.DialogResult = DialogResult.OK;
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.etiquetaLinea = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.etiquetaPale = new System.Windows.Forms.Label();
            this.textoPale = new Dalrazo.Rf.Componentes.CuadroTextoEANUC();
            this.etiquetaCantidad = new System.Windows.Forms.Label();
            this.textoCantidad = new System.Windows.Forms.TextBox();
            this.botonAceptar = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.etiquetaLinea);
            this.marco1.Controls.Add(this.etiquetaPale);
            this.marco1.Controls.Add(this.textoPale);
            this.marco1.Controls.Add(this.etiquetaCantidad);
            this.marco1.Controls.Add(this.textoCantidad);
            this.marco1.Text = "Picking";
            // 
            // etiquetaLinea
            // 
            this.etiquetaLinea.Location = new System.Drawing.Point(8, 40);
            this.etiquetaLinea.Name = "etiquetaLinea";
            this.etiquetaLinea.Size = new System.Drawing.Size(224, 120);
            // 
            // etiquetaPale
            // 
            this.etiquetaPale.AutoSize = true;
            this.etiquetaPale.Location = new System.Drawing.Point(8, 170);
            this.etiquetaPale.Name = "etiquetaPale";
            this.etiquetaPale.Text = "Palé:";
            // 
            // textoPale
            // 
            this.textoPale.Location = new System.Drawing.Point(70, 167);
            this.textoPale.Name = "textoPale";
            this.textoPale.Siguiente = this.textoCantidad;
            this.textoPale.Size = new System.Drawing.Size(162, 20);
            this.textoPale.TabIndex = 1;
            // 
            // etiquetaCantidad
            // 
            this.etiquetaCantidad.AutoSize = true;
            this.etiquetaCantidad.Location = new System.Drawing.Point(8, 198);
            this.etiquetaCantidad.Name = "etiquetaCantidad";
            this.etiquetaCantidad.Text = "Cantidad:";
            // 
            // textoCantidad
            // 
            this.textoCantidad.Location = new System.Drawing.Point(70, 195);
            this.textoCantidad.Name = "textoCantidad";
            this.textoCantidad.Size = new System.Drawing.Size(80, 20);
            this.textoCantidad.TabIndex = 2;
            this.textoCantidad.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // botonAceptar
            // 
            this.botonAceptar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonAceptar.Location = new System.Drawing.Point(161, 293);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(75, 23);
            this.botonAceptar.TabIndex = 3;
            this.botonAceptar.Text = "&Aceptar";
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            // 
            // FormularioDesglosePedidoPicking
            // 
            this.Controls.Add(this.botonAceptar);
            this.Name = "FormularioDesglosePedidoPicking";
            this.Text = "Picking";
            this.marco1.ResumeLayout(false);
            this.marco1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Dalrazo.Windows.Forms.EtiquetaTexto etiquetaLinea;
        private System.Windows.Forms.Label etiquetaPale;
        private Dalrazo.Rf.Componentes.CuadroTextoEANUC textoPale;
        private System.Windows.Forms.Label etiquetaCantidad;
        private System.Windows.Forms.TextBox textoCantidad;
        private Dalrazo.Windows.Forms.Boton botonAceptar;
    }
}
