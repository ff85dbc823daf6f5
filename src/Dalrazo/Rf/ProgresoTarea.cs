using System;
using System.Windows.Forms;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Ejecuta una tarea, con el cursor de espera si se muestra el progreso. Las excepciones de la
    /// tarea llegan al que la ejecuta.
    /// </summary>
    public static class ProgresoTarea
    {
        public static void Ejecutar(Tarea tarea, Boolean mostrarProgreso = true)
        {
            var cursor = Cursor.Current;
            if (mostrarProgreso)
                Cursor.Current = Cursors.WaitCursor;
            try
            {
                tarea.Accion(tarea);
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }
    }
}
