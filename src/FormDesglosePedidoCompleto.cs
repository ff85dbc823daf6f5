/*
 * Runs a modal dialog for extracting whole pallets for one sales order line or one preparation
 * list line. Abrir builds the form, shows it and copies the pending quantity and delivery note
 * type and number back to the caller. The constructors call Inicializar, which reads configuration
 * parameters, the minimum expiry date and, for an order, its client and date. OnLoad then fills
 * the grid through RefrescarPantalla. Each scan is checked in textoCaja_Validating, checked again
 * in btnExtraer_Click, may get a package (bulto) and is posted by ExtraerCompleto. The pending
 * quantity and delivery note values carry over from one extraction to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;
using Dalrazo.Rf.Objetos;
using Dalrazo.Rf.Lov;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Formulario que permite extraer completos
    /// </summary>
    [ParametrosNecesarios("EMP_CODIGO_EAN",
                          "SGA_V_MODO_BULTO_AUT_PALE_COMP",
                          "SGA_BULTO_COMP_NOAUT_CONFIRMAR",
                          "SGA_V_MODO_BULTO_AUT_PICKING",
                          "SGA_BULTO_PICK_NOAUT_OBLIGAR",
                          //Extracción a completo
                          "SGA_GAUNITIP_VISUAL",
                          "SGA_EXTRAER_F_CAD_TRATAR",
                          "SGA_EXTRAER_F_CAD_GACLATIP_COD",
                          "SGA_EXTRAER_F_CAD_DEF_GACLATIP",
                          "SGA_EXTRAER_F_CAD_DIAS_DEF",
                          "SGA_EXPED_COMP_PRIORIZA_FCAD",
                          "SGA_EXPED_GGCLATIP_NO_FCAD",
                          "SGA_EXPED_GGCLASIF_NO_FCAD")]
    public partial class FormDesglosePedidoCompleto : global::Dalrazo.Rf.FormularioBase
    {
        /// <summary>
        /// Every database read and write in the form goes through Ejecutar on this connector.
        /// </summary>
        private IConector conector;

        /// <summary>
        /// Supplies the group and company codes passed to every query and procedure call.
        /// </summary>
        protected Datos.Entidades.IEmpresa Empresa { get; private set; }

        /// <summary>
        /// Either pedido and lineaPedido are set, or listaPreparacion and lineaPreparacion are;
        /// Inicializar asserts that exactly one of these pairs is present.
        /// </summary>
        private IPedido pedido;
        private ILineaPedido lineaPedido;
        private ListaPreparacion<LineaPreparacion> listaPreparacion;
        private LineaPreparacion lineaPreparacion;
        /// <summary>
        /// Delivery note type, number and line. They start from the caller's values, are replaced
        /// after each extraction and are copied back by Abrir. N_lin is not set by Inicializar, so
        /// it starts null.
        /// </summary>
        protected string Ggalbtip_cod { get; private set; }
        protected int? N_albaran { get; private set; }
        protected string N_lin { get; private set; }
        private Articulo articulo;
        /// <summary>
        /// Quantity still to extract in the first unit. It is shown in EtiquetaCantidad, sent to
        /// the pallet proposal query and replaced by ExtraerCompleto after each order extraction.
        /// </summary>
        private Cantidad cantidadPendiente;
        /// <summary>
        /// Second-unit pending quantity that ExtraerCompleto stores after each order extraction.
        /// </summary>
        private Cantidad? cantidadPendiente2;
        private Almacen almacen;
        /// <summary>
        /// Last pallet list loaded by RefrescarPantalla; the same list becomes the grid's data
        /// source.
        /// </summary>
        private IList<PalesPorUbicacion> cajasPorUbicacion;

        /// <summary>
        /// Parameter values read once in Inicializar and kept for the form's lifetime, so changes
        /// in the database are not seen while the dialog stays open.
        /// </summary>
        private string paramEMP_CODIGO_EAN,
                       paramSGA_V_MODO_BULTO_AUT_PALE_COMP,
                       paramSGA_BULTO_COMP_NOAUT_CONFIRMAR,
                       paramSGA_V_MODO_BULTO_AUT_PICKING,
                       paramSGA_BULTO_PICK_NOAUT_OBLIGAR,
                       paramSGA_PALLETIP_PICKING,
                       paramSGA_PALLETIP_PICKING_DEF,
                       paramSGA_GAUNITIP_VISUAL,
                       paramSGA_EXTRAER_F_CAD_TRATAR,
                       paramSGA_EXTRAER_F_CAD_GACLATIP_COD,
                       paramSGA_EXTRAER_F_CAD_DEF_GACLATIP,
                       paramSGA_EXTRAER_F_CAD_DIAS_DEF,
                       paramSGA_EXPED_COMP_PRIORIZA_FCAD,
                       paramSGA_EXPED_GGCLATIP_NO_FCAD,
                       paramSGA_EXPED_GGCLASIF_NO_FCAD;

        /// <summary>
        /// Minimum expiry date worked out once for the article in Inicializar; it may be null and
        /// is passed as is to every pallet query and to the confirmation.
        /// </summary>
        private DateTime? galotes_min_f_cad;
        /// <summary>
        /// The client code and order date are read from the order header only when an order is
        /// given. On the preparation-list path they keep their defaults, 0 and DateTime.MinValue,
        /// and are still passed to the queries.
        /// </summary>
        private int ggclipr_cod;
        private DateTime f_ped;

        /// <summary>
        /// Holds the value returned by UtilidadesForms.EstablecerFoco for the pallet box.
        /// </summary>
        private FocoInicial focoInicial;

        /// <summary>
        /// Abre el formulario para realizar un completo
        /// </summary>
        /// <param name="conector"></param>
        /// <param name="empresa"></param>
        /// <param name="pedido"></param>
        /// <param name="lineaPedido"></param>
        /// <param name="articulo"></param>
        /// <param name="pendiente"></param>
        /// <param name="ggalbtip_cod"></param>
        /// <param name="n_albaran"></param>
        /// <returns></returns>
        internal static DialogResult Abrir(IConector conector, Datos.Entidades.IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido lineaPedido, Articulo articulo, ref Cantidad pendiente, Almacen almacen, ref string ggalbtip_cod, ref int? n_albaran)
        {
            DialogResult resultado = DialogResult.Cancel;
            Trace.WriteLine(string.Format("=> Dalrazo.Sga.Expedicion.FormularioDesglosePedidoCompleto -> Albarán = {0}/{1}", ggalbtip_cod, n_albaran));
            // The form is disposed when the using block ends, so its results are read inside the
            // block.
            using (var frm_pedido_completo = new FormDesglosePedidoCompleto(conector, empresa, icono, pedido, lineaPedido, articulo, pendiente, almacen, ggalbtip_cod, n_albaran))
            {
                resultado = frm_pedido_completo.ShowDialog();
                // The results are copied back whatever the dialog result is. If the user extracts
                // a pallet and then cancels, the caller still gets the lower pending quantity and
                // the delivery note numbers that were assigned.
                pendiente = frm_pedido_completo.cantidadPendiente;
                ggalbtip_cod = frm_pedido_completo.Ggalbtip_cod;
                n_albaran = frm_pedido_completo.N_albaran;
            }
            Trace.WriteLine(string.Format("<= Dalrazo.Sga.Expedicion.FormularioDesglosePedidoCompleto -> Albaran = {0}/{1}", ggalbtip_cod, n_albaran));
            return resultado;
        }

        /// <summary>
        /// Same contract as the order overload, but the source is a preparation list line. Here the
        /// exit trace is written inside the using block, just before returning.
        /// </summary>
        public static DialogResult Abrir(IConector conector, Datos.Entidades.IEmpresa empresa, Image icono, ListaPreparacion<LineaPreparacion> listaPreparacion, LineaPreparacion lineaPreparacion, Articulo articulo, ref Cantidad pendiente, Almacen almacen, ref string ggalbtip_cod, ref int? n_albaran)
        {
            Trace.WriteLine(string.Format("=> Dalrazo.Sga.Expedicion.FormDesglosePedidoCompleto -> Albarán = {0}/{1}", ggalbtip_cod, n_albaran));
            using (var frm_pedido_completo = new FormDesglosePedidoCompleto(conector, empresa, icono, listaPreparacion, lineaPreparacion, articulo, pendiente, almacen, ggalbtip_cod, n_albaran))
            {
                var result = frm_pedido_completo.ShowDialog();
                pendiente = frm_pedido_completo.cantidadPendiente;
                ggalbtip_cod = frm_pedido_completo.Ggalbtip_cod;
                n_albaran = frm_pedido_completo.N_albaran;
                Trace.WriteLine(string.Format("<= Dalrazo.Sga.Expedicion.FormDesglosePedidoCompleto -> Albarán = {0}/{1}", ggalbtip_cod, n_albaran));
                return result;
            }
        }

        /// <summary>
        /// Constructor protegido del formulario
        /// </summary>
        protected FormDesglosePedidoCompleto()
        {
            // Loads only the designer controls. No connector, article or parameters are set, so
            // the data methods cannot run on an instance built this way.
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run before Inicializar, because Inicializar writes into the
        /// labels and sets focus on textoPale. This overload passes no title to the base form,
        /// while the preparation-list overload passes "Completo".
        /// </summary>
        protected FormDesglosePedidoCompleto(IConector conector, Datos.Entidades.IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido lineaPedido, Articulo articulo, Cantidad pendiente, Almacen almacen, string tipoAlbaran, int? nAlbaran)
            : base(icono: icono)
        {
            InitializeComponent();
            Inicializar(conector, empresa, icono, pedido, lineaPedido, null, null, articulo, pendiente, almacen, tipoAlbaran, nAlbaran);
        }

        protected FormDesglosePedidoCompleto(IConector conector, Datos.Entidades.IEmpresa empresa, Image icono, ListaPreparacion<LineaPreparacion> listaPreparacion, LineaPreparacion lineaPreparacion, Articulo articulo, Cantidad pendiente, Almacen almacen, string tipoAlbaran, int? nAlbaran)
            : base("Completo", icono: icono)
        {
            InitializeComponent();
            Inicializar(conector, empresa, icono, null, null, listaPreparacion, lineaPreparacion, articulo, pendiente, almacen, tipoAlbaran, nAlbaran);
        }

        /// <summary>
        /// The steps run in this order: read parameters, compute the minimum expiry date, read the
        /// order's client and date, store the fields, then fill the labels. A failure in any
        /// database read throws out of the constructor, and Abrir passes that exception on to the
        /// caller.
        /// </summary>
        private void Inicializar(IConector conector, Datos.Entidades.IEmpresa empresa, Image icono, IPedido pedido, ILineaPedido lineaPedido, ListaPreparacion<LineaPreparacion> listaPreparacion, LineaPreparacion lineaPreparacion, Articulo articulo, Cantidad cantidadPendiente, Almacen almacen, string tipoAlbaran, int? nAlbaran)
        {
            this.Empresa = empresa;

            // Checked only in debug builds. A release build with both pairs null fails later, when
            // listaPreparacion is dereferenced for the label.
            Debug.Assert((pedido != null && lineaPedido != null && listaPreparacion == null && lineaPreparacion == null) ||
                         (pedido == null && lineaPedido == null && listaPreparacion != null && lineaPreparacion != null));

            this.conector = conector;

            // All parameters are read in one Ejecutar call into an anonymous object. Some are read
            // per company (empresa passed) and some globally. SGA_GAUNITIP_VISUAL defaults to
            // "UNI1" and SGA_EXPED_COMP_PRIORIZA_FCAD defaults to "N".
            var parametros = conector.Ejecutar(contexto =>
            {
                return new 
                {
                    EMP_CODIGO_EAN = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "EMP_CODIGO_EAN").Valor,
                    SGA_V_MODO_BULTO_AUT_PALE_COMP = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_V_MODO_BULTO_AUT_PALE_COMP").Valor,
                    SGA_BULTO_COMP_NOAUT_CONFIRMAR = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_BULTO_COMP_NOAUT_CONFIRMAR").Valor,
                    SGA_V_MODO_BULTO_AUT_PICKING = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_V_MODO_BULTO_AUT_PICKING").Valor,
                    SGA_BULTO_PICK_NOAUT_OBLIGAR = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_BULTO_PICK_NOAUT_OBLIGAR").Valor,
                    SGA_PALLETIP_PICKING = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_PALLETIP_PICKING", empresa).Valor,
                    SGA_PALLETIP_PICKING_DEF = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_PALLETIP_PICKING_DEF", empresa).Valor,
                    SGA_GAUNITIP_VISUAL = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_GAUNITIP_VISUAL", empresa, "UNI1").Valor,
                    SGA_EXTRAER_F_CAD_TRATAR = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXTRAER_F_CAD_TRATAR", empresa).Valor,
                    SGA_EXTRAER_F_CAD_GACLATIP_COD = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXTRAER_F_CAD_GACLATIP_COD", empresa).Valor,
                    SGA_EXTRAER_F_CAD_DEF_GACLATIP = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXTRAER_F_CAD_DEF_GACLATIP", empresa).Valor,
                    SGA_EXTRAER_F_CAD_DIAS_DEF = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXTRAER_F_CAD_DIAS_DEF", empresa).Valor,
                    SGA_EXPED_COMP_PRIORIZA_FCAD = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXPED_COMP_PRIORIZA_FCAD", empresa, "N").Valor,
                    SGA_EXPED_GGCLATIP_NO_FCAD = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXPED_GGCLATIP_NO_FCAD", empresa).Valor,
                    SGA_EXPED_GGCLASIF_NO_FCAD = Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "SGA_EXPED_GGCLASIF_NO_FCAD", empresa).Valor
                };
            });

            paramEMP_CODIGO_EAN = parametros.EMP_CODIGO_EAN;
            paramSGA_V_MODO_BULTO_AUT_PALE_COMP = parametros.SGA_V_MODO_BULTO_AUT_PALE_COMP;
            // An empty value becomes "SP". In btnExtraer_Click, "SP" asks whether to create a
            // bulto, "SS" creates one without asking, and any other value creates none.
            paramSGA_BULTO_COMP_NOAUT_CONFIRMAR = string.IsNullOrEmpty(parametros.SGA_BULTO_COMP_NOAUT_CONFIRMAR) ? "SP" : parametros.SGA_BULTO_COMP_NOAUT_CONFIRMAR;
            paramSGA_V_MODO_BULTO_AUT_PICKING = parametros.SGA_V_MODO_BULTO_AUT_PICKING;
            // An empty value becomes "S".
            paramSGA_BULTO_PICK_NOAUT_OBLIGAR = string.IsNullOrEmpty(parametros.SGA_BULTO_PICK_NOAUT_OBLIGAR) ? "S" : parametros.SGA_BULTO_PICK_NOAUT_OBLIGAR;
            paramSGA_PALLETIP_PICKING = parametros.SGA_PALLETIP_PICKING;
            paramSGA_PALLETIP_PICKING_DEF = parametros.SGA_PALLETIP_PICKING_DEF;
            paramSGA_GAUNITIP_VISUAL = parametros.SGA_GAUNITIP_VISUAL;
            paramSGA_EXTRAER_F_CAD_TRATAR = parametros.SGA_EXTRAER_F_CAD_TRATAR;
            paramSGA_EXTRAER_F_CAD_GACLATIP_COD = parametros.SGA_EXTRAER_F_CAD_GACLATIP_COD;
            paramSGA_EXTRAER_F_CAD_DEF_GACLATIP = parametros.SGA_EXTRAER_F_CAD_DEF_GACLATIP;
            paramSGA_EXTRAER_F_CAD_DIAS_DEF = parametros.SGA_EXTRAER_F_CAD_DIAS_DEF;
            paramSGA_EXPED_COMP_PRIORIZA_FCAD = parametros.SGA_EXPED_COMP_PRIORIZA_FCAD;
            paramSGA_EXPED_GGCLATIP_NO_FCAD = parametros.SGA_EXPED_GGCLATIP_NO_FCAD;
            paramSGA_EXPED_GGCLASIF_NO_FCAD = parametros.SGA_EXPED_GGCLASIF_NO_FCAD;

            // Called with the fixed flow "V" and null for the two middle arguments, together with
            // the four expiry-date parameters read above.
            galotes_min_f_cad = conector.Ejecutar(contexto =>
                contexto.Rf_sga_pkg.DAME_GALOTES_MIN_F_CADUCIDAD(
                    Empresa.Grupo.Codigo,
                    Empresa.Codigo,
                    articulo.Codigo,
                    "V",
                    null,
                    null,
                    paramSGA_EXTRAER_F_CAD_TRATAR,
                    paramSGA_EXTRAER_F_CAD_GACLATIP_COD,
                    paramSGA_EXTRAER_F_CAD_DEF_GACLATIP,
                    paramSGA_EXTRAER_F_CAD_DIAS_DEF
                )
                );

            // Value throws if the order header has no client, so the form cannot open without one.
            // A preparation list has no order header, so its client and date are not read.
            if (pedido != null)
            {
                ggclipr_cod = (int)conector.Ejecutar(contexto => UtilidadesContexto.ObtenerCampoNumerico(contexto, "GGPEDCAB", "GGCLIPR_COD", Empresa.Grupo.Codigo, Empresa.Codigo, "V", pedido.Tipo, pedido.Numero).Value);

                f_ped = conector.Ejecutar(contexto => UtilidadesContexto.ObtenerCampoFecha(contexto, "GGPEDCAB", "F_PED", Empresa.Grupo.Codigo, Empresa.Codigo, "V", pedido.Tipo, pedido.Numero).Value);
            }

            // These fields are stored only after every database read has succeeded, so a failed
            // read leaves no half-built form for the caller.
            this.pedido = pedido;
            this.lineaPedido = lineaPedido;
            this.listaPreparacion = listaPreparacion;
            this.lineaPreparacion = lineaPreparacion;

            this.Ggalbtip_cod = tipoAlbaran;
            this.N_albaran = nAlbaran;
            this.articulo = articulo;
            this.cantidadPendiente = cantidadPendiente;
            this.almacen = almacen;
            //Artículo
            lblArticulo.Text = articulo.Codigo;
            lbldescripcion.Text = articulo.Descripcion;

            if (pedido != null && lineaPedido != null)
            {
                //Pedido-Línea
                Text = "Pedido de Venta";
                etiquetaPedido.Text = "Pedido:";
                // Shows the order and line through their ToString, joined by a hyphen.
                lblPedido.Text = string.Format("{0}-{1}", pedido, lineaPedido);
            }
            else
            {
                Text = "Lista de Preparacion";
                etiquetaPedido.Text = "Lista Prep:";
                lblPedido.Text = listaPreparacion.Tipo + "-" + listaPreparacion.Numero.ToString() + "-" + lineaPreparacion.Numero.ToString();
            }

            // Puts the initial focus on the pallet box, so a scan can be read as soon as the form
            // opens.
            focoInicial = UtilidadesForms.EstablecerFoco(this, textoPale);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The first pallet load happens on load. If nothing is proposed, RefrescarPantalla
            // closes the dialog with OK straight away.
            RefrescarPantalla(inicializando: true);
        }

        /// <summary>
        /// Refresca el contenido de todos los controles de la pantalla, para mostrar el última estado de los datos
        /// </summary>
        private void RefrescarPantalla(bool inicializando)
        {
            // Shows the current pending quantity, which after an extraction is the value re-read
            // by ExtraerCompleto.
            EtiquetaCantidad.Text = string.Format("{0}", cantidadPendiente.ToString());

            // The proposals are queried again on every refresh and turned into a list, so the grid
            // reflects each extraction just made.
            cajasPorUbicacion = conector.Ejecutar(contexto => ObtenerPales(contexto, Empresa, articulo, almacen, cantidadPendiente)).ToList();

            // An empty proposal means there is nothing left to extract from whole pallets. The
            // dialog returns OK, and the grid is still bound to the empty list below.
            if (cajasPorUbicacion.Any() == false)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            this.palesPorUbicacionBindingSource.DataSource = cajasPorUbicacion;
        }

        /// <summary>
        /// Virtual, so a derived form can supply different proposals. This calls the overload
        /// without an extraction criterion, passes null for lot and location, and passes the
        /// client, order date, expiry date and expiry-treatment parameter that Inicializar loaded.
        /// </summary>
        protected virtual PalesPorUbicacion[] ObtenerPales(IContexto p_contexto, Datos.Entidades.IEmpresa p_empresa, Articulo p_articulo, Almacen p_almacen, Cantidad p_cantidadPendiente)
        {
            return PalesPorUbicacion.ObtenerPales(p_contexto,
                                                  p_empresa,
                                                  p_articulo,
                                                  p_almacen,
                                                  null,
                                                  null,
                                                  cantidadPendiente,
                                                  ggclipr_cod,
                                                  f_ped,
                                                  galotes_min_f_cad,
                                                  paramSGA_EXTRAER_F_CAD_TRATAR);
        }

        /// <summary>
        /// Keeps the last numeroCaracteres characters behind "...". For example, an 18-character
        /// code with 14 gives "..." followed by characters 5 to 18. A shorter code is returned
        /// whole, an equal length still gets the "..." prefix, and null or empty gives null.
        /// </summary>
        private string AcortarCodigoPale(string codigoPale, int numeroCaracteres)
        {
            if (string.IsNullOrEmpty(codigoPale))
                return null;
            else
            {
                if (numeroCaracteres > codigoPale.Length)
                    return codigoPale;
                else
                {
                    return "..." + codigoPale.Substring(codigoPale.Length - numeroCaracteres);
                }
            }
        }

        #region Eventos de los controles

        /// <summary>
        /// A second scan validation happens here, with stricter rules. Then comes an optional bulto
        /// choice, the extraction task, a copy-back of the delivery note values and a check of the
        /// remaining quantity. Any exception is shown as a message and the form stays open.
        /// </summary>
        private void btnExtraer_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the pallet code stored under key "00" in the scanned box; it is null or
                // empty when the scan had no such value.
                string codigoPale = (string)textoPale.ObtenerValorClave("00");

                // Properties cannot be passed by ref in C#, so the delivery note values are copied
                // into locals. The task lambda passes those locals to ExtraerCompleto and they are
                // written back afterwards.
                var v_ggalbtip_cod = this.Ggalbtip_cod;
                var v_n_albaran = this.N_albaran;
                var v_n_lin = N_lin;

                if (!string.IsNullOrEmpty(codigoPale))
                {
                    string v_ggclasif_cod;
                    // The client's classification for the SGA_EXPED_GGCLATIP_NO_FCAD type is
                    // looked up only when that parameter is set; otherwise it stays null.
                    if (!string.IsNullOrEmpty(paramSGA_EXPED_GGCLATIP_NO_FCAD))
                        v_ggclasif_cod = conector.Ejecutar(contexto => contexto.Global.GGCLICLASI_GGCLASIF(
                                                                       Empresa.Grupo.Codigo,
                                                                       "V",
                                                                       ggclipr_cod,
                                                                       paramSGA_EXPED_GGCLATIP_NO_FCAD));
                    else
                        v_ggclasif_cod = null;

                    Trace.WriteLine(string.Format("GGCLASIF_COD = {0}", v_ggclasif_cod));

                    // The pallet must be an active box, must be being extracted as a complete
                    // pallet for this article and warehouse, and must not already be in shipping.
                    // When SGA_EXPED_COMP_PRIORIZA_FCAD is "S", it must also be one of the current
                    // proposals or the client's classification must equal
                    // SGA_EXPED_GGCLASIF_NO_FCAD. "N" adds no check, and any other value rejects
                    // every pallet. The && chain stops the database calls at the first failing
                    // test.
                    bool existePale = conector.Ejecutar(contexto =>
                                            contexto.Rf_sga_pkg.EXISTE_CAJA_ACTIVA_SN(Empresa.Grupo.Codigo, codigoPale) == "S" &&
                                            contexto.Rf_sga_pkg.EXTRAYENDO_COMPLETO_SN(Empresa.Grupo.Codigo,
                                                                                        codigoPale,
                                                                                        articulo.Codigo,
                                                                                        almacen.Codigo) == "S" &&
                                            contexto.Rf_sga_pkg.DIME_ESTA_EN_EXPEDICION_SN(Empresa.Grupo.Codigo,
                                                                                            Empresa.Codigo,
                                                                                            codigoPale) == "N" &&
                                           (paramSGA_EXPED_COMP_PRIORIZA_FCAD == "S" && (ObtenerPales(contexto, Empresa, articulo, almacen, cantidadPendiente).Any(pale => pale.CodigoPaleLargo == codigoPale) ||
                                                                                         paramSGA_EXPED_COMP_PRIORIZA_FCAD == "S" && v_ggclasif_cod == paramSGA_EXPED_GGCLASIF_NO_FCAD) ||
                                            paramSGA_EXPED_COMP_PRIORIZA_FCAD == "N"));

                    if (existePale == false)
                    {
                        CuadroMensaje.Abrir(this, "No es un palé válido");
                        return;
                    }
                }
                else
                {
                    CuadroMensaje.Abrir(this, "Introduzca un código de palé");
                    return;
                }

                // A bulto is offered only in "NO_AUT" mode. For example, "NO_AUT" with "SP" asks
                // the user, "NO_AUT" with "SS" always creates one, and any other mode leaves
                // confirmarBulto false.
                bool confirmarBulto = false;
                if (paramSGA_V_MODO_BULTO_AUT_PALE_COMP == "NO_AUT")
                {
                    if (paramSGA_BULTO_COMP_NOAUT_CONFIRMAR == "SP")
                    {
                        var resultConfirmBulto = CuadroMensaje.Abrir(this, "¿Desea crear bulto?", BotonCuadroMensaje.YesNo);
                        confirmarBulto = resultConfirmBulto == DialogResult.Yes;
                    }
                    else if (paramSGA_BULTO_COMP_NOAUT_CONFIRMAR == "SS")
                        confirmarBulto = true;
                }

                String gvpalletip_cod;
                int? n_bulto;

                if (confirmarBulto)
                {
                    // Lists the bultos that already exist for this order line and the current
                    // delivery note, in both units. Their box codes are shortened to 14 characters
                    // for display.
                    var bultos = conector.Ejecutar(contexto => UtilidadesRf_sga_pkg.DAME_BULTOS(
                                                              contexto.Rf_sga_pkg,
                                                              UtilidadesContexto.ObtenerConversor(
                                                              contexto,
                                                              Empresa.Grupo,
                                                              lineaPedido.Articulo,
                                                              lineaPedido.Articulo.PrimeraUnidad,
                                                              paramSGA_GAUNITIP_VISUAL),
                                                              UtilidadesContexto.ObtenerConversor(
                                                              contexto,
                                                              Empresa.Grupo,
                                                              lineaPedido.Articulo,
                                                              lineaPedido.Articulo.SegundaUnidad,
                                                              paramSGA_GAUNITIP_VISUAL),
                                                              Empresa.Grupo.Codigo,
                                                              Empresa.Codigo,
                                                              "V",
                                                              pedido.Tipo,
                                                              pedido.Numero,
                                                              lineaPedido.Numero,
                                                              Ggalbtip_cod,
                                                              N_albaran).Select(r => new FormularioSeleccionBulto.Bulto(
                                                                                                            r.N_BULTO,
                                                                                                            r.GVPALLETIP_COD,
                                                                                                            r.GACAJA_COD,
                                                                                                            AcortarCodigoPale(r.GACAJA_COD, 14),
                                                                                                            r.C_UNI1,
                                                                                                            r.GGALBTIP_COD,
                                                                                                            r.N_ALBARAN)).ToArray());

                    gvpalletip_cod = null;
                    n_bulto = null;

                    // The selection form returns the pallet type and bulto number through ref.
                    // Cancel ends the click without extracting anything.
                    var resultadoBulto = FormularioSeleccionBulto.Abrir(Icono, conector, Empresa, bultos, pedido, lineaPedido, ref gvpalletip_cod, ref n_bulto);
                    if (resultadoBulto == DialogResult.Cancel)
                        return;

                    // If either the type or the number is missing, the type comes from
                    // SGA_PALLETIP_PICKING_DEF when that is set. Otherwise the user picks from the
                    // types listed for SGA_PALLETIP_PICKING. Only this second path clears n_bulto,
                    // and closing that picker without OK aborts the extraction.
                    if (string.IsNullOrEmpty(gvpalletip_cod) || n_bulto.HasValue == false)
                    {
                        if (!string.IsNullOrEmpty(paramSGA_PALLETIP_PICKING_DEF))
                            gvpalletip_cod = paramSGA_PALLETIP_PICKING_DEF;
                        else
                        {
                            var tiposBulto = conector.Ejecutar(contexto =>
                            {
                                return contexto.Rf_sga_pkg.SGA_DAME_TIPOS_BULTO(paramSGA_PALLETIP_PICKING).Select(r => new TipoBulto(r.COD, r.DESCRIP)).ToArray();
                            });

                            TipoBulto tipoBulto;
                            if (FormularioTipoBulto.Abrir(tiposBulto, out tipoBulto) != DialogResult.OK)
                                return;

                            gvpalletip_cod = tipoBulto.Codigo;
                            n_bulto = null;
                        }
                    }
                }
                else
                {
                    // With no bulto, both the pallet type and the bulto number go to the
                    // confirmation as null.
                    gvpalletip_cod = null;
                    n_bulto = null;
                }

                // The extraction runs as a Tarea with no progress display. The lambda captures the
                // local copies, which ExtraerCompleto updates by ref.
                var tarea = Tarea.CrearTarea("Extrayendo", notificador =>
                {
                    this.ExtraerCompleto(codigoPale, ref v_ggalbtip_cod, ref v_n_albaran, ref v_n_lin, gvpalletip_cod, n_bulto);
                });

                Rf.ProgresoTarea.Ejecutar(tarea, mostrarProgreso: false);

                // The updated delivery note values are copied back to the properties only after
                // the task has run, so the next extraction continues on the same note.
                Ggalbtip_cod = v_ggalbtip_cod;
                N_albaran = v_n_albaran;
                N_lin = v_n_lin;

                // Adds up the first-unit quantities still available for extraction for this line,
                // limited to the pending quantity. Null quantities count as 0.
                var cant = conector.Ejecutar(contexto =>
                     UtilidadesRf_sga_pkg.DAME_DATOS_EXTRACCION_CAJAS(
                        contexto.Rf_sga_pkg,
                        UtilidadesContexto.ObtenerConversor(
                            contexto,
                            Empresa.Grupo,
                            lineaPedido.Articulo,
                            lineaPedido.Articulo.PrimeraUnidad,
                            paramSGA_GAUNITIP_VISUAL),
                            Empresa.Grupo.Codigo,
                            lineaPedido.Articulo.Codigo,
                            lineaPedido.Almacen.Codigo,
                            null,
                            null,
                            (decimal)cantidadPendiente,
                            null,
                            Empresa.Codigo,
                            "V",
                            ggclipr_cod,
                            f_ped,
                            galotes_min_f_cad,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            paramSGA_EXTRAER_F_CAD_TRATAR,
                            null,
                            null,
                            null).Select(r => r.C_UNI1.GetValueOrDefault()).Sum()
                );

                // Setting DialogResult on a modal form closes it once the handler returns, so the
                // refresh and focus below still run first.
                if (cant == 0)
                {
                    this.DialogResult = DialogResult.OK;
                }

                // Clears the box and reloads the grid, so the user can scan the next pallet while
                // the dialog stays open.
                textoPale.Clear();

                RefrescarPantalla(false);

                textoPale.Focus();
            }
            catch (Exception ex)
            {
                // This also shows the PREGUNTA_REAPROVISIONAR_PICKING message raised by
                // ExtraerCompleto, whose text reaches the user as is.
                CuadroMensaje.Abrir(this, String.Format("Se ha producido un error en la extracción de completo:\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Se llama a este procedimiento cuando se harán las updates para extraer el completo
        /// </summary>
        protected virtual void ExtraerCompleto(string codigoPale, ref string ggalbtip_cod, ref int? n_albaran, ref string n_lin, string gvpalletip_cod, int? n_bulto)
        {
            // C# lambdas cannot capture ref parameters, so the values are copied into locals that
            // the Ejecutar lambda can change. They are written back at the end.
            var ggalbtip_codTemp = ggalbtip_cod;
            var n_albaranTemp = n_albaran;
            var n_linTemp = n_lin;

            conector.Ejecutar(contexto =>
            {
                // Database work is done only for an order line. On the preparation-list path the
                // call runs an empty body, and the ref values and the pending quantity come back
                // unchanged.
                if (pedido != null && lineaPedido != null)
                {
                    var msjErr = "";

                    DateTime? fechaMovil = null;
                    // Called with the current delivery note and the pallet before the
                    // confirmation; fechaMovil starts null and is passed by ref.
                    contexto.Gamovilotcaja_pkg.CAMBIA_GAMOVICAJA_GAMOVI_F_MOV(Empresa.Grupo.Codigo,
                                                                              Empresa.Codigo,
                                                                              "V",
                                                                              ggalbtip_codTemp,
                                                                              n_albaranTemp,
                                                                              ref fechaMovil,
                                                                              codigoPale);

                    // Converters for the first and the second unit of the article, both based on
                    // the visual unit parameter, so the procedure wrappers can convert quantities.
                    var conversorUnidadesArticulo = Dalrazo.Datos.UtilidadesContexto.ObtenerConversor(
                                                    contexto,
                                                    Empresa.Grupo,
                                                    lineaPedido.Articulo,
                                                    lineaPedido.Articulo.PrimeraUnidad,
                                                    paramSGA_GAUNITIP_VISUAL);

                    var conversorUnidadesArticulo_2 = Dalrazo.Datos.UtilidadesContexto.ObtenerConversor(
                                                    contexto,
                                                    Empresa.Grupo,
                                                    lineaPedido.Articulo,
                                                    lineaPedido.Articulo.SegundaUnidad,
                                                    paramSGA_GAUNITIP_VISUAL);

                    //RF_SGA_PKG.CONFIRMA_GACAJACONT
                    UtilidadesRf_sga_pkg.CONFIRMA_GACAJACONT(
                       contexto.Rf_sga_pkg,
                       conversorUnidadesArticulo,
                       conversorUnidadesArticulo_2,
                       Empresa.Grupo.Codigo,
                       Empresa.Codigo,
                       "V",
                       null,
                       null,
                       null,
                       pedido.Tipo,
                       pedido.Numero,
                       lineaPedido.Numero,
                       codigoPale,
                       null,
                       null,
                       ref ggalbtip_codTemp,
                       ref n_albaranTemp,
                       ref n_linTemp,
                       gvpalletip_cod,
                       n_bulto,
                       ggclipr_cod,
                       null,
                       galotes_min_f_cad,
                       null,
                       null,
                       null,
                       paramSGA_EXTRAER_F_CAD_TRATAR,
                       null,
                       null,
                       null,
                       out msjErr);

                    // Only this message is turned into an exception, which stops the extraction
                    // and reaches the user through btnExtraer_Click's catch. Any other msjErr text
                    // is not checked here.
                    if (msjErr == "PREGUNTA_REAPROVISIONAR_PICKING")
                    {
                        throw new Exception(msjErr);
                    }

                    decimal? cantPendiente1;
                    decimal? cantPendiente2;

                    // Reads the line's pending quantities again after the confirmation, so that
                    // the next refresh and proposal use the updated amount.
                    Dalrazo.Datos.UtilidadesCs_accspy_pkg.GGPEDLIN_DAME_CANT_PEND(
                        contexto.Cs_accspy_pkg,
                        conversorUnidadesArticulo,
                        conversorUnidadesArticulo_2,
                        Empresa.Grupo.Codigo,
                        Empresa.Codigo,
                        "V",
                        pedido.Tipo,
                        pedido.Numero,
                        lineaPedido.Numero,
                        out cantPendiente1,
                        out cantPendiente2);

                    // Value throws if the procedure returns no first-unit quantity, and that
                    // failure reaches btnExtraer_Click's catch.
                    cantidadPendiente = new Cantidad(cantPendiente1.Value);
                    cantidadPendiente2 = cantPendiente2;
                }
            });

            // The caller's variables change only after the database call has returned without
            // throwing.
            ggalbtip_cod = ggalbtip_codTemp;
            n_albaran = n_albaranTemp;
            n_lin = n_linTemp;
        }

        /// <summary>
        /// Runs when focus leaves the pallet box, including before btnExtraer is clicked.
        /// botonConsulta sets CausesValidation to false, so the pallet query can still be opened
        /// while the box holds an invalid scan.
        /// </summary>
        private void textoCaja_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string codigoPale = (string)textoPale.ObtenerValorClave("00");
            // A scan with no value under key "00" blocks the focus change straight away.
            bool ok = codigoPale != null;

            if (!ok)
            {
                CuadroMensaje.Abrir(this, "La etiqueta leída no identifica un SSCC.");
                e.Cancel = true;
            }
            else
            {
                // This parameter is read again on every validation and defaults to "N". With "S"
                // the scan must match a proposed pallet; otherwise the only check is that the box
                // is active.
                string v_ModificaPropuesta = conector.Ejecutar(p_contexto => Datos.Entidades.UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "SGA_EXPED_COMP_OBLIGA_PROPUEST", Empresa, "N").Valor);
                if (v_ModificaPropuesta == "S")
                {
                    // The binding source holds the list that RefrescarPantalla stored, so the
                    // check uses the proposals on screen and does not query again.
                    var bindingSource = this.palesPorUbicacionBindingSource.DataSource as IEnumerable<PalesPorUbicacion>;
                    // SingleOrDefault throws if the grid holds the same pallet code twice. The scan
                    // is the full code, so it is compared with CodigoPaleLargo, not the shortened
                    // CodigoPale shown in the grid.
                    var paleEncontrada = bindingSource.SingleOrDefault(p_pale =>
                    {
                        return p_pale.CodigoPaleLargo == codigoPale;
                    });

                    // A code that is not in the proposals keeps focus in the box, so extraction
                    // cannot go ahead with it.
                    if (paleEncontrada == null)
                    {
                        CuadroMensaje.Abrir(this, "La etiqueta leída no identifica un SSCC propuesto.");
                        e.Cancel = true;
                    }
                }
                else
                {
                    // The box must be active; when it is not, Cancel keeps focus in the box after
                    // the message.
                    ok = conector.Ejecutar(contexto => contexto.Rf_sga_pkg.EXISTE_CAJA_ACTIVA_SN(Empresa.Grupo.Codigo, codigoPale) == "S");

                    if (!ok)
                        CuadroMensaje.Abrir(this, "No es un SSCC activo.");

                    e.Cancel = !ok;
                }
            }
        }

        /// <summary>
        /// Exposes the pending quantity as it stands after the last extraction.
        /// </summary>
        public Cantidad CantidadPendiente
        {
            get { return cantidadPendiente; }
        }

        #endregion

        /// <summary>
        /// Lists pallets for consultation only; nothing is selected or extracted from this list.
        /// </summary>
        private void botonConsulta_Click(object sender, EventArgs e)
        {
            // Calls the full overload with no lot, location or quantity limit and with the
            // criterion "PRIMERA". The list can therefore differ from the proposals in the grid.
            var cajas = conector.Ejecutar(p_contexto => PalesPorUbicacion.ObtenerPales(p_contexto, Empresa, articulo, almacen, null, null, null, ggclipr_cod, f_ped, galotes_min_f_cad, "PRIMERA", paramSGA_EXTRAER_F_CAD_TRATAR));

            // Shows a read-only list with no search field, with the pallet, location and quantity
            // columns, the quantity aligned right.
            UtilidadesListaDeValores.Mostrar(
                UtilidadesListaDeValores.ListaDeValores(cajas)
                    .Titulo("Consulta de pales")
                    .SinCampoBusqueda()
                    .Columna(x => x.Selector(p_pale => p_pale.CodigoPale).Titulo("Palé").Ancho(40, UnidadAncho.Pixel))
                    .Columna(x => x.Selector(p_pale => p_pale.CodigoUbicacion).Titulo("Ubicación").Ancho(40, UnidadAncho.Pixel))
                    .Columna(x => x.Selector(p_pale => p_pale.Cantidad).Titulo("Cant.").Ancho(20, UnidadAncho.Pixel).Alineacion(AlineacionColumna.Derecha)), conector.Conexion);
        }

    }
}
