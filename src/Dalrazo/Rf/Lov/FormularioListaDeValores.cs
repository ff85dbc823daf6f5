/*
 * Modal grid for a value list. The constructor builds one read-only text column per definition and
 * one row per element, holding each selector result as text. Enter or Aceptar stores the element
 * of the current row in Elegido and closes with OK; Cancelar closes with Cancel through
 * CancelButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalrazo.Rf.Lov
{
    /// <summary>
    /// Pantalla de una lista de valores: las columnas definidas, una fila por elemento.
    /// </summary>
    internal class FormularioListaDeValores<T> : FormularioBase
    {
        private List<T> visibles;

        internal FormularioListaDeValores(ListaDeValores<T> lista)
            : base(lista.TextoTitulo)
        {
            InitializeComponent();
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

            // Rows are added in the same order as this list, which Aceptar relies on to map the
            // current row index back to its element.
            this.visibles = lista.Elementos.ToList();
            foreach (var elemento in this.visibles)
                this.tabla.Rows.Add(lista.Columnas.Select(c => (Object)Convert.ToString(c.Valor(elemento))).ToArray());
            UtilidadesForms.EstablecerFoco(this, this.tabla);
        }

        internal T Elegido { get; private set; }

        private void Aceptar()
        {
            // With no current row, for instance an empty list, nothing happens and the form stays
            // open.
            if (this.tabla.CurrentRow == null)
                return;
            Elegido = this.visibles[this.tabla.CurrentRow.Index];
            this.DialogResult = DialogResult.OK;
        }

        #region Eventos de los controles

        private void tabla_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Marking the key handled keeps the grid from also acting on Enter, such as moving
                // to the next row.
                e.Handled = true;
                Aceptar();
            }
        }

        private void botonAceptar_Click(object sender, EventArgs e)
        {
            Aceptar();
        }

        #endregion

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.tabla = new Dalrazo.Windows.Forms.Tabla();
            this.botonAceptar = new Dalrazo.Windows.Forms.Boton();
            this.botonCancelar = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabla)).BeginInit();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.tabla);
            // 
            // tabla
            // 
            this.tabla.AllowUserToAddRows = false;
            this.tabla.AllowUserToDeleteRows = false;
            this.tabla.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabla.BackgroundColor = System.Drawing.Color.White;
            this.tabla.Location = new System.Drawing.Point(4, 38);
            this.tabla.MultiSelect = false;
            this.tabla.Name = "tabla";
            this.tabla.ReadOnly = true;
            this.tabla.RowHeadersVisible = false;
            this.tabla.RowTemplate.Height = 18;
            this.tabla.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tabla.Size = new System.Drawing.Size(232, 248);
            this.tabla.TabIndex = 2;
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

        private Dalrazo.Windows.Forms.Tabla tabla;
        private Dalrazo.Windows.Forms.Boton botonAceptar;
        private Dalrazo.Windows.Forms.Boton botonCancelar;
    }
}
