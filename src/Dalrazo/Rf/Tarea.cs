using System;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Tarea que se ejecuta con ProgresoTarea.
    /// </summary>
    public class Tarea
    {
        private Tarea(String descripcion, Action<Tarea> accion)
        {
            Descripcion = descripcion;
            Accion = accion;
        }

        public String Descripcion { get; private set; }

        internal Action<Tarea> Accion { get; private set; }

        /// <summary>
        /// La acción recibe la propia tarea como notificador.
        /// </summary>
        public static Tarea CrearTarea(String descripcion, Action<Tarea> accion)
        {
            return new Tarea(descripcion, accion);
        }
    }
}
