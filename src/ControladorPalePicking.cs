using Dalrazo.Rf;
using Dalrazo.Utilidades;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Controlador de un pale de picking.
    /// </summary>
    public class ControladorPalePicking : ControladorEntidad<PalePicking>
    {

        #region Campos

        /// <summary>
        /// The form supplies the unit conversions both ways, so the controller only works while
        /// attached to it.
        /// </summary>
        private FormularioDesglosePedidoPickingNuevo contenedor;

        #endregion

        #region Constructores

        /// <summary>
        /// Inicializa una nueva instancia.
        /// </summary>
        /// <param name="codigoAcortado">Código acortado del pale de picking</param>
        public ControladorPalePicking(FormularioDesglosePedidoPickingNuevo contenedor, PalePicking pale, string codigoAcortado)
            : base(pale)
        {
            this.contenedor = contenedor;
            // A new controller always starts as not updated; only the Cantidad setter flips it.
            Actualizado = false;
            CodigoAcortado = codigoAcortado;
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Obtiene el código.
        /// </summary>
        /// <value>El código.</value>
        public string Codigo
        {
            get { return Entidad.Codigo; }
        }

        /// <summary>
        /// Obtiene el código acortado del pale de picking.
        /// </summary>
        /// <value>El código acortado.</value>
        public string CodigoAcortado { get; private set; }

        /// <summary>
        /// Obtiene o establece la cantidad.
        /// </summary>
        /// <value>La cantidad.</value>
        public Cantidad Cantidad
        {
            get
            {
                // The stored quantity is not in display units; every read goes through the form's
                // conversion before it is shown.
                return contenedor.ConvertirCantidadParaVisualizar(Entidad.Cantidad);
            }
            set
            {
                // The incoming value is taken as a display quantity and converted back before
                // storing, so reading it back gives the converted figure, not the exact object
                // assigned.
                Entidad.Cantidad = contenedor.ConvertirCantidad(value);
                // Notification comes after the entity is updated so bound controls read the new
                // value.
                NotificarCambioPropiedad("Cantidad");
                // Stays true once set, even if the value assigned equals the current one.
                Actualizado = true;
            }
        }

        /// <summary>
        /// Obtiene la cantidad original.
        /// </summary>
        /// <value>La cantidad original.</value>
        public Cantidad CantidadOriginal
        {
            // Returned as stored, without the display conversion applied to Cantidad.
            get { return Entidad.CantidadOriginal; }
        }

        /// <summary>
        /// Obtiene la ubicación.
        /// </summary>
        /// <value>La ubicación.</value>
        public string Ubicacion
        {
            get { return Entidad.Ubicacion; }
        }

        /// <summary>
        /// Obtiene si el pale está abierto.
        /// </summary>
        /// <value><c>true</c> si está abierto, <c>false</c> en caso contrario.</value>
        public bool EstaAbierto
        {
            get { return Entidad.EstaAbierto; }
        }

        /// <summary>
        /// Obtiene si es un pale de picking.
        /// </summary>
        /// <value><c>true</c> si es un pale de picking, <c>false</c> en caso contrario.</value>
        public bool EsPalePicking
        {
            get { return Entidad.EsPalePicking; }
        }

        /// <summary>
        /// Obtiene o establece si ha sido actualizado.
        /// </summary>
        /// <value><c>true</c> si ha sido actualizado, <c>false</c> en caso contrario.</value>
        public bool Actualizado { get; private set; }

        /// <summary>
        /// Devuelve el lote del pulmon
        /// </summary>
        public string Lote
        {
            // Throws if the pallet has no Lote object.
            get { return Entidad.Lote.Codigo; }
        }

        #endregion

    }
}
