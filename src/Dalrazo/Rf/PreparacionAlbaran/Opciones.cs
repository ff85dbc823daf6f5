using System;

namespace Dalrazo.Rf.PreparacionAlbaran
{
    /// <summary>
    /// Opciones de la pantalla de preparación de albaranes.
    /// </summary>
    public class Opciones
    {
        public Opciones()
        {
            PermitirAlbaranNuevo = true;
        }

        /// <summary>
        /// Si al elegir albarán se ofrece también uno nuevo.
        /// </summary>
        public Boolean PermitirAlbaranNuevo { get; set; }
    }
}
