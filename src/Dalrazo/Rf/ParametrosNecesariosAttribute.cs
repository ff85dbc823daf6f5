using System;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Parámetros Dalrazo que necesita una pantalla.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ParametrosNecesariosAttribute : Attribute
    {
        public ParametrosNecesariosAttribute(params String[] parametros)
        {
        }
    }
}
