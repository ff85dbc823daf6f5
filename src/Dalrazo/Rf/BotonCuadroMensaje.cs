namespace Dalrazo.Rf
{
    /// <summary>
    /// Botones de un cuadro de mensaje.
    /// </summary>
    public enum BotonCuadroMensaje
    {
        Ok,
        Aceptar,
        YesNo
    }
}
