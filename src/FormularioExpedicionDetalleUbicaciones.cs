using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Detalle de ubicaciones de una línea: muestra el artículo y lo pendiente y se acepta.
    /// </summary>
    internal class FormularioExpedicionDetalleUbicaciones : FormularioBase
    {
        internal static DialogResult Abrir(IConector conector, Image icono, Articulo articulo, Cantidad cantidadPendiente, Cantidad? cantidadPendiente2, ref DetalleUbicaciones detalles, bool mostrarSegundaUnidad, IdentificadorAplicacion[] identificadoresAplicacion)
        {
            using (var formulario = new FormularioExpedicionDetalleUbicaciones(icono))
            {
                formulario.etiquetaLinea.Text = String.Format("{0}\n{1}\nPendiente: {2}", articulo.Codigo, articulo.Descripcion, cantidadPendiente)
                    + (mostrarSegundaUnidad ? String.Format("\nPendiente ({0}): {1}", articulo.SegundaUnidad, cantidadPendiente2) : "");
                return formulario.ShowDialog();
            }
        }

        private FormularioExpedicionDetalleUbicaciones(Image icono)
            : base(null, icono)
        {
            InitializeComponent();
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.etiquetaLinea = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.botonAceptar = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.etiquetaLinea);
            this.marco1.Text = "Detalle de ubicaciones";
            // 
            // etiquetaLinea
            // 
            this.etiquetaLinea.Location = new System.Drawing.Point(8, 40);
            this.etiquetaLinea.Name = "etiquetaLinea";
            this.etiquetaLinea.Size = new System.Drawing.Size(224, 100);
            // 
            // botonAceptar
            // 
            this.botonAceptar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonAceptar.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.botonAceptar.Location = new System.Drawing.Point(161, 293);
            this.botonAceptar.Name = "botonAceptar";
            this.botonAceptar.Size = new System.Drawing.Size(75, 23);
            this.botonAceptar.TabIndex = 1;
            this.botonAceptar.Text = "&Aceptar";
            // 
            // FormularioExpedicionDetalleUbicaciones
            // 
            this.Controls.Add(this.botonAceptar);
            this.Name = "FormularioExpedicionDetalleUbicaciones";
            this.Text = "Ubicaciones";
            this.marco1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Dalrazo.Windows.Forms.EtiquetaTexto etiquetaLinea;
        private Dalrazo.Windows.Forms.Boton botonAceptar;
    }
}
