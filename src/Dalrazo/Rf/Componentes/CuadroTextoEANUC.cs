using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dalrazo.Rf.Componentes
{
    /// <summary>
    /// Cuadro de texto que lee etiquetas GS1-128 (EAN/UCC): "(00)...(10)..." con paréntesis, o
    /// los datos seguidos con el separador de grupo (carácter 29) tras los campos de longitud
    /// variable, con o sin el prefijo "]C1". Un código de 18 dígitos solo se lee como SSCC (00).
    /// Con Intro pasa el foco a Siguiente.
    /// </summary>
    public class CuadroTextoEANUC : TextBox
    {
        private const Char SeparadorGrupo = (Char)29;

        // Longitud de los datos de cada identificador: positiva si es fija, negativa si es
        // variable hasta ese máximo. Los 31nn a 36nn (medidas) tienen 6 dígitos fijos.
        private static readonly Dictionary<String, Int32> longitudes = new Dictionary<String, Int32>
        {
            { "00", 18 }, { "01", 14 }, { "02", 14 }, { "10", -20 }, { "11", 6 }, { "12", 6 }, { "13", 6 },
            { "15", 6 }, { "16", 6 }, { "17", 6 }, { "20", 2 }, { "21", -20 }, { "22", -20 }, { "240", -30 },
            { "241", -30 }, { "30", -8 }, { "37", -8 }, { "400", -30 }, { "401", -30 }, { "402", 17 },
            { "410", 13 }, { "413", 13 }, { "414", 13 }, { "420", -20 },
        };

        public CuadroTextoEANUC()
        {
        }

        public CuadroTextoEANUC(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Control que recibe el foco al pulsar Intro.
        /// </summary>
        public Control Siguiente { get; set; }

        /// <summary>
        /// Identificadores leídos del texto; ninguno si no es una etiqueta GS1.
        /// </summary>
        public IdentificadorAplicacion[] Identificadores
        {
            get { return Leer(Text); }
        }

        /// <summary>
        /// Valor del identificador de aplicación dado, o null si la etiqueta no lo tiene.
        /// </summary>
        public Object ObtenerValorClave(String clave)
        {
            var identificador = Identificadores.FirstOrDefault(i => i.Clave == clave);
            return identificador == null ? null : identificador.Valor;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && Siguiente != null)
            {
                Siguiente.Focus();
                e.SuppressKeyPress = true;
            }
        }

        internal static IdentificadorAplicacion[] Leer(String texto)
        {
            var ninguno = new IdentificadorAplicacion[0];
            if (String.IsNullOrEmpty(texto))
                return ninguno;
            if (Regex.IsMatch(texto, @"^\d{18}$"))
                return new[] { new IdentificadorAplicacion("00", texto) };

            if (texto.StartsWith("("))
            {
                var campos = Regex.Matches(texto, @"\((\d{2,4})\)([^(]*)").Cast<Match>().ToArray();
                if (String.Concat(campos.Select(c => c.Value)) != texto || campos.Any(c => !EsValido(c.Groups[1].Value, c.Groups[2].Value)))
                    return ninguno;
                return campos.Select(c => new IdentificadorAplicacion(c.Groups[1].Value, c.Groups[2].Value)).ToArray();
            }

            var datos = texto.StartsWith("]C1") ? texto.Substring(3) : texto;
            if (!(texto.StartsWith("]C1") || texto.IndexOf(SeparadorGrupo) >= 0 || Regex.IsMatch(texto, @"^\d{19,}$")))
                return ninguno;

            var leidos = new List<IdentificadorAplicacion>();
            var posicion = 0;
            while (posicion < datos.Length)
            {
                if (datos[posicion] == SeparadorGrupo)
                {
                    posicion++;
                    continue;
                }
                var clave = new[] { 2, 3, 4 }.Where(n => posicion + n <= datos.Length).Select(n => datos.Substring(posicion, n)).FirstOrDefault(c => Longitud(c) != 0);
                if (clave == null)
                    return ninguno;
                posicion += clave.Length;
                var longitud = Longitud(clave);
                var fin = longitud > 0 ? posicion + longitud : datos.IndexOf(SeparadorGrupo, posicion);
                if (fin < 0)
                    fin = datos.Length;
                if (fin > datos.Length || !EsValido(clave, datos.Substring(posicion, fin - posicion)))
                    return ninguno;
                leidos.Add(new IdentificadorAplicacion(clave, datos.Substring(posicion, fin - posicion)));
                posicion = fin;
            }
            return leidos.ToArray();
        }

        private static Int32 Longitud(String clave)
        {
            Int32 longitud;
            if (longitudes.TryGetValue(clave, out longitud))
                return longitud;
            return Regex.IsMatch(clave, @"^3[1-6]\d\d$") ? 6 : 0;
        }

        private static Boolean EsValido(String clave, String valor)
        {
            var longitud = Longitud(clave);
            return longitud > 0 ? valor.Length == longitud : longitud < 0 && valor.Length > 0 && valor.Length <= -longitud;
        }
    }
}
