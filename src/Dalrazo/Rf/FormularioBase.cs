/*
 * Base of the RF screens: a fixed 240x320 window whose protected frame fills the top 290 pixels,
 * with a 32-pixel icon at its top right. The 30-pixel strip below the frame is where derived
 * screens put their buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Pantalla RF de 240x320: un marco con el icono y el título ocupa la zona sobre la fila de
    /// botones.
    /// </summary>
    public class FormularioBase : Form
    {
        protected Dalrazo.Windows.Forms.Marco marco1;
        private PictureBox imagenIcono;

        public FormularioBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the layout exists before Text and Icono are
        /// set. A null name keeps the designer's title.
        /// </summary>
        public FormularioBase(String nombre = null, Image icono = null)
            : this()
        {
            if (nombre != null)
                Text = nombre;
            Icono = icono;
        }

        public Image Icono
        {
            get { return imagenIcono.Image; }
            set { imagenIcono.Image = value; }
        }

        /// <summary>
        /// Closing a screen does not validate its controls: under Mono, Form.Close calls this and
        /// would show the validation message of an emptied field of a screen that has finished.
        /// </summary>
        public override Boolean ValidateChildren()
        {
            return true;
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.marco1 = new Dalrazo.Windows.Forms.Marco();
            this.imagenIcono = new System.Windows.Forms.PictureBox();
            this.marco1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagenIcono)).BeginInit();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.marco1.Controls.Add(this.imagenIcono);
            this.marco1.Location = new System.Drawing.Point(0, 0);
            this.marco1.Name = "marco1";
            this.marco1.Size = new System.Drawing.Size(240, 290);
            this.marco1.TabIndex = 0;
            // 
            // imagenIcono
            // 
            this.imagenIcono.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imagenIcono.Location = new System.Drawing.Point(206, 3);
            this.imagenIcono.Name = "imagenIcono";
            this.imagenIcono.Size = new System.Drawing.Size(32, 32);
            this.imagenIcono.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imagenIcono.TabStop = false;
            // 
            // FormularioBase
            // 
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.marco1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormularioBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.marco1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imagenIcono)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
