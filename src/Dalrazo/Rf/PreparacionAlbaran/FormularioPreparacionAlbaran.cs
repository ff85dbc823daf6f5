/*
 * Drives the screen that prepares an order's delivery note, holding the open order and the chosen
 * note in Pedido, Ggalbtip_cod and N_albaran. Pressing Enter on the number validates and loads the
 * order, chooses its note and fills the grid, with each row's Tag holding its line. Enter on the
 * grid or Preparar prepares the selected line, a scanned article prepares its first pending line,
 * and Enter on the prepared quantity rewrites the line and reloads the order. Every handler runs
 * through Intentar, so an exception becomes a message box. A Confirmar that returns true resets
 * the screen for the next order.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf.Componentes;
using Dalrazo.Rf.Lov;

namespace Dalrazo.Rf.PreparacionAlbaran
{
    /// <summary>
    /// Pantalla RF de preparación del albarán de un pedido: se introduce el pedido, se elige el
    /// albarán, se preparan sus líneas (desde la tabla o leyendo el artículo), se ajusta la
    /// cantidad de una línea y se confirma. Lo propio de cada tipo de pedido lo ponen las clases
    /// derivadas.
    /// </summary>
    public abstract class FormularioPreparacionAlbaran : FormularioBase
    {
        /// <summary>
        /// With this constructor Conector and Empresa stay null.
        /// </summary>
        protected FormularioPreparacionAlbaran()
        {
            InitializeComponent();
            Opciones = new Opciones();
        }

        protected FormularioPreparacionAlbaran(String nombre, Image icono, IConector conector, IEmpresa empresa)
            : base(nombre, icono)
        {
            InitializeComponent();
            Opciones = new Opciones();
            Conector = conector;
            Empresa = empresa;
            UtilidadesForms.EstablecerFoco(this, textoTipo);
        }

        #region Propiedades

        protected IConector Conector { get; private set; }

        protected IEmpresa Empresa { get; private set; }

        /// <summary>
        /// Read by ComprobarYSeleccionarAlbaran, where PermitirAlbaranNuevo adds a new-note entry
        /// to the note list.
        /// </summary>
        protected Opciones Opciones { get; private set; }

        /// <summary>
        /// Null until an order is opened, and null again after NuevoPedido. RellenarLineas enables
        /// Confirmar only while it is set.
        /// </summary>
        protected IPedido Pedido { get; private set; }

        /// <summary>
        /// CambiarAlbaran sets this and N_albaran together. Both are null when there is no note or
        /// when the new-note entry was picked.
        /// </summary>
        protected String Ggalbtip_cod { get; private set; }

        protected Int32? N_albaran { get; private set; }

        /// <summary>
        /// Maps the current grid row back to its line through the Tag that RellenarLineas stores.
        /// </summary>
        private ILineaPedido LineaSeleccionada
        {
            get { return tablaLineas.CurrentRow == null ? null : tablaLineas.CurrentRow.Tag as ILineaPedido; }
        }

        #endregion

        #region Métodos a implementar por las pantallas derivadas

        /// <summary>
        /// Must return null for an order that does not exist; the default ValidarPedido relies on
        /// that.
        /// </summary>
        protected abstract IPedido ObtenerPedido(String tipo, Int32 numeroPedido);

        /// <summary>
        /// Se llama en lugar de abrir el pedido cuando ninguna de sus líneas tiene cantidad pendiente.
        /// </summary>
        protected abstract Boolean ConPedidoSinLineasPendientes(IPedido pedido);

        protected abstract Boolean PrepararLinea(ILineaPedido lineaPedido);

        protected abstract Boolean PrepararLinea(ILineaPedido lineaPedido, IdentificadorAplicacion[] identificadoresAplicacion);

        /// <summary>
        /// Receives the typed amount before any unit conversion, the line's available quantity and
        /// its first unit. Returning false stops the adjustment and shows mensaje.
        /// </summary>
        protected abstract Boolean ValidarCantidadPreparada(Cantidad cantidadPreparada, Cantidad cantidadDisponible, String unidad, out String mensaje);

        protected abstract Boolean Confirmar();

        protected abstract AlbaranPed[] ObtenerAlbaranesPedido(IPedido pedido);

        /// <summary>
        /// AjustarLinea calls this and then ModificarLinea inside the same connector call.
        /// </summary>
        protected abstract Decimal ObtenerCantidadServida(IContexto p_contexto, IEmpresa p_empresa, IPedido p_pedido, ILineaPedido p_linea);

        protected abstract void ModificarLinea(IContexto p_contexto, IEmpresa p_empresa, IPedido p_pedido, ILineaPedido p_linea, Decimal p_nuevaCantidad);

        /// <summary>
        /// The default only checks that the order exists. An override can add its own rules and
        /// message; the screen is reset before the message shows.
        /// </summary>
        protected virtual Boolean ValidarPedido(String tipo, Int32 numero, out String mensaje)
        {
            if (ObtenerPedido(tipo, numero) == null)
            {
                mensaje = String.Format("No existe el pedido {0}-{1}.", tipo, numero);
                return false;
            }
            mensaje = null;
            return true;
        }

        /// <summary>
        /// The default returns the grid's own back colour, so every row looks alike. A colour with
        /// alpha 0 leaves a row unchanged.
        /// </summary>
        protected virtual Color ObtenerColorLinea(ILineaPedido p_lineaPedido)
        {
            return tablaLineas.DefaultCellStyle.BackColor;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Clearing Pedido before RellenarLineas empties the grid and disables Confirmar. This
        /// reset follows errors, a cancelled note choice and a successful confirmation.
        /// </summary>
        protected void NuevoPedido()
        {
            Pedido = null;
            CambiarAlbaran(null, null);
            textoNumero.Clear();
            textoArticulo.Clear();
            RellenarLineas();
            textoTipo.Focus();
        }

        /// <summary>
        /// Leaves the chosen note as it is, which lets AjustarLinea reload the order through this
        /// method.
        /// </summary>
        protected void CambiarPedido(IPedido pedido)
        {
            Pedido = pedido;
            textoTipo.Text = pedido.Tipo;
            textoNumero.Text = pedido.Numero.ToString();
            RellenarLineas();
        }

        /// <summary>
        /// The label shows type and number joined by a slash: type A with number 15 gives "A/15".
        /// An empty type blanks it.
        /// </summary>
        protected void CambiarAlbaran(String ggalbtip_cod, Int32? n_albaran)
        {
            Ggalbtip_cod = ggalbtip_cod;
            N_albaran = n_albaran;
            etiquetaAlbaranActual.Text = String.IsNullOrEmpty(ggalbtip_cod) ? "" : String.Format("{0}/{1}", ggalbtip_cod, n_albaran);
        }

        /// <summary>
        /// Sin albaranes, el albarán queda vacío y lo abrirá el servidor; con uno, se toma; con
        /// varios, lo elige el operario. Devuelve false si cancela la elección.
        /// </summary>
        protected Boolean ComprobarYSeleccionarAlbaran(IPedido pedido)
        {
            // With no notes FirstOrDefault gives null and both fields clear. With exactly one, it
            // is taken without asking.
            var albaranes = ObtenerAlbaranesPedido(pedido).ToList();
            if (albaranes.Count <= 1)
            {
                var albaran = albaranes.FirstOrDefault();
                CambiarAlbaran(albaran == null ? null : albaran.Tipo, albaran == null ? (Int32?)null : albaran.Numero);
                return true;
            }

            // The entry without a type stands for a new note.
            if (Opciones.PermitirAlbaranNuevo)
                albaranes.Add(new AlbaranPed(null, 0, "NUEVO", DateTime.Today));

            // The widths add up to 225 pixels, above the list grid's 212 usable pixels, so the
            // list form keeps them as given. A cancel returns default, which is null for this
            // class.
            var elegido = UtilidadesListaDeValores.Mostrar(
                UtilidadesListaDeValores.ListaDeValores(albaranes)
                    .Titulo(String.Format("Albaranes del pedido {0}-{1}", pedido.Tipo, pedido.Numero))
                    .SinCampoBusqueda()
                    .Columna(x => x.Selector(a => a.Tipo).Titulo("Tipo").Ancho(40, UnidadAncho.Pixel))
                    .Columna(x => x.Selector(a => a.Numero).Titulo("Número").Ancho(55, UnidadAncho.Pixel).Alineacion(AlineacionColumna.Derecha))
                    .Columna(x => x.Selector(a => a.Estado).Titulo("Estado").Ancho(50, UnidadAncho.Pixel))
                    .Columna(x => x.Selector(a => a.Fecha.ToShortDateString()).Titulo("Fecha").Ancho(80, UnidadAncho.Pixel)), Conector.Conexion);
            if (elegido == null)
                return false;

            // The new-note entry has no type, so its number 0 is dropped and both note fields stay
            // null.
            CambiarAlbaran(elegido.Tipo, elegido.Tipo == null ? (Int32?)null : elegido.Numero);
            return true;
        }

        private void AbrirPedido()
        {
            Int32 numero;
            // A number that does not parse resets the screen before the message, so no half-loaded
            // order remains.
            if (!Int32.TryParse(textoNumero.Text, out numero))
            {
                NuevoPedido();
                CuadroMensaje.Abrir(this, "Introduzca el número del pedido.");
                return;
            }

            String mensaje;
            if (!ValidarPedido(textoTipo.Text, numero, out mensaje))
            {
                NuevoPedido();
                CuadroMensaje.Abrir(this, mensaje);
                return;
            }

            var pedido = ObtenerPedido(textoTipo.Text, numero);
            // With no line pending above zero, nothing is loaded here and the case is left to
            // ConPedidoSinLineasPendientes. Cancelling the note list resets the screen instead of
            // showing the order.
            if (!pedido.Lineas.Any(l => l.CantidadPendiente > 0))
                ConPedidoSinLineasPendientes(pedido);
            else if (ComprobarYSeleccionarAlbaran(pedido))
                CambiarPedido(pedido);
            else
                NuevoPedido();
        }

        private void RellenarLineas()
        {
            // Clearing the rows drops the selection; the call at the end shows the row that is
            // current once refilling is done.
            tablaLineas.Rows.Clear();
            botonConfirmar.Enabled = Pedido != null;
            if (Pedido != null)
                foreach (var linea in Pedido.Lineas)
                {
                    // Add returns the new row's index, which is used here to fetch that row and
                    // tag it with its line.
                    var fila = tablaLineas.Rows[tablaLineas.Rows.Add(linea.Numero, linea.Articulo.Codigo, linea.CantidadPendiente.ToString(), linea.CantidadPreparada.ToString())];
                    fila.Tag = linea;
                    // A transparent colour leaves the grid's own.
                    var color = ObtenerColorLinea(linea);
                    if (color.A > 0)
                        fila.DefaultCellStyle.BackColor = color;
                }
            MostrarCantidadPreparada();
        }

        /// <summary>
        /// Runs on every selection change, so each move of the cursor makes one connector call to
        /// read the article's units.
        /// </summary>
        private void MostrarCantidadPreparada()
        {
            var linea = LineaSeleccionada;
            textoCantidadPreparada.Text = linea == null ? "" : linea.CantidadPreparada.ToString();
            etiquetaUnidad.Text = linea == null ? "" : Conector.Ejecutar(contexto => ObtenerUnidadVisual(contexto, linea.Articulo));
        }

        /// <summary>
        /// Unidad en que se muestran las cantidades del artículo (SGA_GAUNITIP_VISUAL): su primera
        /// unidad o la de presentación.
        /// </summary>
        private String ObtenerUnidadVisual(IContexto contexto, Articulo articulo)
        {
            String primeraUnidad, unidadPresentacion;
            Gaart_pkg.DAME_UNIDADES_ARTICULO(contexto.Transaccion, Empresa.Grupo.Codigo, articulo.Codigo, out primeraUnidad, out unidadPresentacion, null);
            // Any parameter value other than PRESEN, including the UNI1 default, gives the first
            // unit.
            return contexto.ObtenerParametroDalrazo("SGA_GAUNITIP_VISUAL", Empresa, "UNI1").Valor == "PRESEN" ? unidadPresentacion : primeraUnidad;
        }

        private void PrepararLineaSeleccionada()
        {
            var linea = LineaSeleccionada;
            if (linea != null)
                PrepararLinea(linea);
        }

        /// <summary>
        /// Prepara la primera línea pendiente del artículo leído: el identificador 240 de una
        /// etiqueta GS1, o el código tal cual.
        /// </summary>
        private void PrepararArticulo()
        {
            // The identifiers are taken before the box is cleared.
            var identificadores = textoArticulo.Identificadores;
            // A scan carrying AI 240 uses that field as the article code: a 240 value of 12345
            // looks for article 12345. Otherwise the whole text is the code.
            var codigo = (String)textoArticulo.ObtenerValorClave("240") ?? textoArticulo.Text;
            // Only lines with something pending match. If an article has several such lines, the
            // first in order is prepared.
            var linea = Pedido == null ? null : Pedido.Lineas.FirstOrDefault(l => l.Articulo.Codigo == codigo && l.CantidadPendiente > 0);
            if (linea == null)
            {
                CuadroMensaje.Abrir(this, String.Format("El artículo {0} no tiene líneas pendientes en el pedido.", codigo));
                return;
            }

            // The box is cleared only when a line was found, so a code without pending lines stays
            // visible next to the message.
            textoArticulo.Clear();
            PrepararLinea(linea, identificadores);
        }

        /// <summary>
        /// Ajusta la línea a la cantidad preparada escrita (en la unidad de visualización): su
        /// cantidad pasa a ser la servida más la escrita, en la primera unidad.
        /// </summary>
        private void AjustarLinea()
        {
            var linea = LineaSeleccionada;
            Decimal cantidad;
            // Decimal.TryParse uses the current culture, so the decimal separator follows the
            // system settings. Without a selected row or a number, nothing reaches the database.
            if (linea == null || !Decimal.TryParse(textoCantidadPreparada.Text, out cantidad))
            {
                CuadroMensaje.Abrir(this, "Seleccione una línea e introduzca la cantidad preparada.");
                return;
            }

            String mensaje;
            if (!ValidarCantidadPreparada(cantidad, linea.CantidadDisponible, linea.Articulo.PrimeraUnidad, out mensaje))
            {
                CuadroMensaje.Abrir(this, mensaje);
                return;
            }

            // Worked example: served 10 in the first unit, and the operator types 2 in a visual
            // unit the converter turns into 24 first units; the line becomes 10 + 24 = 34.
            Conector.Ejecutar(contexto =>
            {
                var visual = contexto.ObtenerParametroDalrazo("SGA_GAUNITIP_VISUAL", Empresa, "UNI1").Valor;
                var preparada = contexto.ObtenerConversor(Empresa.Grupo, linea.Articulo, linea.Articulo.PrimeraUnidad, visual).ConvertirVisual(cantidad).Value;
                ModificarLinea(contexto, Empresa, Pedido, linea, ObtenerCantidadServida(contexto, Empresa, Pedido, linea) + preparada);
            });
            // Reloads the order so the grid shows the new quantities; the note chosen earlier
            // stays.
            CambiarPedido(ObtenerPedido(Pedido.Tipo, Pedido.Numero));
        }

        /// <summary>
        /// Runs what the operator asked for; an error is shown to him and ends it there.
        /// </summary>
        private void Intentar(Action accion)
        {
            try
            {
                accion();
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, ex.Message);
            }
        }

        #endregion

        #region Eventos de los controles

        /// <summary>
        /// Enter on the type only moves to the number; Enter on the number is what opens the order.
        /// </summary>
        private void textoTipo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                textoNumero.Focus();
        }

        private void textoNumero_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Intentar(AbrirPedido);
        }

        private void textoArticulo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Intentar(PrepararArticulo);
        }

        private void tablaLineas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Marking Enter handled keeps the grid from moving the selection, so the row
                // prepared is the highlighted one.
                e.Handled = true;
                Intentar(PrepararLineaSeleccionada);
            }
        }

        private void tablaLineas_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the prepared-quantity box and the unit label in step with the current row.
            MostrarCantidadPreparada();
        }

        private void textoCantidadPreparada_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Intentar(AjustarLinea);
        }

        private void botonPreparar_Click(object sender, EventArgs e)
        {
            Intentar(PrepararLineaSeleccionada);
        }

        private void botonConfirmar_Click(object sender, EventArgs e)
        {
            Intentar(() =>
            {
                // Only a confirmation that returns true resets the screen; false keeps the order
                // loaded.
                if (Confirmar())
                    NuevoPedido();
            });
        }

        #endregion

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.etiquetaPedido = new System.Windows.Forms.Label();
            this.textoTipo = new System.Windows.Forms.TextBox();
            this.textoNumero = new System.Windows.Forms.TextBox();
            this.etiquetaAlbaran = new System.Windows.Forms.Label();
            this.etiquetaAlbaranActual = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.etiquetaArticulo = new System.Windows.Forms.Label();
            this.textoArticulo = new Dalrazo.Rf.Componentes.CuadroTextoEANUC();
            this.tablaLineas = new Dalrazo.Windows.Forms.Tabla();
            this.columnaLinea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaArticulo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaPendiente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnaPreparada = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelCantidadPreparada = new System.Windows.Forms.Panel();
            this.etiquetaPreparada = new System.Windows.Forms.Label();
            this.textoCantidadPreparada = new System.Windows.Forms.TextBox();
            this.etiquetaUnidad = new Dalrazo.Windows.Forms.EtiquetaTexto();
            this.botonPreparar = new Dalrazo.Windows.Forms.Boton();
            this.botonConfirmar = new Dalrazo.Windows.Forms.Boton();
            this.marco1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLineas)).BeginInit();
            this.panelCantidadPreparada.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            this.marco1.Controls.Add(this.panel2);
            this.marco1.Controls.Add(this.etiquetaArticulo);
            this.marco1.Controls.Add(this.textoArticulo);
            this.marco1.Controls.Add(this.tablaLineas);
            this.marco1.Controls.Add(this.panelCantidadPreparada);
            this.marco1.Text = "Preparación de albarán";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.etiquetaPedido);
            this.panel2.Controls.Add(this.textoTipo);
            this.panel2.Controls.Add(this.textoNumero);
            this.panel2.Controls.Add(this.etiquetaAlbaran);
            this.panel2.Controls.Add(this.etiquetaAlbaranActual);
            this.panel2.Location = new System.Drawing.Point(4, 38);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(232, 44);
            this.panel2.TabIndex = 1;
            // 
            // etiquetaPedido
            // 
            this.etiquetaPedido.AutoSize = true;
            this.etiquetaPedido.Location = new System.Drawing.Point(0, 5);
            this.etiquetaPedido.Name = "etiquetaPedido";
            this.etiquetaPedido.Text = "Pedido:";
            // 
            // textoTipo
            // 
            this.textoTipo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textoTipo.Location = new System.Drawing.Point(52, 2);
            this.textoTipo.Name = "textoTipo";
            this.textoTipo.Size = new System.Drawing.Size(40, 20);
            this.textoTipo.TabIndex = 0;
            this.textoTipo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textoTipo_KeyDown);
            // 
            // textoNumero
            // 
            this.textoNumero.Location = new System.Drawing.Point(96, 2);
            this.textoNumero.Name = "textoNumero";
            this.textoNumero.Size = new System.Drawing.Size(70, 20);
            this.textoNumero.TabIndex = 1;
            this.textoNumero.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textoNumero_KeyDown);
            // 
            // etiquetaAlbaran
            // 
            this.etiquetaAlbaran.AutoSize = true;
            this.etiquetaAlbaran.Location = new System.Drawing.Point(0, 27);
            this.etiquetaAlbaran.Name = "etiquetaAlbaran";
            this.etiquetaAlbaran.Text = "Albarán:";
            // 
            // etiquetaAlbaranActual
            // 
            this.etiquetaAlbaranActual.Location = new System.Drawing.Point(52, 24);
            this.etiquetaAlbaranActual.Name = "etiquetaAlbaranActual";
            this.etiquetaAlbaranActual.Size = new System.Drawing.Size(176, 18);
            this.etiquetaAlbaranActual.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // etiquetaArticulo
            // 
            this.etiquetaArticulo.AutoSize = true;
            this.etiquetaArticulo.Location = new System.Drawing.Point(4, 89);
            this.etiquetaArticulo.Name = "etiquetaArticulo";
            this.etiquetaArticulo.Text = "Artículo:";
            // 
            // textoArticulo
            // 
            this.textoArticulo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textoArticulo.Location = new System.Drawing.Point(56, 86);
            this.textoArticulo.Name = "textoArticulo";
            this.textoArticulo.Size = new System.Drawing.Size(180, 20);
            this.textoArticulo.TabIndex = 2;
            this.textoArticulo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textoArticulo_KeyDown);
            // 
            // tablaLineas
            // 
            this.tablaLineas.AllowUserToAddRows = false;
            this.tablaLineas.AllowUserToDeleteRows = false;
            this.tablaLineas.BackgroundColor = System.Drawing.Color.White;
            this.tablaLineas.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnaLinea,
            this.columnaArticulo,
            this.columnaPendiente,
            this.columnaPreparada});
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(223)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Blue;
            this.tablaLineas.DefaultCellStyle = dataGridViewCellStyle1;
            this.tablaLineas.Location = new System.Drawing.Point(4, 110);
            this.tablaLineas.MultiSelect = false;
            this.tablaLineas.Name = "tablaLineas";
            this.tablaLineas.ReadOnly = true;
            this.tablaLineas.RowHeadersVisible = false;
            this.tablaLineas.RowTemplate.Height = 18;
            this.tablaLineas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.tablaLineas.Size = new System.Drawing.Size(232, 148);
            this.tablaLineas.TabIndex = 3;
            this.tablaLineas.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tablaLineas_KeyDown);
            this.tablaLineas.SelectionChanged += new System.EventHandler(this.tablaLineas_SelectionChanged);
            // 
            // columnaLinea
            // 
            this.columnaLinea.HeaderText = "Lín.";
            this.columnaLinea.Name = "columnaLinea";
            this.columnaLinea.Width = 32;
            // 
            // columnaArticulo
            // 
            this.columnaArticulo.HeaderText = "Artículo";
            this.columnaArticulo.Name = "columnaArticulo";
            this.columnaArticulo.Width = 86;
            // 
            // columnaPendiente
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.columnaPendiente.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnaPendiente.HeaderText = "Pdte.";
            this.columnaPendiente.Name = "columnaPendiente";
            this.columnaPendiente.Width = 48;
            // 
            // columnaPreparada
            // 
            this.columnaPreparada.DefaultCellStyle = dataGridViewCellStyle2;
            this.columnaPreparada.HeaderText = "Prep.";
            this.columnaPreparada.Name = "columnaPreparada";
            this.columnaPreparada.Width = 48;
            // 
            // panelCantidadPreparada
            // 
            this.panelCantidadPreparada.Controls.Add(this.etiquetaPreparada);
            this.panelCantidadPreparada.Controls.Add(this.textoCantidadPreparada);
            this.panelCantidadPreparada.Controls.Add(this.etiquetaUnidad);
            this.panelCantidadPreparada.Location = new System.Drawing.Point(4, 262);
            this.panelCantidadPreparada.Name = "panelCantidadPreparada";
            this.panelCantidadPreparada.Size = new System.Drawing.Size(232, 24);
            this.panelCantidadPreparada.TabIndex = 4;
            // 
            // etiquetaPreparada
            // 
            this.etiquetaPreparada.AutoSize = true;
            this.etiquetaPreparada.Location = new System.Drawing.Point(0, 5);
            this.etiquetaPreparada.Name = "etiquetaPreparada";
            this.etiquetaPreparada.Text = "Preparada:";
            // 
            // textoCantidadPreparada
            // 
            this.textoCantidadPreparada.Location = new System.Drawing.Point(64, 2);
            this.textoCantidadPreparada.Name = "textoCantidadPreparada";
            this.textoCantidadPreparada.Size = new System.Drawing.Size(70, 20);
            this.textoCantidadPreparada.TabIndex = 0;
            this.textoCantidadPreparada.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textoCantidadPreparada.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textoCantidadPreparada_KeyDown);
            // 
            // etiquetaUnidad
            // 
            this.etiquetaUnidad.Location = new System.Drawing.Point(138, 4);
            this.etiquetaUnidad.Name = "etiquetaUnidad";
            this.etiquetaUnidad.Size = new System.Drawing.Size(90, 18);
            // 
            // botonPreparar
            // 
            this.botonPreparar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonPreparar.Location = new System.Drawing.Point(80, 293);
            this.botonPreparar.Name = "botonPreparar";
            this.botonPreparar.Size = new System.Drawing.Size(75, 23);
            this.botonPreparar.TabIndex = 5;
            this.botonPreparar.Text = "&Preparar";
            this.botonPreparar.Click += new System.EventHandler(this.botonPreparar_Click);
            // 
            // botonConfirmar
            // 
            this.botonConfirmar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botonConfirmar.Enabled = false;
            this.botonConfirmar.Location = new System.Drawing.Point(161, 293);
            this.botonConfirmar.Name = "botonConfirmar";
            this.botonConfirmar.Size = new System.Drawing.Size(75, 23);
            this.botonConfirmar.TabIndex = 6;
            this.botonConfirmar.Text = "&Confirmar";
            this.botonConfirmar.Click += new System.EventHandler(this.botonConfirmar_Click);
            // 
            // FormularioPreparacionAlbaran
            // 
            this.Controls.Add(this.botonPreparar);
            this.Controls.Add(this.botonConfirmar);
            this.Name = "FormularioPreparacionAlbaran";
            this.marco1.ResumeLayout(false);
            this.marco1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablaLineas)).EndInit();
            this.panelCantidadPreparada.ResumeLayout(false);
            this.panelCantidadPreparada.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// These two panels are protected so derived screens can reach them; the other controls
        /// stay private.
        /// </summary>
        protected System.Windows.Forms.Panel panel2;
        protected System.Windows.Forms.Panel panelCantidadPreparada;
        private System.Windows.Forms.Label etiquetaPedido;
        private System.Windows.Forms.TextBox textoTipo;
        private System.Windows.Forms.TextBox textoNumero;
        private System.Windows.Forms.Label etiquetaAlbaran;
        private Dalrazo.Windows.Forms.EtiquetaTexto etiquetaAlbaranActual;
        private System.Windows.Forms.Label etiquetaArticulo;
        /// <summary>
        /// Supplies the Identificadores and ObtenerValorClave that PrepararArticulo reads from a
        /// scan.
        /// </summary>
        private Dalrazo.Rf.Componentes.CuadroTextoEANUC textoArticulo;
        private Dalrazo.Windows.Forms.Tabla tablaLineas;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaLinea;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaArticulo;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaPendiente;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnaPreparada;
        private System.Windows.Forms.Label etiquetaPreparada;
        private System.Windows.Forms.TextBox textoCantidadPreparada;
        private Dalrazo.Windows.Forms.EtiquetaTexto etiquetaUnidad;
        private Dalrazo.Windows.Forms.Boton botonPreparar;
        private Dalrazo.Windows.Forms.Boton botonConfirmar;
    }
}
