using System;

namespace Dalrazo.Sga.Expedicion
{
    /// <summary>
    /// Textos de los mensajes de la expedición.
    /// </summary>
    internal static class Mensajes
    {
        internal const String ErrorPedidoHistorico = "El pedido no tiene líneas pendientes y no está totalmente servido: está histórico.";

        /// <summary>{0} tipo y {1} número del pedido.</summary>
        internal const String PreguntarPedidoSinConfirmar = "El pedido {0}-{1} no tiene líneas pendientes. ¿Desea confirmarlo?";

        /// <summary>{0} cantidad preparada, {1} cantidad disponible, {2} salto de línea.</summary>
        internal const String ErrorCantidadPreparadaSuperaDisponible = "La cantidad preparada ({0}) supera la disponible ({1}).{2}Corrija la cantidad.";

        /// <summary>{0} salto de línea, {1} error.</summary>
        internal const String ErrorImprimiendoAlbaran = "Error imprimiendo el albarán:{0}{1}";

        /// <summary>{0} salto de línea, {1} error.</summary>
        internal const String ErrorImprimiendoEtiqueta = "Error imprimiendo las etiquetas:{0}{1}";
    }
}
