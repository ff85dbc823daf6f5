// Stand-in for the ERP's PL/SQL package CS_ACCSPY_PKG over the in-memory database, and for the
// mail server behind ENVIAR_MENSAJES (messages are written into an outbox folder).
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Dalrazo.Datos;

namespace Dalrazo.Bd.Utilidades
{
    public class Cs_accspy_pkg
    {
        readonly IDbTransaction transaccion;

        public Cs_accspy_pkg(IDbTransaction p_transaccion) { transaccion = p_transaccion; }

        DataSet Datos { get { return UtilidadesMemoria.Datos(transaccion); } }

        /// <summary>
        /// Bandeja de salida del servidor de correo: App.config "CarpetaCorreo", por defecto
        /// %TEMP%/expedicion/correo.
        /// </summary>
        public static string CarpetaCorreo { get; set; } = ConfigurationManager.AppSettings["CarpetaCorreo"]
            ?? Path.Combine(Path.GetTempPath(), "expedicion", "correo");

        public string DIME_SI_TOTALMENTE_SERVIDO_SN(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido)
        {
            return Datos.LineasPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido)
                .All(l => l.Dec("C_SERV1") + l.Dec("C_PREP1") >= l.Dec("C_UNI1")) ? "S" : "N";
        }

        public string DAME_OBSER_PEDIDO(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, string p_obstip)
        {
            var textos = Datos.Filas("GGOBSER").Where(o => o.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido) && o.Cad("OBSTIP") == p_obstip)
                .OrderBy(o => o.EntN("N_OBSER")).Select(o => o.Cad("TEXTO")).Where(t => !String.IsNullOrEmpty(t)).ToList();
            return textos.Count == 0 ? null : String.Join(Environment.NewLine, textos);
        }

        /// <summary>Pone en cola el envío del fichero al correo del cliente del albarán; su id, o 0 si el cliente no tiene correo.</summary>
        public decimal GGALBCAB_EMAIL(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggalbtip_cod, decimal? p_n_albaran,
            string p_plantilla, string p_fichero, string p_asunto)
        {
            var datos = Datos;
            var albaran = p_n_albaran.HasValue ? datos.Buscar("GGALBCAB", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggalbtip_cod, (int)p_n_albaran.Value) : null;
            if (albaran == null)
                throw new Exception(String.Format("No existe el albarán {0}/{1}.", p_ggalbtip_cod, p_n_albaran));
            var cliente = datos.Buscar("GGCLIPR", p_empgrupo_cod, albaran["GGCLIPR_COD"]);
            var email = cliente == null ? null : cliente.Cad("EMAIL");
            if (String.IsNullOrWhiteSpace(email))
                return 0;
            var id = datos.Filas("MENSAJES").Select(m => m.EntN("ID") ?? 0).DefaultIfEmpty(0).Max() + 1;
            datos.Insertar("MENSAJES", "ID", id, "PARA", email.Trim(),
                "ASUNTO", String.IsNullOrEmpty(p_asunto) ? String.Format("Albarán {0}/{1}", p_ggalbtip_cod, (int)p_n_albaran.Value) : p_asunto,
                "FICHERO", p_fichero, "ENVIADO_SN", "N");
            return id;
        }

        /// <summary>
        /// Servidor de correo: escribe cada mensaje pendiente (o solo p_id_mensaje) como "ID.txt" en
        /// CarpetaCorreo. Uno cuyo adjunto no existe no se envía: queda pendiente y va a la bandeja
        /// un aviso del fallo para el usuario p_usrtmensa_err, "ID.error.txt".
        /// </summary>
        public void ENVIAR_MENSAJES(decimal? p_id_mensaje, string p_usrtmensa_err)
        {
            var mensajes = Datos.Filas("MENSAJES").Where(m => m.Cad("ENVIADO_SN") != "S" && (!p_id_mensaje.HasValue || m.EntN("ID") == (int)p_id_mensaje.Value))
                .OrderBy(m => m.EntN("ID")).ToList();
            if (mensajes.Count == 0)
                return;
            Directory.CreateDirectory(CarpetaCorreo);
            foreach (var m in mensajes)
            {
                if (!File.Exists(m.Cad("FICHERO")))
                {
                    File.WriteAllLines(Path.Combine(CarpetaCorreo, m.EntN("ID") + ".error.txt"), new[]
                    {
                        "Para: " + p_usrtmensa_err,
                        "Asunto: No se ha enviado el mensaje " + m.EntN("ID"),
                        "No existe el adjunto: " + m.Cad("FICHERO"),
                    });
                    continue;
                }
                File.WriteAllLines(Path.Combine(CarpetaCorreo, m.EntN("ID") + ".txt"), new[]
                {
                    "Para: " + m.Cad("PARA"),
                    "Asunto: " + m.Cad("ASUNTO"),
                    "Adjunto: " + m.Cad("FICHERO"),
                });
                m["ENVIADO_SN"] = "S";
            }
        }

        public Cs_accspy_pkg__DAME_ALBARANES_PED_RES[] DAME_ALBARANES_PED(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido)
        {
            return Datos.Filas("GGALBCAB").Where(a => a.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido))
                .OrderBy(a => a.Cad("GGALBTIP_COD"), StringComparer.Ordinal).ThenBy(a => a.EntN("N_ALBARAN"))
                .Select(a => new Cs_accspy_pkg__DAME_ALBARANES_PED_RES { TIPO = a.Cad("GGALBTIP_COD"), N_ALBARAN = a.EntN("N_ALBARAN"), ESTADO = a.Cad("ESTADO"), F_ALBARAN = a.Fec("F_ALBARAN") })
                .ToArray();
        }

        public decimal? DAME_GGPEDLIN_C_SERV1(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, int p_n_lin)
        {
            var linea = Datos.LineaPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin);
            return linea == null ? null : linea.DecN("C_SERV1");
        }

        public void ACTUALIZA_GGPEDLIN_C_UNI1(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, int p_n_lin, decimal p_c_uni1)
        {
            var linea = Datos.LineaPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin);
            if (linea == null)
                throw new Exception(String.Format("No existe la línea {0} del pedido {1}/{2}.", p_n_lin, p_ggpedtip_cod, p_n_pedido));
            linea["C_UNI1"] = p_c_uni1;
        }

        /// <summary>Pendiente de la línea en primera unidad y en segunda unidad (null si el artículo no tiene).</summary>
        public void GGPEDLIN_DAME_CANT_PEND(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, int p_n_lin,
            out decimal? p_c_pend1, out decimal? p_c_pend2)
        {
            var datos = Datos;
            var linea = datos.LineaPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin);
            if (linea == null)
                throw new Exception(String.Format("No existe la línea {0} del pedido {1}/{2}.", p_n_lin, p_ggpedtip_cod, p_n_pedido));
            p_c_pend1 = UtilidadesMemoria.Pendiente(linea);
            var articulo = datos.Buscar("GAART", p_empgrupo_cod, linea.Cad("GAART_COD"));
            var uni2 = articulo == null ? null : articulo.Cad("GAUNITIP_COD_UNI2");
            p_c_pend2 = String.IsNullOrEmpty(uni2) ? null
                : Global.GAUNITIP_C_CONVER_GAART(transaccion, p_empgrupo_cod, linea.Cad("GAART_COD"), DateTime.Today, articulo.Cad("GAUNITIP_COD_UNI1"), null, uni2, p_c_pend1);
        }

        public static void DAME_ARTICULO_PRESEN(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, out string p_gaart_presen,
            out string p_gaart_base, out string p_gaart_un1_envases_inner, out string p_gaart_un1_cod, out string p_gaart_un1_presenenv_cod,
            out string p_gaart_presen_cod)
        {
            var articulo = UtilidadesMemoria.Datos(p_transaccion).Buscar("GAART", p_empgrupo_cod, p_gaart_cod);
            if (articulo == null)
                throw new Exception(String.Format("No existe el artículo {0}.", p_gaart_cod));
            p_gaart_presen = articulo.Cad("PRESEN");
            p_gaart_base = articulo.Cad("GAUNITIP_COD_UNI1");
            p_gaart_un1_envases_inner = articulo.IsNull("ENVASES_INNER") ? null : articulo["ENVASES_INNER"].ToString();
            p_gaart_un1_cod = articulo.Cad("GAUNITIP_COD_UNI1");
            p_gaart_un1_presenenv_cod = articulo.Cad("GAUNITIP_COD_PRESEN");
            p_gaart_presen_cod = articulo.Cad("GAUNITIP_COD_PRESEN");
        }
    }
}
