/*
 * Sets up an isolated test fixture over the in-memory sample database, then runs a test body on an
 * STA thread while a WinForms timer answers its modal dialogs from a queue. Tests queue the
 * dialogs they expect with Responder, Mensaje or Elegir before calling Ejecutar. Every 20 ms,
 * Revisar takes the last visible modal form, checks it against the head of the queue, and runs the
 * matching answer later on the message loop. Unexpected dialogs and failing answers are cancelled
 * and recorded, and Ejecutar fails if any were recorded or if queued answers were left over. The
 * static helpers find, click, type into, validate and read controls by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Impresion;
using Dalrazo.Rf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalrazo.Sga.Expedicion.Tests
{
    /// <summary>
    /// A test's world: the sample database behind a Conector, company G1/E1, folders of its own
    /// for printers, mail and PDFs, and the modal dialogs that the code opens, answered in the
    /// order given while the body runs on a UI thread.
    /// </summary>
    internal sealed class Prueba
    {
        public readonly BaseDatosMemoria BaseDatos = BaseDatosMemoria.CargarDatosEjemplo();
        public readonly IConector Conector;
        public readonly IEmpresa Empresa = new Empresa(new Grupo("G1"), "E1");
        /// <summary>
        /// A new GUID folder for each fixture, so runs do not share printer, mail or PDF output.
        /// </summary>
        public readonly string Carpeta = Path.Combine(Path.GetTempPath(), "expedicion-pruebas", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the text of every message box Revisar sees, in order, including unexpected ones.
        /// </summary>
        public readonly List<string> Mensajes = new List<string>();

        /// <summary>
        /// Each entry is the expected dialog type and its answer, consumed one per dialog in queue
        /// order.
        /// </summary>
        private readonly Queue<Tuple<Type, Action<Form>>> respuestas = new Queue<Tuple<Type, Action<Form>>>();
        /// <summary>
        /// Dialogs whose answer is scheduled but not yet finished, so ticks in between do not
        /// answer the same dialog twice.
        /// </summary>
        private readonly HashSet<Form> enCurso = new HashSet<Form>();
        /// <summary>
        /// Filled on the UI thread and checked by Ejecutar only after that thread has ended.
        /// </summary>
        private readonly List<string> errores = new List<string>();

        public Prueba()
        {
            Conector = new Conector(BaseDatos);
            // These folders are static, so they point at the latest Prueba; the assembly attribute
            // above keeps tests from running in parallel over them.
            MotorInformes.CarpetaImpresoras = Path.Combine(Carpeta, "impresoras");
            Cs_accspy_pkg.CarpetaCorreo = Path.Combine(Carpeta, "correo");
            Directory.CreateDirectory(Path.Combine(Carpeta, "pdf"));
            // The pdf folder is created first and then stored in the parameter row whose group and
            // company keys are empty.
            Fila("PARAMETROS", "DALRAZO_EMAIL_PATH", "", "")["VALOR"] = Path.Combine(Carpeta, "pdf");
        }

        public DataRow Fila(string tabla, params object[] clave)
        {
            // Rows.Find matches the table's primary key columns in order and returns null when no
            // row matches, so callers that index the result then throw.
            return BaseDatos.Datos.Tables[tabla].Rows.Find(clave);
        }

        public DataRow Linea(int pedido, int linea)
        {
            return Fila("GGPEDLIN", "G1", "E1", "V", "PV", pedido, linea);
        }

        public void Parametro(string nombre, string valor)
        {
            // Sets the parameter row specific to group G1 and company E1.
            Fila("PARAMETROS", nombre, "G1", "E1")["VALOR"] = valor;
        }

        #region Dialogs

        public Prueba Responder<T>(Action<T> respuesta) where T : Form
        {
            // The type is kept apart from the answer so that Revisar can check the dialog before
            // the cast runs; returning this allows chains such as p.Mensaje().Elegir(0).
            respuestas.Enqueue(Tuple.Create(typeof(T), (Action<Form>)(f => respuesta((T)f))));
            return this;
        }

        /// <summary>A message box (its text goes to Mensajes), answered with that button.</summary>
        public Prueba Mensaje(DialogResult boton = DialogResult.OK)
        {
            // Setting DialogResult on a modal form closes it with that result.
            return Responder<CuadroMensaje>(f => f.DialogResult = boton);
        }

        /// <summary>A list of values: the row given is chosen.</summary>
        public Prueba Elegir(int fila)
        {
            // The type check uses IsInstanceOfType, so any form deriving from FormularioBase
            // matches.
            return Responder<FormularioBase>(f => ElegirFila(f, fila));
        }

        public static void ElegirFila(Form lista, int fila)
        {
            var tabla = (DataGridView)Buscar(lista, "tabla");
            tabla.CurrentCell = tabla.Rows[fila].Cells[0];
            Pulsar(lista, "botonAceptar");
        }

        public void Ejecutar(Action cuerpo)
        {
            Exception error = null;
            var hilo = new Thread(() =>
            {
                // The timer is created on the new thread, so its ticks arrive only while that
                // thread pumps messages, as it does while a modal dialog is shown.
                using (var temporizador = new System.Windows.Forms.Timer { Interval = 20 })
                {
                    temporizador.Tick += (s, e) => Revisar();
                    temporizador.Start();
                    try
                    {
                        cuerpo();
                    }
                    catch (Exception ex)
                    {
                        // Caught here so that it can be rethrown on the test thread after Join.
                        error = ex;
                    }
                    // ToArray takes a snapshot because disposing forms changes OpenForms.
                    foreach (var f in Application.OpenForms.Cast<Form>().ToArray())
                        f.Dispose();
                }
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.Start();
            Assert.True(hilo.Join(TimeSpan.FromSeconds(60)), "The test did not end.");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // Checked in this order: the body's exception first, then unexpected dialogs, then
            // answers never used.
            Assert.Empty(errores);
            Assert.Empty(respuestas);
        }

        private void Revisar()
        {
            var dialogo = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialogo == null || enCurso.Contains(dialogo))
                return;

            // A message box shows its text in a single Label, and Single throws if there is not
            // exactly one; other dialogs use their title.
            var texto = dialogo is CuadroMensaje ? dialogo.Controls.OfType<Label>().Single().Text : dialogo.Text;
            if (dialogo is CuadroMensaje)
                Mensajes.Add(texto);
            if (respuestas.Count == 0 || !respuestas.Peek().Item1.IsInstanceOfType(dialogo))
            {
                errores.Add(String.Format("Unexpected {0}: {1}", dialogo.GetType().Name, texto));
                // Cancelling closes the unexpected dialog so the body can go on, and the failure
                // is reported by Ejecutar.
                dialogo.DialogResult = DialogResult.Cancel;
                return;
            }

            // Run from the message loop, not inside the timer's Tick, so that the timer goes on
            // answering the dialogs that the answer itself opens.
            var respuesta = respuestas.Dequeue().Item2;
            enCurso.Add(dialogo);
            dialogo.BeginInvoke((Action)(() =>
            {
                try
                {
                    respuesta(dialogo);
                }
                catch (Exception ex)
                {
                    errores.Add(ex.ToString());
                    // The dialog is cancelled so that a failing answer cannot leave it open.
                    dialogo.DialogResult = DialogResult.Cancel;
                }
                // If the answer leaves the dialog open, the next tick treats it as a new dialog
                // and dequeues another answer.
                enCurso.Remove(dialogo);
            }));
        }

        #endregion

        #region Controls

        public static Control Buscar(Control raiz, string nombre)
        {
            // Controls.Find searches all descendants; Single throws when no control, or more than
            // one, has that name.
            return raiz.Controls.Find(nombre, true).Single();
        }

        public static void Pulsar(Control raiz, string boton)
        {
            ((Button)Buscar(raiz, boton)).PerformClick();
        }

        /// <summary>Types the text into the control and presses Enter there.</summary>
        public static void Escribir(Control raiz, string control, string texto)
        {
            var c = Buscar(raiz, control);
            c.Text = texto;
            // OnKeyDown is protected and is called through reflection, so KeyDown handlers run as
            // if Enter were pressed, with no focus needed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>Raises the control's Validating; true when it lets the focus go.</summary>
        public static bool Validar(Control raiz, string control)
        {
            var e = new CancelEventArgs();
            // A Validating handler that sets Cancel is refusing to let the focus go.
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Buscar(raiz, control), new object[] { e });
            return !e.Cancel;
        }

        public static string[] Celdas(Control raiz, string tabla, int columna)
        {
            // FormattedValue gives the text as shown, and Convert.ToString turns a null into an
            // empty string.
            return ((DataGridView)Buscar(raiz, tabla)).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[columna].FormattedValue)).ToArray();
        }

        #endregion
    }
}
