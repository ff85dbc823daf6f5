using System;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Tarea que se ejecuta con ProgresoTarea.
    /// </summary>
    public class Tarea
    {
        private Tarea(Action<Tarea> accion)
        {
            Accion = accion;
        }

        internal Action<Tarea> Accion { get; private set; }

        /// <summary>
        /// La acción recibe la propia tarea como notificador.
        /// </summary>
        public static Tarea CrearTarea(String descripcion, Action<Tarea> accion)
        {
            return new Tarea(accion);
        }
    }
}
