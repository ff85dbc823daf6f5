/*
 * Drives the shipping screen for sales orders on top of the shared order-preparation form. The
 * constructor reads the company parameters once and caches them. Each order line is coloured by
 * available stock, and the operator breaks a line down through a dialog that may switch the
 * current delivery note. Confirmar asks the database to generate the note, then optionally prints
 * package labels. For a note held in the form's state it also runs a custom post-confirmation
 * procedure and prints the note, then tries to e-mail it as a PDF, and may mark the remaining
 * lines as historical.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Impresion;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;
using Dalrazo.Rf.Expedicion;
using Dalrazo.Rf.PreparacionAlbaran;
using Dalrazo.Windows.Forms;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Names every parameter the code below reads; each name appears in an ObtenerParametroDalrazo
    /// call in the constructor or in the line, confirmation, printing or e-mail methods.
    /// </summary>
    [ParametrosNecesariosAttribute(new String[] {
        "PDA_UNIDAD2_SN",
        "PDA_EXPEDICION_NO_DISPO_SN",
        "PDA_REALIZAR_PICKING_SN",
        "PDA_PREGUNTA_GGPEDLIN_HIST_SN",
        "PDA_ALBARANES_OPCION",
        "PDA_ALBARANES_IMPRESORA",
        "PDA_ETIQUETAS_ALB_OPCION",
        "PDA_ETIQUETAS_ALB_IMPRESORA",
        "SGA_IMPRIMIR_ALB_CONFIRMAR",
        "SGA_IMPRIMIR_ETI_CONFIRMAR",
        "DALRAZO_EMAIL_PATH",
        "SGA_ALBARANES_USRTMENSA_ERR",
        "SGA_ENVIAR_ALB_CONFIRMAR",
        "SGA_GGALBCAB_GGESTADO_EXPED",
        "PDA_GGCLIPR_OBSTIP",
    })]
    public class FormularioExpedicion : FormularioPreparacionAlbaran
    {
        // Picking strategy handed to FormularioDesglosePedido in AbrirDesglosePedido; the
        // four-argument constructor fills it with a new ExtraccionPickingNueva.
        public IExtraccionPicking ExtraccionPicking { get; private set; }

        // Flags cached by the constructor; each is true only when the stored parameter value is
        // exactly "S", so "N", an empty value or any other text reads as false.
        private Boolean paramPDA_UNIDAD2_SN = false;
        private Boolean paramPDA_EXPEDICION_NO_DISPO_SN = false;
        private Boolean paramPDA_PREGUNTA_GGPEDLIN_HIST_SN = false;
        // Delivery-note state hidden by ObtenerAlbaranesPedido; when null or empty, no note is
        // filtered out.
        private String paramSGA_GGALBCAB_GGESTADO_EXPED = null;
        // Observation type passed to DAME_OBSER_PEDIDO when an order is validated.
        private String paramPDA_GGCLIPR_OBSTIP = null;

        // InitializeComponent sets this component's Formato to "SGA_EXPED".
        private Dalrazo.Windows.Forms.Prompts prompts;

        // Designer container; Dispose releases it when it is not null.
        private System.ComponentModel.IContainer components = null;

        // Builds only the controls; it reads no parameters and leaves ExtraccionPicking null, so
        // the parameter flags keep their false/null defaults.
        private FormularioExpedicion()
        {
            InitializeComponent();

        }

        // Chains to the main constructor with a new ExtraccionPickingNueva as the picking
        // strategy.
        public FormularioExpedicion(String nombre, Image icono, IConector conector, IEmpresa empresa)
            : this(nombre, icono, conector, empresa, new ExtraccionPickingNueva())
        { }

        // Reads all five cached parameters in a single Conector.Ejecutar call into an anonymous
        // object, then copies them into the fields so later methods avoid a database round trip
        // for these values.
        public FormularioExpedicion(String nombre, Image icono, IConector conector, IEmpresa empresa, IExtraccionPicking extraccionPicking)
            : base(nombre, icono, conector, empresa)
        {
            InitializeComponent();

            // Cargar parámetros
            var parametros = Conector.Ejecutar(contexto => new
                                                     {
                                                         PDA_UNIDAD2_SN = contexto.ObtenerParametroDalrazo("PDA_UNIDAD2_SN", empresa).Valor == "S",
                                                         PDA_EXPEDICION_NO_DISPO_SN = contexto.ObtenerParametroDalrazo("PDA_EXPEDICION_NO_DISPO_SN", empresa).Valor == "S",
                                                         PDA_PREGUNTA_GGPEDLIN_HIST_SN = contexto.ObtenerParametroDalrazo("PDA_PREGUNTA_GGPEDLIN_HIST_SN", empresa).Valor == "S",
                                                         SGA_GGALBCAB_GGESTADO_EXPED = contexto.ObtenerParametroDalrazo("SGA_GGALBCAB_GGESTADO_EXPED", empresa).Valor,
                                                         PDA_GGCLIPR_OBSTIP = contexto.ObtenerParametroDalrazo("PDA_GGCLIPR_OBSTIP", empresa).Valor,
                                                     });

            paramPDA_UNIDAD2_SN = parametros.PDA_UNIDAD2_SN;
            paramPDA_EXPEDICION_NO_DISPO_SN = parametros.PDA_EXPEDICION_NO_DISPO_SN;
            paramPDA_PREGUNTA_GGPEDLIN_HIST_SN = parametros.PDA_PREGUNTA_GGPEDLIN_HIST_SN;
            paramSGA_GGALBCAB_GGESTADO_EXPED = parametros.SGA_GGALBCAB_GGESTADO_EXPED;
            paramPDA_GGCLIPR_OBSTIP = parametros.PDA_GGCLIPR_OBSTIP;

            ExtraccionPicking = extraccionPicking;

            // Los albaranes ya están automáticamente generados
            Opciones.PermitirAlbaranNuevo = false;

        }

        // Loads the order as a sales order; PrepararLinea also uses this to reload the order after
        // a breakdown.
        protected override IPedido ObtenerPedido(string tipo, int numeroPedido)
        {
            return PedidoVenta.Obtener(Conector, Empresa, tipo, numeroPedido);
        }

        // Handles an order with no pending lines. If the database says it is not fully served,
        // shows the history error and resets. Otherwise it asks whether to confirm it, and only a
        // Yes with a delivery note successfully checked and selected loads the order and runs
        // Confirmar. Every path ends with NuevoPedido, so the form is always left ready for a new
        // order.
        protected override Boolean ConPedidoSinLineasPendientes(IPedido pedido)
        {
            // "S" from DIME_SI_TOTALMENTE_SERVIDO_SN means fully served; any other answer takes
            // the error branch.
            var totalmenteServido = Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DIME_SI_TOTALMENTE_SERVIDO_SN(Empresa.Grupo.Codigo, Empresa.Codigo, "V", pedido.Tipo, pedido.Numero) == "S");
            if (!totalmenteServido)
            {
                CuadroMensaje.Abrir(this, Mensajes.ErrorPedidoHistorico);
                NuevoPedido();
                return false;
            }

            var resultado = CuadroMensaje.Abrir(this, String.Format(Mensajes.PreguntarPedidoSinConfirmar, pedido.Tipo, pedido.Numero), BotonCuadroMensaje.YesNo);
            if (resultado == DialogResult.Yes)
            {
                if (ComprobarYSeleccionarAlbaran(pedido))
                {
                    CambiarPedido(pedido);

                    Confirmar();
                    NuevoPedido();
                    return true;
                }
                else
                {
                    NuevoPedido();
                    return false;
                }
            }
            else
            {
                NuevoPedido();
                return false;
            }
        }

        // Colours a line only for sales-order lines and only when PDA_EXPEDICION_NO_DISPO_SN is
        // on; otherwise the base colour is used. For example, available 0 gives red, available 5
        // with pending 4 and prepared 3 gives yellow because 5 < 7, and available 10 for the same
        // line gives transparent.
        protected override System.Drawing.Color ObtenerColorLinea(Dalrazo.Rf.ILineaPedido p_lineaPedido)
        {
            var linea = p_lineaPedido as LineaPedidoVenta;
            if (linea == null || !paramPDA_EXPEDICION_NO_DISPO_SN)
                return base.ObtenerColorLinea(p_lineaPedido);

            Color colorNoDispo = Color.FromArgb(234, 86, 86);
            Color colorFaltan = Color.FromArgb(0xFF, 0xD8, 0x00);
            Color colorPreasignado = Color.FromArgb(215, 255, 142);

            // Zero or negative availability is checked first, so a line with nothing available is
            // red even when nothing is pending.
            if (linea.CantidadDisponible <= 0)
                return colorNoDispo;

            if (linea.CantidadDisponible < linea.CantidadPendiente + linea.CantidadPreparada)
                return colorFaltan;

            return Color.Transparent;
        }

        // Opens the location detail dialog; the second-unit input is enabled only when
        // PDA_UNIDAD2_SN is on and the article has a non-empty second unit.
        private DialogResult AbrirDetalleUbicaciones(Articulo articulo, Dalrazo.Datos.Entidades.Almacen almacen, Cantidad cantidadPendiente, Cantidad? cantidadPendiente2, IdentificadorAplicacion[] identificadoresAplicacion, ref DetalleUbicaciones detalles)
        {
            return FormularioExpedicionDetalleUbicaciones.Abrir(Conector, Icono, articulo, cantidadPendiente, cantidadPendiente2, ref detalles, paramPDA_UNIDAD2_SN && !String.IsNullOrEmpty(articulo.SegundaUnidad), identificadoresAplicacion);
        }

        // Prepares one line and returns true only when the dialog ends with OK.
        protected override Boolean PrepararLinea(ILineaPedido lineaPedido)
        {

            var permitirDesglosar = true;
            if (permitirDesglosar)
            {
                var cantidadPendiente = lineaPedido.CantidadPendiente;

                // Si el parámetro PDA_REALIZAR_PICKING_SN está desactivado, no permitimos ir al detalle de ubicaciones
                // para sacar material de otro almacén.
                var permitirIrAOtroAlmacen = Conector.Ejecutar(contexto =>
                                                contexto.ObtenerParametroDalrazo("PDA_REALIZAR_PICKING_SN", Empresa).Valor == "S");

                DialogResult resultado;
                if (permitirIrAOtroAlmacen)
                {
                    // With picking allowed, the per-warehouse breakdown is used and may draw stock
                    // from the line's warehouse through ExtraccionPicking; without it, the
                    // complete-order breakdown is used instead.
                    resultado = AbrirDesglosePedido(Pedido, lineaPedido, lineaPedido.Articulo, lineaPedido.Almacen, ref cantidadPendiente);
                }
                else
                    resultado = AbrirDesglosePedidoCompleto(Pedido, lineaPedido, lineaPedido.Articulo, ref cantidadPendiente);

                // Recargar el pedido
                var pedidoActualizado = ObtenerPedido(Pedido.Tipo, Pedido.Numero);
                CambiarPedido(pedidoActualizado);
                return resultado == DialogResult.OK;
            }
            else
            {
                // Edits a copy of the location details and stores it on the line only when the
                // dialog returns OK, leaving the line unchanged on cancel.
                var detalles = lineaPedido.DetalleUbicaciones;
                var resultado2 = AbrirDetalleUbicaciones(lineaPedido.Articulo,
                                                        lineaPedido.Almacen,
                                                        lineaPedido.CantidadPendiente,
                                                        lineaPedido.CantidadPendiente2,
                                                        null,
                                                        ref detalles) == DialogResult.OK;
                if (resultado2)
                    // Actualizar detalles si se ha confirmado
                    ((LineaPedido)lineaPedido).DetalleUbicaciones = detalles;

                return resultado2;
            }
        }

        // Ignores the application identifiers and prepares the line exactly as the single-argument
        // overload does.
        protected override Boolean PrepararLinea(Dalrazo.Rf.ILineaPedido lineaPedido, IdentificadorAplicacion[] identificadoresAplicacion)
        {
            return PrepararLinea(lineaPedido);
        }

        // Passes the current delivery note by reference; the dialog may choose or create another
        // one, and CambiarAlbaran applies whatever comes back, whatever the dialog result.
        protected virtual DialogResult AbrirDesglosePedido(IPedido pedido, ILineaPedido linea, Articulo articulo, Dalrazo.Datos.Entidades.Almacen almacen, ref Cantidad cantidadPendiente)
        {
            var ggalbtip_cod = Ggalbtip_cod;
            var n_albaran = N_albaran;
            var resultado = FormularioDesglosePedido.Abrir(Conector, Empresa, this.Icono, pedido, linea, articulo,
                                                           cantidadPendiente, almacen, ref ggalbtip_cod, ref n_albaran, ExtraccionPicking);

            CambiarAlbaran(ggalbtip_cod, n_albaran);
            return resultado;
        }

        // Same as AbrirDesglosePedido but uses the complete-order dialog, which receives the
        // pending quantity by reference and the line's own warehouse.
        protected virtual DialogResult AbrirDesglosePedidoCompleto(IPedido pedido, ILineaPedido linea, Articulo articulo, ref Cantidad cantidadPendiente)
        {
            var ggalbtip_cod = Ggalbtip_cod;
            var n_albaran = N_albaran;
            var resultado = FormDesglosePedidoCompleto.Abrir(Conector, Empresa, this.Icono, pedido, linea, articulo,
                ref cantidadPendiente, linea.Almacen, ref ggalbtip_cod, ref n_albaran);

            CambiarAlbaran(ggalbtip_cod, n_albaran);
            return resultado;
        }

        // Only a prepared quantity strictly above the available one fails: 10 against 10 passes,
        // 10.5 against 10 fails with a message built from both values.
        protected override Boolean ValidarCantidadPreparada(Cantidad cantidadPreparada, Cantidad cantidadDisponible, String unidad, out String mensaje)
        {
            if (cantidadPreparada > cantidadDisponible)
            {
                mensaje = String.Format(Mensajes.ErrorCantidadPreparadaSuperaDisponible, cantidadPreparada, cantidadDisponible, Environment.NewLine);
                return false;
            }
            else
            {
                mensaje = null;
                return true;
            }
        }

        // Shows the order's observations of the configured type before the base validation runs,
        // so they appear even if that validation then rejects the order.
        protected override Boolean ValidarPedido(string tipo, int numero, out string mensaje)
        {
            var obser = Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_OBSER_PEDIDO(Empresa.Grupo.Codigo
                                                                                                , Empresa.Codigo
                                                                                                , "V"
                                                                                                , tipo
                                                                                                , numero
                                                                                                , paramPDA_GGCLIPR_OBSTIP));
            if (!String.IsNullOrEmpty(obser))
                CuadroMensaje.Abrir(this, obser, BotonCuadroMensaje.Ok);

            return base.ValidarPedido(tipo, numero, out mensaje);
        }

        // Confirms the order. After the user agrees, the database generates the delivery note and
        // the form switches to it. Then the hook ConfirmarConAlbaran may stop the process. Label
        // printing, the post-confirmation procedure with note printing, e-mail sending and the
        // historical-lines question follow in that order.
        protected override Boolean Confirmar()
        {
            var resultado = CuadroMensaje.Abrir(this
                , "¿Está seguro que desea generar el albarán?", BotonCuadroMensaje.YesNo);
            if (resultado == DialogResult.No)
            {
                return false;
            }

            // Generación del albarán
            var res = Conector.Ejecutar(contexto =>
                                        {
                                            var ggalbtip = Ggalbtip_cod;
                                            var nalbaran = N_albaran;
                                            String mensajeInfo;
                                            contexto.Rf_sga_pkg.GGPEDLCAJA_CONFIRMA(Empresa.Grupo.Codigo, Empresa.Codigo, "V", Pedido.Tipo, Pedido.Numero,
                                                                                    ref ggalbtip, ref nalbaran, out mensajeInfo);
                                            return new {ggalbtip, nalbaran, mensajeInfo};
                                        });
            CambiarAlbaran(res.ggalbtip, res.nalbaran);

            // A partir de aquí continuamos con la confirmación, aunque no se haya generado el albarán...
            var ok = ConfirmarConAlbaran();
            // A false result from the hook returns before the info message, labels, printing or
            // e-mail.
            if (!ok)
                return false;

            if (!String.IsNullOrEmpty(res.mensajeInfo))
                CuadroMensaje.Abrir(this, res.mensajeInfo);

            // Ofrecer la impresión de la etiquetas de los bultos
            var bultosPdtesImp = Conector.Ejecutar(contexto => contexto.Rf_sga_pkg.SGA_DAME_BULTOS_PDTES_IMP(Empresa.Grupo.Codigo, Empresa.Codigo, "V", Pedido.Tipo, Pedido.Numero).Select(r => new BultoPendienteImpresion(r.GGALBTIP_COD, r.N_ALBARAN.Value, r.N_BULTO.Value)).ToArray());
            if (bultosPdtesImp.Any())
            {
                var imprimirEtiquetaConfirmar = Conector.Ejecutar(contexto => contexto.ObtenerParametroDalrazo("SGA_IMPRIMIR_ETI_CONFIRMAR", Empresa).Valor);
                // "P" asks the user once for all packages, "S" prints without asking, and any
                // other value skips label printing.
                var imprimirEtiqueta = (imprimirEtiquetaConfirmar == "P") ? CuadroMensaje.Abrir(this, "¿Desea imprimir las etiquetas de los bultos?", BotonCuadroMensaje.YesNo) == DialogResult.Yes : imprimirEtiquetaConfirmar == "S";
                if (imprimirEtiqueta)
                {
                    // ComparadorBultos treats packages of the same note type and number as equal,
                    // so several packages of one note give a single label print; the label
                    // parameters also cover a whole note, not one package.
                    foreach (var bulto in bultosPdtesImp.Distinct(new ComparadorBultos()))
                        Conector.Ejecutar(contexto => ImprimirEtiqueta(contexto, Empresa, bulto));
                }
            }

            // Si hay que generar albarán, significa que es un albarán manual, que no existe en la tabla de albaranes pendientes...
            if (!String.IsNullOrEmpty(Ggalbtip_cod) && N_albaran.HasValue)
            {
                // Runs the custom CONFIRMA_ENTREGA / POST_CTI procedure; a non-empty error output
                // is thrown inside Ejecutar, so the generated-note message and the note printing
                // below are not reached.
                Conector.Ejecutar(contexto =>
                {
                    var pEmpgrupoCod = contexto.CrearParametroAlfanumerico("P_EMPGRUPO_COD", Empresa.Grupo.Codigo);
                    var pEmpCod = contexto.CrearParametroAlfanumerico("P_EMP_COD", Empresa.Codigo);
                    var pTipVc = contexto.CrearParametroAlfanumerico("P_TIP_VC", "V");
                    var pGgalbtipCod = contexto.CrearParametroAlfanumerico("P_GGALBTIP_COD", Ggalbtip_cod);
                    var pNAlbaran = contexto.CrearParametroNumerico("P_N_ALBARAN", N_albaran);
                    var pMensajeInfo = contexto.CrearParametroAlfanumerico("P_MENSAJE_INFO", DireccionParametro.Salida);
                    var pMensajeError = contexto.CrearParametroAlfanumerico("P_MENSAJE_ERROR", DireccionParametro.Salida);

                    contexto.AMedida("CONFIRMA_ENTREGA", "POST_CTI", new IParametroFuncion[] { pEmpgrupoCod, pEmpCod, pTipVc, pGgalbtipCod, pNAlbaran, pMensajeInfo, pMensajeError });

                    if (!String.IsNullOrEmpty(pMensajeInfo.Valor))
                        CuadroMensaje.Abrir(this, pMensajeInfo.Valor, BotonCuadroMensaje.Ok);
                    if (!String.IsNullOrEmpty(pMensajeError.Valor))
                        throw new Exception(pMensajeError.Valor);
                });

                // Mensaje con el número de albarán generado...
                CuadroMensaje.Abrir(this, String.Format("Se ha generado el albarán {0}/{1}.", Ggalbtip_cod, N_albaran), BotonCuadroMensaje.Ok);

                // Prints to the printer named by PDA_ALBARANES_IMPRESORA, still subject to the
                // SGA_IMPRIMIR_ALB_CONFIRMAR choice inside ImprimirAlbaran.
                Conector.Ejecutar(contexto =>
                {
                    var prAlbaranesImpresora = contexto.ObtenerParametroDalrazo("PDA_ALBARANES_IMPRESORA", Empresa).Valor;
                    var destino = new DestinoImpresora(prAlbaranesImpresora);
                    ImprimirAlbaran(contexto, Empresa, Ggalbtip_cod, N_albaran, destino);
                });
            }

            // Any exception from the e-mail step is discarded, so confirmation still goes on and
            // returns true.
            try
            {
                Conector.Ejecutar(contexto => EnviarAlbaran(contexto, Empresa, Ggalbtip_cod, N_albaran));
            }
            catch
            {
            }

            if (paramPDA_PREGUNTA_GGPEDLIN_HIST_SN)
            {
                // A line counts as pending when its first-unit quantity is above zero, or, with
                // PDA_UNIDAD2_SN on, when its second-unit quantity has a value above zero; for
                // example pending 0 and second-unit pending 2 counts only when the flag is on.
                if (Pedido.Lineas.Any(l => l.CantidadPendiente > 0 || (paramPDA_UNIDAD2_SN && l.CantidadPendiente2.HasValue && l.CantidadPendiente2.Value > 0)))
                {
                    var resultado2 = CuadroMensaje.Abrir(this, "Quedan líneas pendientes de entregar. ¿Desea dejarlas históricas?", BotonCuadroMensaje.YesNo);
                    if (resultado2 == DialogResult.Yes)
                        Conector.Ejecutar(contexto =>
                        {
                            // Marks every line of the order as historical, including lines with
                            // nothing pending.
                            foreach (var l in Pedido.Lineas)
                                contexto.Rf_sga_pkg.PON_GGPEDLIN_HIST_S(Empresa.Grupo.Codigo, Empresa.Codigo, "V", Pedido.Tipo, Pedido.Numero, l.Numero);
                        });
                }
            }

            return true;
        }

        // Extension point called after the note is generated; returning false stops Confirmar
        // before printing and sending.
        protected virtual Boolean ConfirmarConAlbaran()
        {
            return true;
        }

        // Identifies one package by note type, note number and package number, as returned by
        // SGA_DAME_BULTOS_PDTES_IMP.
        private sealed class BultoPendienteImpresion
        {
            public String Ggalbtip_cod { get; private set; }
            public Int32 N_albaran { get; private set; }
            public Int32 N_bulto { get; private set; }

            public BultoPendienteImpresion(String ggalbtip_cod, Int32 n_albaran, Int32 n_bulto)
            {
                this.Ggalbtip_cod = ggalbtip_cod;
                this.N_albaran = n_albaran;
                this.N_bulto = n_bulto;
            }
        }

        // Compares only note type and number, ignoring the package number; the hash combines the
        // same two fields, so equal items always hash alike.
        private sealed class ComparadorBultos : IEqualityComparer<BultoPendienteImpresion>
        {
            public bool Equals(BultoPendienteImpresion x, BultoPendienteImpresion y)
            {
                return x.Ggalbtip_cod == y.Ggalbtip_cod && x.N_albaran == y.N_albaran;
            }

            public int GetHashCode(BultoPendienteImpresion obj)
            {
                return obj.Ggalbtip_cod.GetHashCode() ^ obj.N_albaran;
            }
        }

        // Sends the note by e-mail only when SGA_ENVIAR_ALB_CONFIRMAR is "S". The PDF is named
        // from the note type and number inside the DALRAZO_EMAIL_PATH folder, for example type
        // "AV" and number 120 give "AV_120.pdf".
        private void EnviarAlbaran(IContexto contexto, IEmpresa empresa, string ggalbtip_cod, int? n_albaran)
        {
            var sgaEnviarAlbConfirmar = contexto.ObtenerParametroDalrazo("SGA_ENVIAR_ALB_CONFIRMAR", empresa).Valor;

            if (sgaEnviarAlbConfirmar == "S")
            {
                var emailPath = contexto.ObtenerParametroDalrazo("DALRAZO_EMAIL_PATH").Valor;
                var nombreFichero = Path.Combine(emailPath, String.Format("{0}_{1}.pdf", ggalbtip_cod, n_albaran));

                // Borrar el fichero si existía
                File.Delete(nombreFichero);
                // Obtener la plantilla de impresión
                var plantillaImpresion = contexto.ObtenerParametroDalrazo("PDA_ALBARANES_OPCION", empresa).Valor;

                // Registrar el envío por email del albarán
                var email = contexto.Cs_accspy_pkg.GGALBCAB_EMAIL(this.Empresa.Grupo.Codigo, this.Empresa.Codigo, "V", Ggalbtip_cod, N_albaran, plantillaImpresion, nombreFichero, null);

                // Si se ha registrado el envío generamos el documento
                if (email > 0)
                {
                    var destino = new DestinoPdf(nombreFichero);
                    try
                    {
                        // The PDF to send is made whatever SGA_IMPRIMIR_ALB_CONFIRMAR says.
                        ImprimirAlbaran(contexto, empresa, ggalbtip_cod, n_albaran, destino);
                    }
                    finally
                    {
                        // Runs in finally so the messages are sent even when generating the PDF
                        // fails.
                        var sgaAlbaranesUsrtmensaErr = contexto.ObtenerParametroDalrazo("SGA_ALBARANES_USRTMENSA_ERR").Valor;
                        contexto.Cs_accspy_pkg.ENVIAR_MENSAJES(null, sgaAlbaranesUsrtmensaErr);
                    }
                }
            }
        }

        // Prints one delivery note to the given destination. Failures while fetching the template
        // or printing are shown to the user and not rethrown, so callers continue after an error.
        private void ImprimirAlbaran(IContexto contexto, IEmpresa empresa, string ggalbtip_cod, int? n_albaran,
                                     IDestinoImpresion destino)
        {
            var imprimirAlbaranCfm = contexto.ObtenerParametroDalrazo("SGA_IMPRIMIR_ALB_CONFIRMAR", empresa).Valor;
            // "P" asks the user, "S" prints without asking, and any other value skips printing.
            // The PDF that is sent by e-mail is always made.
            var imprimirAlbaranConfirmar = destino is DestinoPdf || ((imprimirAlbaranCfm == "P") ? CuadroMensaje.Abrir(this, "¿Desea imprimir el albarán?", BotonCuadroMensaje.YesNo) == DialogResult.Yes : imprimirAlbaranCfm == "S");
            if (!imprimirAlbaranConfirmar)
                return;

            // PDA_ALBARANES_OPCION selects which template variant of the "ALBARANES" kind is used
            // for this note type.
            var plAlbaran = contexto.ObtenerParametroDalrazo("PDA_ALBARANES_OPCION", empresa).Valor;
            PlantillaImpresion plantilla;
            try
            {
                plantilla = contexto.ObtenerPlantillaImpresion(empresa, "ALBARANES", ggalbtip_cod, plAlbaran);
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, string.Format(Mensajes.ErrorImprimiendoAlbaran, Environment.NewLine, ex.Message), BotonCuadroMensaje.Ok);
                return;
            }

            // The from and to values are the same note, so exactly one delivery note is printed;
            // "p_impreso_sn" is "N" here while label printing passes "S".
            var parametros = new Dictionary<string, Object>
			                     {
			                         {"p_empgrupo_cod", empresa.Grupo.Codigo},
			                         {"p_emp_cod", empresa.Codigo},
			                         {"p_tip_vc", "V"},
			                         {"p_ggalbtip_cod_des", ggalbtip_cod},
			                         {"p_ggalbtip_cod_has", ggalbtip_cod},
			                         {"p_n_albaran_des", n_albaran},
			                         {"p_n_albaran_has", n_albaran},
			                         {"p_impreso_sn", "N"},
			                     };

            try
            {
                contexto.Imprimir(plantilla, parametros, destino);
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, String.Format(Mensajes.ErrorImprimiendoAlbaran, Environment.NewLine, ex.Message), BotonCuadroMensaje.Ok);
            }
        }

        // Prints the label for one package's note to the printer named by
        // PDA_ETIQUETAS_ALB_IMPRESORA. The confirm parameter is read again for each package, and
        // any value other than "P" or "S" skips printing.
        private void ImprimirEtiqueta(IContexto contexto, IEmpresa empresa, BultoPendienteImpresion bulto)
        {
            var imprimirEtiquetaCfm = contexto.ObtenerParametroDalrazo("SGA_IMPRIMIR_ETI_CONFIRMAR", empresa).Valor;
            // With "P", Confirmar has already asked the user.
            var imprimirEtiquetaConfirmar = imprimirEtiquetaCfm == "P" || imprimirEtiquetaCfm == "S";
            if (!imprimirEtiquetaConfirmar)
                return;

            var plEtiq = contexto.ObtenerParametroDalrazo("PDA_ETIQUETAS_ALB_OPCION", empresa).Valor;
            PlantillaImpresion plantilla;
            try
            {
                // The "ALBETIQ" template key is the note type prefixed with "V", for example note
                // type "AV" looks up "VAV".
                plantilla = contexto.ObtenerPlantillaImpresion(empresa, "ALBETIQ", "V" + bulto.Ggalbtip_cod, plEtiq);
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, string.Format(Mensajes.ErrorImprimiendoEtiqueta, Environment.NewLine, ex.Message), BotonCuadroMensaje.Ok);
                return;
            }

            var parametros = new Dictionary<string, Object>
			                     {
			                         {"p_empgrupo_cod", empresa.Grupo.Codigo},
			                         {"p_emp_cod", empresa.Codigo},
			                         {"p_tip_vc", "V"},
			                         {"p_ggalbtip_cod_des", bulto.Ggalbtip_cod},
			                         {"p_ggalbtip_cod_has", bulto.Ggalbtip_cod},
			                         {"p_n_albaran_des", bulto.N_albaran},
			                         {"p_n_albaran_has", bulto.N_albaran},
			                         {"p_impreso_sn", "S"},
			                     };

            var impresora = contexto.ObtenerParametroDalrazo("PDA_ETIQUETAS_ALB_IMPRESORA", empresa).Valor;
            var destino = new DestinoImpresora(impresora);

            try
            {
                contexto.Imprimir(plantilla, parametros, destino);
            }
            catch (Exception ex)
            {
                CuadroMensaje.Abrir(this, String.Format(Mensajes.ErrorImprimiendoEtiqueta, Environment.NewLine, ex.Message), BotonCuadroMensaje.Ok);
            }
        }

        // Returns the order's delivery notes, dropping those whose state equals
        // SGA_GGALBCAB_GGESTADO_EXPED; for example with that parameter set to "E", a note in state
        // "E" is hidden and one in state "P" is kept. A null note number or date makes .Value
        // throw.
        protected override AlbaranPed[] ObtenerAlbaranesPedido(IPedido pedido)
        {
            return this.Conector.Ejecutar(contexto => contexto.Cs_accspy_pkg.DAME_ALBARANES_PED(this.Empresa.Grupo.Codigo, this.Empresa.Codigo, "V", pedido.Tipo, pedido.Numero)
                .Select(a => new AlbaranPed(a.TIPO, a.N_ALBARAN.Value, a.ESTADO, a.F_ALBARAN.Value))
                .Where(a => String.IsNullOrEmpty(this.paramSGA_GGALBCAB_GGESTADO_EXPED) || a.Estado != this.paramSGA_GGALBCAB_GGESTADO_EXPED)
                .ToArray());
        }

        // Returns the quantity already served for the line, or 0 when the database returns null.
        protected override decimal ObtenerCantidadServida(IContexto p_contexto, IEmpresa p_empresa, IPedido p_pedido, ILineaPedido p_linea)
        {
            return p_contexto.Cs_accspy_pkg.DAME_GGPEDLIN_C_SERV1(
                        p_empresa.Grupo.Codigo
                        , p_empresa.Codigo
                        , "V"
                        , p_pedido.Tipo
                        , p_pedido.Numero
                        , p_linea.Numero).GetValueOrDefault();
        }

        // Writes the new first-unit quantity of the line through ACTUALIZA_GGPEDLIN_C_UNI1, within
        // the caller's context.
        protected override void ModificarLinea(IContexto p_contexto, IEmpresa p_empresa, IPedido p_pedido, ILineaPedido p_linea, decimal p_nuevaCantidad)
        {
            p_contexto.Cs_accspy_pkg.ACTUALIZA_GGPEDLIN_C_UNI1(p_empresa.Grupo.Codigo, p_empresa.Codigo, "V", p_pedido.Tipo, p_pedido.Numero, p_linea.Numero, p_nuevaCantidad);
        }

        #region Código generado por el Diseñador de Windows Forms

        // Releases the designer container before letting the base form dispose its own resources.
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Suspends layout on the panels built by the base form, applies this form's resources and
        // the prompts format, then resumes layout in reverse order.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormularioExpedicion));
            this.prompts = new Dalrazo.Windows.Forms.Prompts();
            this.panel2.SuspendLayout();
            this.panelCantidadPreparada.SuspendLayout();
            this.marco1.SuspendLayout();
            this.SuspendLayout();
            // 
            // marco1
            // 
            resources.ApplyResources(this.marco1, "marco1");
            //
            // prompts
            //
            this.prompts.Formato = "SGA_EXPED";
            // 
            // FormularioExpedicion
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FormularioExpedicion";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelCantidadPreparada.ResumeLayout(false);
            this.panelCantidadPreparada.PerformLayout();
            this.marco1.ResumeLayout(false);
            this.marco1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
