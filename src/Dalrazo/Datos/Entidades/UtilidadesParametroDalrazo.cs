using System;

namespace Dalrazo.Datos.Entidades
{
    /// <summary>
    /// Lectura de parámetros Dalrazo: el valor de la empresa prevalece sobre el general, y si
    /// ninguno tiene valor se toma el valor por defecto.
    /// </summary>
    public static class UtilidadesParametroDalrazo
    {
        public static ParametroDalrazo ObtenerParametroDalrazo(this IContexto p_contexto, String p_nombre)
        {
            return ObtenerParametroDalrazo(p_contexto, p_nombre, null, null);
        }

        public static ParametroDalrazo ObtenerParametroDalrazo(this IContexto p_contexto, String p_nombre, IEmpresa p_empresa)
        {
            return ObtenerParametroDalrazo(p_contexto, p_nombre, p_empresa, null);
        }

        public static ParametroDalrazo ObtenerParametroDalrazo(this IContexto p_contexto, String p_nombre, IEmpresa p_empresa, String p_valorDefecto)
        {
            // As in the ERP's database, an empty value counts as no value.
            String valor = null;
            if (p_empresa != null)
                valor = (String)UtilidadesContexto.ObtenerCampo(p_contexto, "PARAMETROS", "VALOR", p_nombre, p_empresa.Grupo.Codigo, p_empresa.Codigo);
            if (String.IsNullOrEmpty(valor))
                valor = (String)UtilidadesContexto.ObtenerCampo(p_contexto, "PARAMETROS", "VALOR", p_nombre, "", "");
            if (String.IsNullOrEmpty(valor))
                valor = p_valorDefecto;

            return new ParametroDalrazo(valor);
        }
    }
}
