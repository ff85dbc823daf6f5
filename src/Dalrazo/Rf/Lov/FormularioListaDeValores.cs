using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalrazo.Rf.Lov
{
    /// <summary>
    /// Pantalla de una lista de valores: las columnas definidas y, si se pide, un campo que filtra
    /// las filas que contienen el texto escrito.
    /// </summary>
    internal class FormularioListaDeValores<T> : FormularioBase
    {
        private readonly ListaDeValores<T> lista;
        private List<T> visibles;

        internal FormularioListaDeValores(ListaDeValores<T> lista)
            : base(lista.TextoTitulo)
        {
            InitializeComponent();
            this.lista = lista;
            this.marco1.Text = lista.TextoTitulo;

            // The widths are the least each column gets: narrower columns share out the rest of
            // the screen's width in proportion (the scroll bar aside).
            var factor = Math.Max(1m, (this.tabla.Width - 20m) / Math.Max(1, lista.Columnas.Sum(c => c.AnchoPixeles)));
            foreach (var columna in lista.Columnas)
            {
                var columnaTabla = new DataGridViewTextBoxColumn { HeaderText = columna.Cabecera, Width = (int)(columna.AnchoPixeles * factor), ReadOnly = true };
                if (columna.AlineacionValor == AlineacionColumna.Derecha)
                    columnaTabla.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                this.tabla.Columns.Add(columnaTabla);
            }

            if (!lista.ConCampoBusqueda)
            {
                this.textoBusqueda.Visible = false;
                this.tabla.Top = this.textoBusqueda.Top;
                this.tabla.Height += 24;
            }

            Filtrar();
            UtilidadesForms.EstablecerFoco(this, lista.ConCampoBusqueda ? (Control)this.textoBusqueda : this.tabla);
        }

        internal T Elegido { get; private set; }

        private void Filtrar()
        {
            var texto = this.textoBusqueda.Text;
            this.visibles = this.lista.Elementos
                .Where(e => this.lista.Columnas.Any(c => Convert.ToString(c.Valor(e)).IndexOf(texto, StringComparison.CurrentCultureIgnoreCase) >= 0))
                .ToList();

            this.tabla.Rows.Clear();
            foreach (var elemento in this.visibles)
                this.tabla.Rows.Add(this.lista.Columnas.Select(c => (Object)Convert.ToString(c.Valor(elemento))).ToArray());
        }

        private void Aceptar()
        {
            if (this.tabla.CurrentRow == null)
                return;
            Elegido = this.visibles[this.tabla.CurrentRow.Index];
            this.DialogResult = DialogResult.OK;
        }

        #region Eventos de los controles

        private void textoBusqueda_TextChanged(object sender, EventArgs e)
        {
            Filtrar();
        }

        private void tabla_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                Aceptar();
            }
        }

        private void tabla_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            Aceptar();
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            Aceptar();
        }

        #endregion

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.textoBusqueda = new System.Windows.Forms.TextBox();
            this.tabla = new Dalrazo.Windows.Forms.Tabla();
            this.botonAceptar = new Dalrazo.Windows.Forms.Boton();
            this.botonCancelar = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabla)).BeginInit();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.textoBusqueda);
            this.marco1.Controls.Add(this.tabla);
            // 
            // textoBusqueda
            // 
            this.textoBusqueda.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textoBusqueda.Location = new System.Drawing.Point(4, 38);
            this.textoBusqueda.Name = "textoBusqueda";
            this.textoBusqueda.Size = new System.Drawing.Size(232, 20);
            this.textoBusqueda.TabIndex = 1;
            this.textoBusqueda.TextChanged += new System.EventHandler(this.textoBusqueda_TextChanged);
            // 
            // tabla
            // 
            this.tabla.AllowUserToAddRows = false;
            this.tabla.AllowUserToDeleteRows = false;
            this.tabla.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabla.BackgroundColor = System.Drawing.Color.White;
            this.tabla.Location = new System.Drawing.Point(4, 62);
            this.tabla.MultiSelect = false;
            this.tabla.Name = "tabla";
            this.tabla.ReadOnly = true;
            this.tabla.RowHeadersVisible = false;
            this.tabla.RowTemplate.Height = 18;
            this.tabla.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tabla.Size = new System.Drawing.Size(232, 224);
            this.tabla.TabIndex = 2;
            this.tabla.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.tabla_CellDoubleClick);
            this.tabla.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabla_KeyDown);
            // 
            // botonAceptar
            // 
            this.botonAceptar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonAceptar.Location = new System.Drawing.Point(161, 293);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(75, 23);
            this.botonAceptar.TabIndex = 3;
            this.botonAceptar.Text = "Aceptar";
            this.botonAceptar.Click += new System.EventHandler(this.botonAceptar_Click);
            // 
            // botonCancelar
            // 
            this.botonCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.botonCancelar.Location = new System.Drawing.Point(80, 293);
            this.botonCancelar.Name = "botonCancelar";
            this.botonCancelar.Size = new System.Drawing.Size(75, 23);
            this.botonCancelar.TabIndex = 4;
            this.botonCancelar.Text = "Cancelar";
            // 
            // FormularioListaDeValores
            // 
            this.CancelButton = this.botonCancelar;
            this.Controls.Add(this.botonAceptar);
            this.Controls.Add(this.botonCancelar);
            this.Name = "FormularioListaDeValores";
            this.marco1.ResumeLayout(false);
            this.marco1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabla)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textoBusqueda;
        private Dalrazo.Windows.Forms.Tabla tabla;
        private Dalrazo.Windows.Forms.Boton botonAceptar;
        private Dalrazo.Windows.Forms.Boton botonCancelar;
    }
}
