/*
 * Shows a modal dialog that lists shipment packages (Bulto) in a grid and gives the chosen
 * package's pallet type code and number back to the caller. Abrir builds the form, shows it, and
 * copies the chosen keys back through its ref parameters. The constructor reads two company
 * parameters in one connector call and keeps the visual-unit value for the detail lookup.
 * Seleccionar stores the current row's keys and closes with OK. Nuevo clears them, and Detalle
 * queries the contents of the current package and opens them in FormularioDetalleBulto.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Windows.Forms;
using Dalrazo.Impresion;
namespace Dalrazo.Sga.Expedicion
{
    [ParametrosNecesarios("EMP_CODIGO_EAN", "SGA_GAUNITIP_VISUAL")]
    class FormularioSeleccionBulto : FormularioBase
    {
        Datos.IConector conector;
        Datos.Entidades.IEmpresa empresa;
        Bulto[] bultos;
        Rf.IPedido pedido;
        Rf.ILineaPedido lineaPedido;

        string gvpalletip_cod;
        int? n_bulto;

        string paramEMP_CODIGO_EAN;
        string paramSGA_GAUNITIP_VISUAL;

        private FormularioSeleccionBulto()
    {
        InitializeComponent();
        }
        protected FormularioSeleccionBulto(Image icono, 
            Datos.IConector conector, Datos.Entidades.IEmpresa empresa, Bulto[] bultos, Rf.IPedido pedido, Rf.ILineaPedido linea,
            string gvpalletip_cod, int? n_bulto)
            : base(null, icono)
    {
        InitializeComponent();
            

            this.conector = conector;
            this.empresa = empresa;

            this.bultos = bultos;
            this.pedido = pedido;
            this.lineaPedido = linea;

            // Both parameters are read inside one Ejecutar call and returned as an anonymous
            // object. The visual-unit lookup gets an extra "UNI1" argument that the EAN lookup
            // does not.
            var p = conector.Ejecutar(c =>
                {
                    var parametroEAN = UtilidadesParametroDalrazo.ObtenerParametroDalrazo(c, "EMP_CODIGO_EAN", empresa);
                    var parametroUnidad = UtilidadesParametroDalrazo.ObtenerParametroDalrazo(c, "SGA_GAUNITIP_VISUAL", empresa, "UNI1");

                    return new
                    {
                        EMP_CODIGO_EAN = parametroEAN.Valor,
                        SGA_GAUNITIP_VISUAL = parametroUnidad.Valor
                    };
                });

            this.paramEMP_CODIGO_EAN = p.EMP_CODIGO_EAN;
            this.paramSGA_GAUNITIP_VISUAL = p.SGA_GAUNITIP_VISUAL;

            // The list must be bound before the search below, because Position only means a row
            // index once DataSource is set.
            this.bultoBindingSource.DataSource = bultos;

            // Preselection needs both keys and stops at the first match. For example, with "P1"
            // and 3, and bultos[2] holding that pair, Position becomes 2. If nothing matches,
            // Position keeps its default.
            if (!string.IsNullOrEmpty(gvpalletip_cod) && n_bulto.HasValue)
            {
                for (int i = 0; i < bultos.Length; i++)
                {
                    var b = bultos[i];
                    if (b.Gvpalletip_cod == gvpalletip_cod && b.N_bulto == n_bulto)
                    {
                        this.bultoBindingSource.Position = i;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Both ref parameters are always overwritten. On OK they take the form's fields, and on
        /// any other result both become null. After Nuevo the result is OK but the fields are null,
        /// so callers must check the values and not only the result.
        /// </summary>
        public static DialogResult Abrir(Image icono, 
            Datos.IConector conector, Datos.Entidades.IEmpresa empresa, Bulto[] bultos, Rf.IPedido pedido, ILineaPedido linea, 
            ref string gvpalletip_cod, ref int? n_bulto)
    {
            using (var formulario = new FormularioSeleccionBulto(icono, conector, empresa, bultos, pedido, linea, gvpalletip_cod, n_bulto))
            {
                var resultado = formulario.ShowDialog();
                
                if (resultado == DialogResult.OK)
                {
                    gvpalletip_cod = formulario.gvpalletip_cod;
                    n_bulto = formulario.n_bulto;
                }
                else
                {
                    gvpalletip_cod = null;
                    n_bulto = null;
                }

                return resultado;
            }
        }

        /// <summary>
        /// The designer sets DialogResult OK on this button. Because this handler only clears the
        /// keys, the dialog ends as OK with null keys.
        /// </summary>
        private void botonNuevo_Click(object sender, EventArgs e)
        {
            this.gvpalletip_cod = null;
            this.n_bulto = null;
        }

        private void botonSeleccionar_Click(object sender, EventArgs e)
        {
            // Current is null when the list is empty or no row is current, so the message is shown
            // and the dialog stays open.
            var bulto = this.bultoBindingSource.Current as Bulto;

            if (bulto == null)
            {
                CuadroMensaje.Abrir(this, "Debe seleccionar un bulto primero.",
                    BotonCuadroMensaje.Aceptar);
            }
            else
            {
                this.gvpalletip_cod = bulto.Gvpalletip_cod;
                this.n_bulto = bulto.N_bulto;

                // Setting DialogResult before Close is what lets Abrir take the OK branch and read
                // the stored keys.
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void botonDetalle_Click(object sender, EventArgs e)
        {
            var bulto = this.bultoBindingSource.Current as Bulto;

            if (bulto == null)
            {
                CuadroMensaje.Abrir(this, "Debe seleccionar un bulto primero.",
                    BotonCuadroMensaje.Aceptar);
            }
            else
            {
                // Converters are built for the order line article's first and second unit using
                // the visual-unit parameter. DAME_DETALLE_BULTO is then called with these
                // converters, the group and company codes, "V", the order type and number, and the
                // package's Ggalbtip_cod, N_albaran and N_bulto. Each result row is reduced to its
                // box code and quantity.
                var datos = conector.Ejecutar(
                    contexto =>
                    {
                        var conversorPrimeraUnidad = Datos.UtilidadesContexto.ObtenerConversor(contexto, this.empresa.Grupo, this.lineaPedido.Articulo, this.lineaPedido.Articulo.PrimeraUnidad, this.paramSGA_GAUNITIP_VISUAL);
                        var conversorSegundaUnidad = Datos.UtilidadesContexto.ObtenerConversor(contexto, this.empresa.Grupo, this.lineaPedido.Articulo, this.lineaPedido.Articulo.SegundaUnidad, this.paramSGA_GAUNITIP_VISUAL);

                        return Datos.UtilidadesRf_sga_pkg.DAME_DETALLE_BULTO(contexto.Rf_sga_pkg,
                            conversorPrimeraUnidad, conversorSegundaUnidad,
                            this.empresa.Grupo.Codigo, this.empresa.Codigo, "V",
                            this.pedido.Tipo, this.pedido.Numero, bulto.Ggalbtip_cod, bulto.N_albaran, bulto.N_bulto)
                            .Select(
                                r => new FormularioDetalleBulto.DetalleBulto(r.GACAJA_COD, r.C_UNI1)
                        ).ToArray();
                    });

                FormularioDetalleBulto.Abrir(this.Icono, datos);
            }
        }

        /// <summary>
        /// Read-only row bound to the grid. Gvpalletip_cod and N_bulto form the key returned by the
        /// dialog. Ggalbtip_cod and N_albaran feed the detail query and the row colouring.
        /// </summary>
        public class Bulto
        {
            public int? N_bulto { get; private set; }
            public string Gvpalletip_cod { get; private set; }
            public string Gacaja_cod { get; private set; }
            public string Gacaja_cod_corto { get; private set; }
            public decimal? C_uni1 { get; private set; }
            public string Ggalbtip_cod { get; private set; }
            public int? N_albaran { get; private set; }

            public Bulto(int? n_bulto, string gvpalletip_cod, string gacaja_cod, string gacaja_cod_corto, decimal? c_uni1, string ggalbtip_cod, int? n_albaran)
            {
                this.N_bulto = n_bulto;
                this.Gvpalletip_cod = gvpalletip_cod;
                this.Gacaja_cod = gacaja_cod;
                this.Gacaja_cod_corto = gacaja_cod_corto;
                this.C_uni1 = c_uni1;
                this.Ggalbtip_cod = ggalbtip_cod;
                this.N_albaran = n_albaran;
            }
        }

        #region GUI > Eventos

        /// <summary>
        /// This handler runs once for each cell, so every cell of a package with both Ggalbtip_cod
        /// and N_albaran set gets the (234, 86, 86) background. Rows missing either value keep the
        /// default white style.
        /// </summary>
        private void tabla1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var bulto = (Bulto)this.bultoBindingSource[e.RowIndex];

            if ( !string.IsNullOrEmpty(bulto.Ggalbtip_cod) && bulto.N_albaran != null)
                e.CellStyle.BackColor = System.Drawing.Color.FromArgb(234, 86, 86);
        }

        #endregion

        #region Constructor

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoGenerateColumns is false, so only the four columns below are shown. Each one is
        /// bound by DataPropertyName to a Bulto property: N_bulto, Gvpalletip_cod, Gacaja_cod_corto
        /// and C_uni1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.botonNuevo = new Dalrazo.Windows.Forms.Boton();
            this.botonSeleccionar = new Dalrazo.Windows.Forms.Boton();
            this.botonDetalle = new Dalrazo.Windows.Forms.Boton();
            this.tabla1 = new Dalrazo.Windows.Forms.Tabla();
            this.columnaNumeroBulto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaTipoBulto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaSSCC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaCantidad = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bultoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.prompts = new Prompts();
            this.marco1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabla1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bultoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.tabla1);
            this.marco1.Text = "Seleccione un bulto";
            this.marco1.Controls.SetChildIndex(this.tabla1, 0);
            // 
            // botonNuevo
            // 
            this.botonNuevo.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonNuevo.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.prompts.SetItem(this.botonNuevo, "boton2");
            this.botonNuevo.Location = new System.Drawing.Point(99, 293);
            this.botonNuevo.Name = "botonNuevo";
            this.botonNuevo.Size = new System.Drawing.Size(50, 23);
            this.botonNuevo.TabIndex = 2;
            this.botonNuevo.Text = "Nuevo";
            this.botonNuevo.Click += new System.EventHandler(this.botonNuevo_Click);
            // 
            // botonSeleccionar
            // 
            this.botonSeleccionar.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prompts.SetItem(this.botonSeleccionar, "boton3");
            this.botonSeleccionar.Location = new System.Drawing.Point(155, 293);
            this.botonSeleccionar.Name = "botonSeleccionar";
            this.botonSeleccionar.Size = new System.Drawing.Size(75, 23);
            this.botonSeleccionar.TabIndex = 3;
            this.botonSeleccionar.Text = "Seleccionar";
            this.botonSeleccionar.Click += new System.EventHandler(this.botonSeleccionar_Click);
            // 
            // botonDetalle
            // 
            this.botonDetalle.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.prompts.SetItem(this.botonDetalle, "boton1");
            this.botonDetalle.Location = new System.Drawing.Point(43, 293);
            this.botonDetalle.Name = "botonDetalle";
            this.botonDetalle.Size = new System.Drawing.Size(50, 23);
            this.botonDetalle.TabIndex = 4;
            this.botonDetalle.Text = "Detalle";
            this.botonDetalle.Click += new System.EventHandler(this.botonDetalle_Click);
            // 
            // tabla1
            // 
            this.tabla1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabla1.AutoGenerateColumns = false;
            this.tabla1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tabla1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.tabla1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tabla1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnaNumeroBulto,
            this.columnaTipoBulto,
            this.columnaSSCC,
            this.columnaCantidad});
            this.tabla1.DataSource = this.bultoBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (234)))), ((int) (((byte) (234)))), ((int) (((byte) (223)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.tabla1.DefaultCellStyle = dataGridViewCellStyle1;
            this.tabla1.GridColor = System.Drawing.Color.LightGray;
            this.tabla1.Location = new System.Drawing.Point(7, 44);
            this.tabla1.MultiSelect = false;
            this.tabla1.Name = "tabla1";
            this.tabla1.RowHeadersVisible = false;
            this.tabla1.RowTemplate.Height = 18;
            this.tabla1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.tabla1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tabla1.Size = new System.Drawing.Size(216, 233);
            this.tabla1.TabIndex = 2;
            this.tabla1.CellFormatting += tabla1_CellFormatting;
            // 
            // columnaNumeroBulto
            // 
            this.columnaNumeroBulto.DataPropertyName = "N_bulto";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "N0";
            dataGridViewCellStyle2.NullValue = null;
            this.columnaNumeroBulto.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnaNumeroBulto.HeaderText = "Nº";
            this.columnaNumeroBulto.Name = "columnaNumeroBulto";
            this.columnaNumeroBulto.ReadOnly = true;
            this.columnaNumeroBulto.Width = 25;
            // 
            // columnaTipoBulto
            // 
            this.columnaTipoBulto.DataPropertyName = "Gvpalletip_cod";
            this.columnaTipoBulto.HeaderText = "Tipo";
            this.columnaTipoBulto.Name = "columnaTipoBulto";
            this.columnaTipoBulto.ReadOnly = true;
            this.columnaTipoBulto.Width = 40;
            // 
            // columnaSSCC
            // 
            this.columnaSSCC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnaSSCC.DataPropertyName = "Gacaja_cod_corto";
            this.columnaSSCC.HeaderText = "SSCC";
            this.columnaSSCC.Name = "columnaSSCC";
            this.columnaSSCC.ReadOnly = true;
            // 
            // columnaCantidad
            // 
            this.columnaCantidad.DataPropertyName = "C_uni1";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N0";
            dataGridViewCellStyle3.NullValue = null;
            this.columnaCantidad.DefaultCellStyle = dataGridViewCellStyle3;
            this.columnaCantidad.HeaderText = "Cant.";
            this.columnaCantidad.Name = "columnaCantidad";
            this.columnaCantidad.ReadOnly = true;
            this.columnaCantidad.Width = 40;
            // 
            // bultoBindingSource
            // 
            this.bultoBindingSource.DataSource = typeof(Bulto);
            // 
            // prompts
            // 
            this.prompts.Formato = "SGA_EXPED_BULTO";
            // 
            // FormularioSeleccionBulto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.botonDetalle);
            this.Controls.Add(this.botonSeleccionar);
            this.Controls.Add(this.botonNuevo);
            this.prompts.SetItem(this, "prompt90");
            this.Name = "FormularioSeleccionBulto";
            this.Text = "Seleccione un bulto";
            this.Controls.SetChildIndex(this.marco1, 0);
            this.Controls.SetChildIndex(this.botonNuevo, 0);
            this.Controls.SetChildIndex(this.botonSeleccionar, 0);
            this.Controls.SetChildIndex(this.botonDetalle, 0);
            this.marco1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabla1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bultoBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #region Declaraciones del Diseño

        /// <summary>
        /// Owns bultoBindingSource and is released in Dispose.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        Boton botonNuevo;
        Boton botonSeleccionar;
        Boton botonDetalle;
        Tabla tabla1;
        DataGridViewTextBoxColumn columnaNumeroBulto;
        DataGridViewTextBoxColumn columnaTipoBulto;
        DataGridViewTextBoxColumn columnaSSCC;
        DataGridViewTextBoxColumn columnaCantidad;
        BindingSource bultoBindingSource;
        Prompts prompts;
        #endregion

        #endregion
    }
}
