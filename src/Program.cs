using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Sga.Expedicion
{
    static class Program
    {
        /// <summary>
        /// Abre la expedición sobre la base de datos de ejemplo, con la empresa de App.config
        /// (Grupo, Empresa) y la forma de extraer de picking que diga ExtraccionPicking.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var ajustes = ConfigurationManager.AppSettings;
            var conector = new Conector(BaseDatosMemoria.CargarDatosEjemplo());
            var empresa = new Empresa(new Grupo(ajustes["Grupo"] ?? "G1"), ajustes["Empresa"] ?? "E1");
            var icono = SystemIcons.Application.ToBitmap();

            var formulario = ajustes["ExtraccionPicking"] == "Original"
                ? new FormularioExpedicion("Expedición", icono, conector, empresa, new ExtraccionPickingOriginal())
                : new FormularioExpedicion("Expedición", icono, conector, empresa);
            Application.Run(formulario);
        }
    }
}
