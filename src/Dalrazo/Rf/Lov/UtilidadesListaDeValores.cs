using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Dalrazo.Rf.Lov
{
    public static class UtilidadesListaDeValores
    {
        public static ListaDeValores<T> ListaDeValores<T>(IEnumerable<T> elementos)
        {
            return new ListaDeValores<T>(elementos);
        }

        /// <summary>
        /// Muestra la lista en una pantalla modal y devuelve el elemento elegido, o el valor por
        /// defecto si se cancela.
        /// </summary>
        public static T Mostrar<T>(ListaDeValores<T> lista, IDbConnection conexion)
        {
            using (var formulario = new FormularioListaDeValores<T>(lista))
                return formulario.ShowDialog() == DialogResult.OK ? formulario.Elegido : default(T);
        }
    }
}
