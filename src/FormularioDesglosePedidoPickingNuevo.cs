/*
 * Dialog that lists the proposed pallets for one order line in a read-only grid and takes stock
 * out of several of them at once. Each PalePicking becomes a ControladorPalePicking in a
 * BindingList, which the grid shows through a BindingSource. The user picks a row, types a
 * quantity and presses Enter to give that quantity to the row's controller. Accept gathers every
 * controller marked Actualizado with a quantity above zero and sends them all in one call to
 * FormularioDesglosePedido.ExtraerDePales. Abrir hands back the total extracted, plus ggalbtip_cod
 * and n_albaran as left by that call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Extracción de picking sobre la lista de palés propuestos: se escribe la cantidad que se saca
    /// de cada uno.
    /// </summary>
    [ParametrosNecesarios("EMP_CODIGO_EAN", "SGA_GAUNITIP_VISUAL")]
    public class FormularioDesglosePedidoPickingNuevo : FormularioBase
    {
        private readonly IConector conector;
        private readonly IEmpresa empresa;
        private readonly IPedido pedido;
        private readonly ILineaPedido linea;
        private readonly Articulo articulo;
        private readonly string paramSGA_GAUNITIP_VISUAL;
        /// <summary>
        /// Built in the constructor, this is the list the grid and the accept button read from.
        /// Each controller holds a reference to this form.
        /// </summary>
        private readonly BindingList<ControladorPalePicking> controladores;
        private string ggalbtip_cod;
        private int? n_albaran;
        private Cantidad extraida;

        public static DialogResult Abrir(IConector conector, IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente, out Cantidad extraida, Almacen almacen, Cantidad restoPicking, ref string ggalbtip_cod, ref int? n_albaran, PalePicking[] pales)
        {
            using (var formulario = new FormularioDesglosePedidoPickingNuevo(conector, empresa, icono, pedido, linea, articulo, pendiente, ggalbtip_cod, n_albaran, pales))
            {
                var resultado = formulario.ShowDialog();
                extraida = formulario.extraida;
                ggalbtip_cod = formulario.ggalbtip_cod;
                n_albaran = formulario.n_albaran;
                return resultado;
            }
        }

        private FormularioDesglosePedidoPickingNuevo(IConector conector, IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido linea, Articulo articulo, Cantidad pendiente, string ggalbtip_cod, int? n_albaran, PalePicking[] pales)
            : base(null, icono)
        {
            InitializeComponent();
            this.conector = conector;
            this.empresa = empresa;
            this.pedido = pedido;
            this.linea = linea;
            this.articulo = articulo;
            this.ggalbtip_cod = ggalbtip_cod;
            this.n_albaran = n_albaran;

            // Both parameters come from a single connector call. A null EMP_CODIGO_EAN becomes "",
            // so the length used below is then 0.
            var parametros = conector.Ejecutar(contexto => new
            {
                EMP_CODIGO_EAN = contexto.ObtenerParametroDalrazo("EMP_CODIGO_EAN").Valor ?? "",
                SGA_GAUNITIP_VISUAL = contexto.ObtenerParametroDalrazo("SGA_GAUNITIP_VISUAL", empresa, "UNI1").Valor
            });
            paramSGA_GAUNITIP_VISUAL = parametros.SGA_GAUNITIP_VISUAL;

            etiquetaLinea.Text = FormularioDesglosePedido.DescribirLinea(pedido, linea, articulo, pendiente);
            // Each pallet code is shortened by AcortarCodigoPale using the length of
            // EMP_CODIGO_EAN, and the grid shows it as CodigoAcortado. Giving the list to the
            // binding source here replaces the type-only source set in InitializeComponent, so the
            // rows appear.
            controladores = new BindingList<ControladorPalePicking>(pales.Select(p => new ControladorPalePicking(this, p, PalesPorUbicacion.AcortarCodigoPale(p.Codigo, parametros.EMP_CODIGO_EAN.Length))).ToList());
            controladorPalePickingBindingSource.DataSource = controladores;
        }

        /// <summary>
        /// De la primera unidad del artículo a la unidad de visualización.
        /// </summary>
        internal Cantidad ConvertirCantidadParaVisualizar(Cantidad cantidad)
        {
            // Each call opens its own connector call to fetch the conversor from the article's
            // first unit to the display unit from SGA_GAUNITIP_VISUAL.
            return conector.Ejecutar(contexto => new Cantidad((decimal)cantidad, contexto.ObtenerConversor(empresa.Grupo, articulo, articulo.PrimeraUnidad, paramSGA_GAUNITIP_VISUAL)));
        }

        /// <summary>
        /// De la unidad de visualización a la primera unidad del artículo.
        /// </summary>
        internal Cantidad ConvertirCantidad(Cantidad cantidad)
        {
            // ConvertirVisual can give null, which becomes 0 here. This method therefore never
            // returns a null quantity.
            return conector.Ejecutar(contexto => (Cantidad)(contexto.ObtenerConversor(empresa.Grupo, articulo, articulo.PrimeraUnidad, paramSGA_GAUNITIP_VISUAL).ConvertirVisual((decimal)cantidad) ?? 0));
        }

        #region Eventos de los controles

        /// <summary>
        /// The quantity typed is what is taken from the pallet selected in the grid.
        /// </summary>
        private void textoCantidad_KeyDown(object sender, KeyEventArgs e)
        {
            // Current is null when the grid has no rows. In that case, and for any key other than
            // Enter, nothing happens.
            var controlador = controladorPalePickingBindingSource.Current as ControladorPalePicking;
            decimal cantidad;
            if (e.KeyCode != Keys.Enter || controlador == null)
                return;
            // Zero and negative values are accepted here, but accept drops every pallet whose
            // quantity is not above zero.
            if (Decimal.TryParse(textoCantidad.Text, out cantidad))
                controlador.Cantidad = cantidad;
            else
                CuadroMensaje.Abrir(this, "Introduzca una cantidad válida.");
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            // Quantities are read before the transaction: each read converts through its own
            // connector call.
            var cantidades = controladores.Where(c => c.Actualizado && c.Cantidad > 0)
                                          .Select(c => new KeyValuePair<string, decimal>(c.Codigo, (decimal)c.Cantidad)).ToArray();
            if (!cantidades.Any())
            {
                CuadroMensaje.Abrir(this, "Escriba la cantidad que se extrae de cada palé.");
                return;
            }

            try
            {
                // Every selected pallet goes in one ExtraerDePales call. On an exception, nothing
                // is added to extraida and the form stays open.
                FormularioDesglosePedido.ExtraerDePales(conector, empresa, pedido, linea, paramSGA_GAUNITIP_VISUAL, cantidades, ref ggalbtip_cod, ref n_albaran);
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, ex.Message);
                return;
            }

            // Total of the values sent to ExtraerDePales. For example, pallets with 3 and 2.5 give
            // 5.5.
            extraida = cantidades.Sum(c => c.Value);
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// The grid is read-only with AutoGenerateColumns off. Only the four columns bound by
        /// DataPropertyName are shown, and quantities change only through textoCantidad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.etiquetaLinea = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.tabla = new Dalrazo.Windows.Forms.Tabla();
            this.etiquetaCantidad = new System.Windows.Forms.Label();
            this.textoCantidad = new System.Windows.Forms.TextBox();
            this.columnaPale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaUbicacion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaLote = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaCantidad = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.controladorPalePickingBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.botonAceptar = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabla)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.controladorPalePickingBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.etiquetaLinea);
            this.marco1.Controls.Add(this.tabla);
            this.marco1.Controls.Add(this.etiquetaCantidad);
            this.marco1.Controls.Add(this.textoCantidad);
            this.marco1.Text = "Picking";
            // 
            // etiquetaLinea
            // 
            this.etiquetaLinea.Location = new System.Drawing.Point(8, 40);
            this.etiquetaLinea.Name = "etiquetaLinea";
            this.etiquetaLinea.Size = new System.Drawing.Size(224, 60);
            // 
            // tabla
            // 
            this.tabla.AllowUserToAddRows = false;
            this.tabla.AllowUserToDeleteRows = false;
            this.tabla.AutoGenerateColumns = false;
            this.tabla.BackgroundColor = System.Drawing.Color.White;
            this.tabla.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnaPale,
            this.columnaUbicacion,
            this.columnaLote,
            this.columnaCantidad});
            this.tabla.DataSource = this.controladorPalePickingBindingSource;
            this.tabla.Location = new System.Drawing.Point(4, 104);
            this.tabla.MultiSelect = false;
            this.tabla.Name = "tabla";
            this.tabla.RowHeadersVisible = false;
            this.tabla.RowTemplate.Height = 18;
            this.tabla.ReadOnly = true;
            this.tabla.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tabla.Size = new System.Drawing.Size(232, 154);
            this.tabla.TabIndex = 1;
            // 
            // etiquetaCantidad
            // 
            this.etiquetaCantidad.AutoSize = true;
            this.etiquetaCantidad.Location = new System.Drawing.Point(4, 266);
            this.etiquetaCantidad.Name = "etiquetaCantidad";
            this.etiquetaCantidad.Text = "Cantidad:";
            // 
            // textoCantidad
            // 
            this.textoCantidad.Location = new System.Drawing.Point(64, 263);
            this.textoCantidad.Name = "textoCantidad";
            this.textoCantidad.Size = new System.Drawing.Size(80, 20);
            this.textoCantidad.TabIndex = 2;
            this.textoCantidad.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textoCantidad.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textoCantidad_KeyDown);
            // 
            // columnaPale
            // 
            this.columnaPale.DataPropertyName = "CodigoAcortado";
            this.columnaPale.HeaderText = "Palé";
            this.columnaPale.Name = "columnaPale";
            this.columnaPale.Width = 70;
            // 
            // columnaUbicacion
            // 
            this.columnaUbicacion.DataPropertyName = "Ubicacion";
            this.columnaUbicacion.HeaderText = "Ubic.";
            this.columnaUbicacion.Name = "columnaUbicacion";
            this.columnaUbicacion.Width = 45;
            // 
            // columnaLote
            // 
            this.columnaLote.DataPropertyName = "Lote";
            this.columnaLote.HeaderText = "Lote";
            this.columnaLote.Name = "columnaLote";
            this.columnaLote.Width = 48;
            // 
            // columnaCantidad
            // 
            this.columnaCantidad.DataPropertyName = "Cantidad";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.columnaCantidad.DefaultCellStyle = dataGridViewCellStyle1;
            this.columnaCantidad.HeaderText = "Cant.";
            this.columnaCantidad.Name = "columnaCantidad";
            this.columnaCantidad.Width = 45;
            // 
            // controladorPalePickingBindingSource
            // 
            this.controladorPalePickingBindingSource.DataSource = typeof(Dalrazo.Sga.Expedicion.ControladorPalePicking);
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
            // FormularioDesglosePedidoPickingNuevo
            // 
            this.Controls.Add(this.botonAceptar);
            this.Name = "FormularioDesglosePedidoPickingNuevo";
            this.Text = "Picking";
            this.marco1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabla)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.controladorPalePickingBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// components owns the binding source, so disposing it releases that source along with the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private Dalrazo.Windows.Forms.EtiquetaTexto etiquetaLinea;
        private Dalrazo.Windows.Forms.Tabla tabla;
        private System.Windows.Forms.Label etiquetaCantidad;
        private System.Windows.Forms.TextBox textoCantidad;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaPale;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaUbicacion;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaLote;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaCantidad;
        private System.Windows.Forms.BindingSource controladorPalePickingBindingSource;
        private Dalrazo.Windows.Forms.Boton botonAceptar;
    }
}
