using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Detalle de ubicaciones de una línea: muestra el artículo y lo pendiente y se acepta.
    /// </summary>
    internal static class FormularioExpedicionDetalleUbicaciones
    {
        internal static DialogResult Abrir(IConector conector, Image icono, Articulo articulo, Cantidad cantidadPendiente, Cantidad? cantidadPendiente2, ref DetalleUbicaciones detalles, bool mostrarSegundaUnidad, IdentificadorAplicacion[] identificadoresAplicacion)
        {
            return CuadroMensaje.Abrir(String.Format("{0}\n{1}\nPendiente: {2}", articulo.Codigo, articulo.Descripcion, cantidadPendiente));
        }
    }
}
