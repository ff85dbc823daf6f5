using System;
using System.ComponentModel;

namespace Dalrazo.Utilidades
{
    /// <summary>
    /// Controlador que presenta una entidad a la interfaz y avisa de los cambios de sus propiedades.
    /// </summary>
    public class ControladorEntidad<T> : INotifyPropertyChanged
    {
        public ControladorEntidad(T entidad)
        {
            Entidad = entidad;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Entidad { get; private set; }

        protected void NotificarCambioPropiedad(String propiedad)
        {
            var manejador = PropertyChanged;
            if (manejador != null)
                manejador(this, new PropertyChangedEventArgs(propiedad));
        }
    }
}
