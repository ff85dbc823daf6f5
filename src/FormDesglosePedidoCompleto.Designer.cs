namespace Dalrazo.Sga.Expedicion
{
    partial class FormDesglosePedidoCompleto
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.marco2 = new Dalrazo.Windows.Forms.Marco();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.EtiquetaCantidad = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.etiquetaPedido = new System.Windows.Forms.Label();
            this.lbldescripcion = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.lblArticulo = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.label2 = new System.Windows.Forms.Label();
            this.lblPedido = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.label3 = new System.Windows.Forms.Label();
            this.marcoTitulo1 = new Dalrazo.Windows.Forms.MarcoTitulo();
            this.textoPale = new Dalrazo.Rf.Componentes.CuadroTextoEANUC(this.components);
            this.dataGridView1 = new Dalrazo.Windows.Forms.Tabla();
            this.columnaUbicacion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaPale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaCantidad = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.palesPorUbicacionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnExtraer = new Dalrazo.Windows.Forms.Boton();
            this.flowLayoutPanel1 = new Dalrazo.Rf.Componentes.FlowLayoutPanel();
            this.prompts = new Dalrazo.Windows.Forms.Prompts();
            this.botonConsulta = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            this.marco2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.marcoTitulo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.palesPorUbicacionBindingSource)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.flowLayoutPanel1);
            this.marco1.Text = "Pedido de Venta";
            this.marco1.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            // 
            // marco2
            // 
            this.marco2.Controls.Add(this.tableLayoutPanel1);
            this.marco2.Location = new System.Drawing.Point(3, 0);
            this.marco2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.marco2.Name = "marco2";
            this.marco2.Size = new System.Drawing.Size(217, 100);
            this.marco2.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.EtiquetaCantidad, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.etiquetaPedido, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbldescripcion, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblArticulo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblPedido, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(194, 92);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // EtiquetaCantidad
            // 
            this.EtiquetaCantidad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.EtiquetaCantidad.AutoEllipsis = true;
            this.EtiquetaCantidad.Location = new System.Drawing.Point(61, 47);
            this.EtiquetaCantidad.Name = "EtiquetaCantidad";
            this.EtiquetaCantidad.Size = new System.Drawing.Size(130, 20);
            this.EtiquetaCantidad.TabIndex = 4;
            this.EtiquetaCantidad.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // etiquetaPedido
            // 
            this.etiquetaPedido.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.etiquetaPedido.AutoSize = true;
            this.prompts.SetItem(this.etiquetaPedido, "prompt1");
            this.etiquetaPedido.Location = new System.Drawing.Point(12, 5);
            this.etiquetaPedido.Name = "etiquetaPedido";
            this.etiquetaPedido.Size = new System.Drawing.Size(43, 13);
            this.etiquetaPedido.TabIndex = 0;
            this.etiquetaPedido.Text = "Pedido:";
            // 
            // lbldescripcion
            // 
            this.lbldescripcion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lbldescripcion.AutoEllipsis = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lbldescripcion, 2);
            this.lbldescripcion.Location = new System.Drawing.Point(3, 70);
            this.lbldescripcion.Name = "lbldescripcion";
            this.lbldescripcion.Size = new System.Drawing.Size(188, 20);
            this.lbldescripcion.TabIndex = 5;
            this.lbldescripcion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblArticulo
            // 
            this.lblArticulo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblArticulo.AutoEllipsis = true;
            this.lblArticulo.Location = new System.Drawing.Point(61, 24);
            this.lblArticulo.Name = "lblArticulo";
            this.lblArticulo.Size = new System.Drawing.Size(130, 20);
            this.lblArticulo.TabIndex = 3;
            this.lblArticulo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.prompts.SetItem(this.label2, "prompt2");
            this.label2.Location = new System.Drawing.Point(8, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Artículo:";
            // 
            // lblPedido
            // 
            this.lblPedido.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPedido.AutoEllipsis = true;
            this.lblPedido.Location = new System.Drawing.Point(61, 1);
            this.lblPedido.Name = "lblPedido";
            this.lblPedido.Size = new System.Drawing.Size(130, 20);
            this.lblPedido.TabIndex = 2;
            this.lblPedido.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.prompts.SetItem(this.label3, "prompt3");
            this.label3.Location = new System.Drawing.Point(3, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Cantidad:";
            // 
            // marcoTitulo1
            // 
            this.marcoTitulo1.Controls.Add(this.textoPale);
            this.marcoTitulo1.Controls.Add(this.dataGridView1);
            this.prompts.SetItem(this.marcoTitulo1, "prompt4");
            this.marcoTitulo1.Location = new System.Drawing.Point(3, 106);
            this.marcoTitulo1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.marcoTitulo1.Name = "marcoTitulo1";
            this.marcoTitulo1.Size = new System.Drawing.Size(221, 136);
            this.marcoTitulo1.TabIndex = 3;
            this.marcoTitulo1.Text = "Detalle de Ubicaciones";
            // 
            // textoPale
            // 
            this.textoPale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textoPale.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textoPale.Location = new System.Drawing.Point(5, 112);
            this.textoPale.Name = "textoPale";
            this.textoPale.Siguiente = null;
            this.textoPale.Size = new System.Drawing.Size(198, 20);
            this.textoPale.TabIndex = 8;
            this.textoPale.Validating += new System.ComponentModel.CancelEventHandler(this.textoCaja_Validating);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeight = 21;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnaUbicacion,
            this.columnaPale,
            this.columnaCantidad});
            this.dataGridView1.DataSource = this.palesPorUbicacionBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(223)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.GridColor = System.Drawing.Color.LightGray;
            this.dataGridView1.Location = new System.Drawing.Point(4, 20);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 18;
            this.dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(212, 89);
            this.dataGridView1.TabIndex = 7;
            this.dataGridView1.TabStop = false;
            // 
            // columnaUbicacion
            // 
            this.columnaUbicacion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnaUbicacion.DataPropertyName = "CodigoUbicacion";
            this.columnaUbicacion.FillWeight = 45F;
            this.columnaUbicacion.HeaderText = "Ubic.";
            this.columnaUbicacion.Name = "columnaUbicacion";
            this.columnaUbicacion.ReadOnly = true;
            // 
            // columnaPale
            // 
            this.columnaPale.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnaPale.DataPropertyName = "CodigoPale";
            this.columnaPale.FillWeight = 55F;
            this.columnaPale.HeaderText = "Palé";
            this.columnaPale.Name = "columnaPale";
            this.columnaPale.ReadOnly = true;
            // 
            // columnaCantidad
            // 
            this.columnaCantidad.DataPropertyName = "Cantidad";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.columnaCantidad.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnaCantidad.FillWeight = 28F;
            this.columnaCantidad.HeaderText = "Cant.";
            this.columnaCantidad.Name = "columnaCantidad";
            this.columnaCantidad.ReadOnly = true;
            this.columnaCantidad.Width = 40;
            // 
            // palesPorUbicacionBindingSource
            // 
            this.palesPorUbicacionBindingSource.DataSource = typeof(Dalrazo.Sga.Expedicion.PalesPorUbicacion);
            // 
            // btnExtraer
            // 
            this.btnExtraer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prompts.SetItem(this.btnExtraer, "boton1");
            this.btnExtraer.Location = new System.Drawing.Point(161, 293);
            this.btnExtraer.Name = "btnExtraer";
            this.btnExtraer.Size = new System.Drawing.Size(75, 23);
            this.btnExtraer.TabIndex = 3;
            this.btnExtraer.Text = "&Extraer";
            this.btnExtraer.Click += new System.EventHandler(this.btnExtraer_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.marco2);
            this.flowLayoutPanel1.Controls.Add(this.marcoTitulo1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 39);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(224, 242);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // prompts
            // 
            this.prompts.Formato = "SGA_EXPED_COMPLETO";
            // 
            // botonConsulta
            // 
            this.botonConsulta.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonConsulta.CausesValidation = false;
            this.prompts.SetItem(this.botonConsulta, "boton2");
            this.botonConsulta.Location = new System.Drawing.Point(80, 293);
            this.botonConsulta.Name = "botonConsulta";
            this.botonConsulta.Size = new System.Drawing.Size(75, 23);
            this.botonConsulta.TabIndex = 4;
            this.botonConsulta.Text = "Pales";
            this.botonConsulta.Click += new System.EventHandler(this.botonConsulta_Click);
            // 
            // FormDesglosePedidoCompleto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.botonConsulta);
            this.Controls.Add(this.btnExtraer);
            this.prompts.SetItem(this, "prompt90");
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormDesglosePedidoCompleto";
            this.Text = "Pedido de Venta";
            this.Controls.SetChildIndex(this.btnExtraer, 0);
            this.Controls.SetChildIndex(this.marco1, 0);
            this.Controls.SetChildIndex(this.botonConsulta, 0);
            this.marco1.ResumeLayout(false);
            this.marco2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.marcoTitulo1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.palesPorUbicacionBindingSource)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Dalrazo.Windows.Forms.Marco marco2;
        private Dalrazo.Windows.Forms.MarcoTitulo marcoTitulo1;
        private Dalrazo.Windows.Forms.EtiquetaTexto EtiquetaCantidad;
        private Dalrazo.Windows.Forms.EtiquetaTexto lblArticulo;
        private Dalrazo.Windows.Forms.EtiquetaTexto lblPedido;
        private Dalrazo.Windows.Forms.EtiquetaTexto lbldescripcion;
        private Dalrazo.Windows.Forms.Tabla dataGridView1;
        private Dalrazo.Windows.Forms.Boton btnExtraer;
        private Dalrazo.Rf.Componentes.CuadroTextoEANUC textoPale;
        private System.Windows.Forms.BindingSource palesPorUbicacionBindingSource;
        private System.Windows.Forms.Label etiquetaPedido;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private Dalrazo.Rf.Componentes.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn numeroCajasDataGridViewTextBoxColumn;
        private Dalrazo.Windows.Forms.Prompts prompts;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaUbicacion;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaPale;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaCantidad;
        private Dalrazo.Windows.Forms.Boton botonConsulta;
    }
}
