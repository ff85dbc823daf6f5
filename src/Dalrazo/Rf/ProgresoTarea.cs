using System;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Ejecuta una tarea, sin mostrar el progreso. Las excepciones de la tarea llegan al que la
    /// ejecuta.
    /// </summary>
    public static class ProgresoTarea
    {
        public static void Ejecutar(Tarea tarea, Boolean mostrarProgreso)
        {
            tarea.Accion(tarea);
        }
    }
}
