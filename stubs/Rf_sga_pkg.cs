// Stand-in for the ERP's PL/SQL package RF_SGA_PKG, computed over the in-memory database
// (BaseDatosMemoria). Quantities in and out are in the article's first unit, except where a
// converter is handed in.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Dalrazo.Datos;

namespace Dalrazo.Bd.Utilidades
{
    public class Rf_sga_pkg
    {
        readonly IDbTransaction transaccion;

        public Rf_sga_pkg(IDbTransaction p_transaccion) { transaccion = p_transaccion; }

        DataSet Datos { get { return UtilidadesMemoria.Datos(transaccion); } }

        /// <summary>
        /// Palés completos que se pueden sacar para una línea: activos sin abrir (A), fuera de
        /// expedición, del artículo y almacén (y lote y ubicación si vienen), caducidad no anterior a
        /// la mínima y cantidad no mayor que la pendiente (primera unidad) si viene; por caducidad,
        /// ubicación y código. "PRIMERA": solo el primero de cada ubicación.
        /// </summary>
        List<DataRow> CajasCandidatas(string p_empgrupo_cod, string p_gaart_cod, string p_galmacen_cod, string p_galotes_cod, string p_gaubic_cod,
            decimal? p_c_pendiente1, DateTime? p_galotes_min_f_cad, string p_sga_criterio_extraer_caja)
        {
            var cajas = Datos.CajasDisponibles(p_empgrupo_cod, p_gaart_cod, p_galmacen_cod)
                .Where(c => c.Cad("ESTADO") == "A"
                    && UtilidadesMemoria.DelLoteYUbicacion(c, p_galotes_cod, p_gaubic_cod)
                    && UtilidadesMemoria.CaducidadValida(c, p_galotes_min_f_cad)
                    && (!p_c_pendiente1.HasValue || c.Dec("C_UNI1") <= p_c_pendiente1.Value))
                .OrderBy(c => c.Fec("F_CADUCIDAD") ?? DateTime.MaxValue)
                .ThenBy(c => c.Cad("GAUBIC_COD"), StringComparer.Ordinal)
                .ThenBy(c => c.Cad("GACAJA_COD"), StringComparer.Ordinal)
                .ToList();
            if (p_sga_criterio_extraer_caja == "PRIMERA")
                cajas = cajas.GroupBy(c => c.Cad("GAUBIC_COD")).Select(g => g.First()).ToList();
            return cajas;
        }

        public Rf_sga_pkg__DAME_DATOS_EXTRACCION_PRIOR_C_RES[] DAME_DATOS_EXTRACCION_PRIOR_C(IConversorUnidadesArticulo p_conversor,
            string p_empgrupo_cod, string p_gaart_cod, string p_galmacen_cod, string p_galotes_cod, string p_gaubic_cod,
            decimal? p_c_pendiente, decimal? p_c_pendiente2, string p_emp_cod, string p_tip_vc, int p_ggclipr_cod,
            DateTime? p_f_ped = null, DateTime? p_galotes_min_f_cad = null, int? p_galclpr_cod = null,
            string p_sga_criterio_extraer_caja = null, string p_sga_extraer_f_cad_tratar = null)
        {
            var pendiente1 = p_c_pendiente.HasValue ? p_conversor.ConvertirVisual(p_c_pendiente) : null;
            return CajasCandidatas(p_empgrupo_cod, p_gaart_cod, p_galmacen_cod, p_galotes_cod, p_gaubic_cod, pendiente1, p_galotes_min_f_cad, p_sga_criterio_extraer_caja)
                .Select(c => new Rf_sga_pkg__DAME_DATOS_EXTRACCION_PRIOR_C_RES
                {
                    GAUBIC_COD = c.Cad("GAUBIC_COD"),
                    GACAJA_COD = c.Cad("GACAJA_COD"),
                    C_UNI1 = p_conversor.ConvertirAVisual(c.DecN("C_UNI1")),
                }).ToArray();
        }

        public Rf_sga_pkg__DAME_DATOS_EXTRACCION_CAJAS_RES[] DAME_DATOS_EXTRACCION_CAJAS(string p_empgrupo_cod, string p_gaart_cod,
            string p_galmacen_cod, string p_galotes_cod, string p_gaubic_cod, decimal? p_c_pendiente, DateTime? p_galotes_min_f_cad,
            string p_sga_criterio_extraer_caja)
        {
            return CajasCandidatas(p_empgrupo_cod, p_gaart_cod, p_galmacen_cod, p_galotes_cod, p_gaubic_cod, p_c_pendiente, p_galotes_min_f_cad, p_sga_criterio_extraer_caja)
                .Select(c => new Rf_sga_pkg__DAME_DATOS_EXTRACCION_CAJAS_RES
                {
                    GALOCALIZ_COD = c.Cad("GAUBIC_COD"),
                    GACAJA_COD = c.Cad("GACAJA_COD"),
                    QUNI1 = c.Dec("C_UNI1"),
                }).ToArray();
        }

        public DateTime? DAME_GALOTES_MIN_F_CADUCIDAD(string p_empgrupo_cod, string p_emp_cod, string p_gaart_cod, string p_tip_vc,
            int? p_ggclipr_cod, DateTime? p_f_ped, string p_sga_extraer_f_cad_tratar, string p_sga_extraer_f_cad_gaclatip_cod,
            string p_sga_extraer_f_cad_def_gaclatip, string p_sga_extraer_f_cad_dias_def)
        {
            if (p_sga_extraer_f_cad_tratar != "S")
                return null;
            var dias = String.IsNullOrWhiteSpace(p_sga_extraer_f_cad_dias_def) ? 0 : int.Parse(p_sga_extraer_f_cad_dias_def.Trim(), CultureInfo.InvariantCulture);
            return DateTime.Today.AddDays(dias);
        }

        public Rf_sga_pkg__DAME_LISTA_SSCC_PICK_PRIOR_C_RES[] DAME_LISTA_SSCC_PICK_PRIOR_C(string p_empgrupo_cod, string p_gaart_cod,
            string p_galotes_cod, string p_galmacen_cod, string p_gaubic_cod, DateTime? p_galotes_min_f_cad)
        {
            var datos = Datos;
            return datos.CajasDisponibles(p_empgrupo_cod, p_gaart_cod, p_galmacen_cod)
                .Select(c => new { Caja = c, Picking = datos.EsUbicacionPicking(c) })
                .Where(x => (x.Caja.Cad("ESTADO") == "AB" || x.Picking)
                    && UtilidadesMemoria.DelLoteYUbicacion(x.Caja, p_galotes_cod, p_gaubic_cod)
                    && UtilidadesMemoria.CaducidadValida(x.Caja, p_galotes_min_f_cad))
                .OrderBy(x => x.Picking ? 0 : 1)
                .ThenBy(x => x.Caja.Fec("F_CADUCIDAD") ?? DateTime.MaxValue)
                .ThenBy(x => x.Caja.Cad("GACAJA_COD"), StringComparer.Ordinal)
                .Select(x => new Rf_sga_pkg__DAME_LISTA_SSCC_PICK_PRIOR_C_RES
                {
                    GACAJA_COD = x.Caja.Cad("GACAJA_COD"),
                    C_UNI1 = x.Caja.DecN("C_UNI1"),
                    GAUBIC_COD = x.Caja.Cad("GAUBIC_COD"),
                    ESTADO = x.Caja.Cad("ESTADO"),
                    PICKING_SN = x.Picking ? "S" : "N",
                    LOTE = x.Caja.Cad("GALOTES_COD"),
                }).ToArray();
        }

        public void DAME_CANTIDAD_ARTICULO_PICKING(string p_empgrupo_cod, string p_galmacen_cod, string p_gaart_cod,
            out decimal? p_c_recoger, out decimal? p_c_resto)
        {
            var datos = Datos;
            var cajas = datos.CajasDisponibles(p_empgrupo_cod, p_gaart_cod, p_galmacen_cod).ToList();
            p_c_recoger = cajas.Where(c => datos.EsUbicacionPicking(c)).Sum(c => c.Dec("C_UNI1"));
            p_c_resto = cajas.Where(c => !datos.EsUbicacionPicking(c)).Sum(c => c.Dec("C_UNI1"));
        }

        public string EXISTE_CAJA_ACTIVA_SN(string p_empgrupo_cod, string p_gacaja_cod)
        {
            var caja = Datos.Buscar("GACAJA", p_empgrupo_cod, p_gacaja_cod);
            return caja != null && UtilidadesMemoria.EsActiva(caja) ? "S" : "N";
        }

        public string EXTRAYENDO_COMPLETO_SN(string p_empgrupo_cod, string p_gacaja_cod, string p_gaart_cod, string p_galmacen_cod)
        {
            var caja = Datos.Buscar("GACAJA", p_empgrupo_cod, p_gacaja_cod);
            return caja != null && caja.Cad("GAART_COD") == p_gaart_cod && caja.Cad("GALMACEN_COD") == p_galmacen_cod && caja.Cad("ESTADO") == "A" ? "S" : "N";
        }

        public string DIME_ESTA_EN_EXPEDICION_SN(string p_empgrupo_cod, string p_emp_cod, string p_gacaja_cod)
        {
            var caja = Datos.Buscar("GACAJA", p_empgrupo_cod, p_gacaja_cod);
            return caja != null && caja.Cad("EXPEDICION_SN") == "S" ? "S" : "N";
        }

        public Rf_sga_pkg__SGA_DAME_TIPOS_BULTO_RES[] SGA_DAME_TIPOS_BULTO(string p_gvpalletip_cods)
        {
            var codigos = (p_gvpalletip_cods ?? "").Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToList();
            return Datos.Filas("GVPALLETIP")
                .Where(t => codigos.Count == 0 || codigos.Contains(t.Cad("COD")))
                .OrderBy(t => t.Cad("COD"), StringComparer.Ordinal)
                .Select(t => new Rf_sga_pkg__SGA_DAME_TIPOS_BULTO_RES { COD = t.Cad("COD"), DESCRIP = t.Cad("DESCRIP") })
                .ToArray();
        }

        /// <summary>
        /// Asigna el palé (entero si p_c_uni1 es null, si no esa cantidad) a la línea del pedido en
        /// una línea de albarán (abre el albarán si no viene) y, si procede, en un bulto.
        /// </summary>
        public void CONFIRMA_GACAJACONT(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido,
            int p_n_lin, string p_gacaja_cod, decimal? p_c_uni1, ref string p_ggalbtip_cod, ref int? p_n_albaran, ref string p_n_lin_alb,
            string p_gvpalletip_cod, int? p_n_bulto, out string p_mensaje)
        {
            p_mensaje = null;
            var datos = Datos;
            var pedido = datos.Buscar("GGPEDCAB", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido);
            if (pedido == null)
                throw new Exception(String.Format("No existe el pedido {0}/{1}.", p_ggpedtip_cod, p_n_pedido));
            var linea = datos.LineaPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin);
            if (linea == null)
                throw new Exception(String.Format("No existe la línea {0} del pedido {1}/{2}.", p_n_lin, p_ggpedtip_cod, p_n_pedido));
            var caja = datos.Buscar("GACAJA", p_empgrupo_cod, p_gacaja_cod);
            if (caja == null || !UtilidadesMemoria.EsActiva(caja) || caja.Cad("EXPEDICION_SN") == "S")
                throw new Exception(String.Format("El palé {0} no está disponible.", p_gacaja_cod));
            if (caja.Cad("GAART_COD") != linea.Cad("GAART_COD"))
                throw new Exception(String.Format("El palé {0} no es del artículo {1}.", p_gacaja_cod, linea.Cad("GAART_COD")));
            if (caja.Cad("GALMACEN_COD") != linea.Cad("GALMACEN_COD"))
                throw new Exception(String.Format("El palé {0} no es del almacén {1}.", p_gacaja_cod, linea.Cad("GALMACEN_COD")));

            var completo = !p_c_uni1.HasValue;
            var cantidad = completo ? caja.Dec("C_UNI1") : p_c_uni1.Value;
            if (cantidad <= 0)
                throw new Exception("La cantidad a extraer debe ser mayor que cero.");
            if (cantidad > caja.Dec("C_UNI1"))
            {
                p_mensaje = "PREGUNTA_REAPROVISIONAR_PICKING";
                return;
            }

            // Albarán: el indicado, o uno nuevo del tipo que el pedido da a sus albaranes.
            DataRow albaran;
            if (!String.IsNullOrEmpty(p_ggalbtip_cod) && p_n_albaran.HasValue)
            {
                albaran = datos.Buscar("GGALBCAB", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggalbtip_cod, p_n_albaran.Value);
                if (albaran == null)
                    throw new Exception(String.Format("No existe el albarán {0}/{1}.", p_ggalbtip_cod, p_n_albaran));
                if (albaran.Cad("ESTADO") != "P")
                    throw new Exception(String.Format("El albarán {0}/{1} ya está expedido.", p_ggalbtip_cod, p_n_albaran));
            }
            else
            {
                var tipo = pedido.Cad("GGALBTIP_COD");
                if (String.IsNullOrEmpty(tipo))
                    throw new Exception(String.Format("El pedido {0}/{1} no tiene tipo de albarán.", p_ggpedtip_cod, p_n_pedido));
                var numero = datos.Filas("GGALBCAB").Where(a => a.Cad("EMPGRUPO_COD") == p_empgrupo_cod && a.Cad("EMP_COD") == p_emp_cod
                    && a.Cad("TIP_VC") == p_tip_vc && a.Cad("GGALBTIP_COD") == tipo).Select(a => a.EntN("N_ALBARAN") ?? 0).DefaultIfEmpty(0).Max() + 1;
                albaran = datos.Insertar("GGALBCAB", "EMPGRUPO_COD", p_empgrupo_cod, "EMP_COD", p_emp_cod, "TIP_VC", p_tip_vc, "GGALBTIP_COD", tipo,
                    "N_ALBARAN", numero, "F_ALBARAN", DateTime.Today, "ESTADO", "P", "GGPEDTIP_COD", p_ggpedtip_cod, "N_PEDIDO", p_n_pedido,
                    "GGCLIPR_COD", pedido["GGCLIPR_COD"]);
            }
            var ggalbtip_cod = albaran.Cad("GGALBTIP_COD");
            var n_albaran = albaran.EntN("N_ALBARAN").Value;

            // Bulto: el indicado, o uno nuevo del tipo indicado con su propio SSCC.
            int? n_bulto = null;
            if (p_n_bulto.HasValue)
            {
                var bulto = datos.Buscar("GVBULTO", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_bulto.Value);
                if (bulto == null)
                    throw new Exception(String.Format("No existe el bulto {0} del pedido {1}/{2}.", p_n_bulto, p_ggpedtip_cod, p_n_pedido));
                if (bulto.EntN("N_ALBARAN").HasValue)
                    throw new Exception(String.Format("El bulto {0} ya está en el albarán {1}/{2}.", p_n_bulto, bulto.Cad("GGALBTIP_COD"), bulto.EntN("N_ALBARAN")));
                n_bulto = p_n_bulto;
            }
            else if (!String.IsNullOrEmpty(p_gvpalletip_cod))
            {
                if (datos.Buscar("GVPALLETIP", p_gvpalletip_cod) == null)
                    throw new Exception(String.Format("No existe el tipo de bulto {0}.", p_gvpalletip_cod));
                n_bulto = datos.Filas("GVBULTO").Where(b => b.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido))
                    .Select(b => b.EntN("N_BULTO") ?? 0).DefaultIfEmpty(0).Max() + 1;
                datos.Insertar("GVBULTO", "EMPGRUPO_COD", p_empgrupo_cod, "EMP_COD", p_emp_cod, "TIP_VC", p_tip_vc, "GGPEDTIP_COD", p_ggpedtip_cod,
                    "N_PEDIDO", p_n_pedido, "N_BULTO", n_bulto, "GVPALLETIP_COD", p_gvpalletip_cod, "GACAJA_COD", datos.NuevoSscc(p_empgrupo_cod, p_emp_cod),
                    "IMPRESO_SN", "N");
            }

            var n_lin_alb = datos.Filas("GGPEDLCAJA").Where(l => l.EsDeAlbaran(p_empgrupo_cod, p_emp_cod, p_tip_vc, ggalbtip_cod, n_albaran))
                .Select(l => l.EntN("N_LIN_ALB") ?? 0).DefaultIfEmpty(0).Max() + 1;
            datos.Insertar("GGPEDLCAJA", "EMPGRUPO_COD", p_empgrupo_cod, "EMP_COD", p_emp_cod, "TIP_VC", p_tip_vc, "GGALBTIP_COD", ggalbtip_cod,
                "N_ALBARAN", n_albaran, "N_LIN_ALB", n_lin_alb, "GGPEDTIP_COD", p_ggpedtip_cod, "N_PEDIDO", p_n_pedido, "N_LIN", p_n_lin,
                "GACAJA_COD", p_gacaja_cod, "C_UNI1", cantidad, "N_BULTO", n_bulto, "CONFIRMADO_SN", "N");

            if (completo)
                caja["EXPEDICION_SN"] = "S";
            else
            {
                caja["C_UNI1"] = caja.Dec("C_UNI1") - cantidad;
                caja["ESTADO"] = "AB";
            }
            linea["C_PREP1"] = linea.Dec("C_PREP1") + cantidad;

            p_ggalbtip_cod = ggalbtip_cod;
            p_n_albaran = n_albaran;
            p_n_lin_alb = n_lin_alb.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Confirma lo preparado del pedido en su albarán abierto (el indicado, si no el abierto del
        /// pedido que tenga algo preparado, si no el primero abierto): lo preparado pasa a servido,
        /// los palés completos y los abiertos que quedan a cero salen del stock y el albarán queda
        /// expedido.
        /// </summary>
        public void GGPEDLCAJA_CONFIRMA(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido,
            ref string p_ggalbtip_cod, ref int? p_n_albaran, out string p_mensaje_info)
        {
            const string nadaPreparado = "No hay nada preparado para confirmar.";
            var datos = Datos;
            Func<DataRow, List<DataRow>> pendientes = a => datos.Filas("GGPEDLCAJA")
                .Where(l => l.EsDeAlbaran(p_empgrupo_cod, p_emp_cod, p_tip_vc, a.Cad("GGALBTIP_COD"), a.EntN("N_ALBARAN"))
                    && l.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido) && l.Cad("CONFIRMADO_SN") != "S")
                .OrderBy(l => l.EntN("N_LIN_ALB")).ToList();

            DataRow albaran;
            if (!String.IsNullOrEmpty(p_ggalbtip_cod) && p_n_albaran.HasValue)
            {
                albaran = datos.Buscar("GGALBCAB", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggalbtip_cod, p_n_albaran.Value);
                if (albaran == null)
                    throw new Exception(String.Format("No existe el albarán {0}/{1}.", p_ggalbtip_cod, p_n_albaran));
            }
            else
            {
                var abiertos = datos.Filas("GGALBCAB").Where(a => a.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido) && a.Cad("ESTADO") == "P")
                    .OrderBy(a => a.Cad("GGALBTIP_COD"), StringComparer.Ordinal).ThenBy(a => a.EntN("N_ALBARAN")).ToList();
                albaran = abiertos.FirstOrDefault(a => pendientes(a).Count > 0) ?? abiertos.FirstOrDefault();
            }
            if (albaran == null)
            {
                p_mensaje_info = nadaPreparado;
                return;
            }
            p_ggalbtip_cod = albaran.Cad("GGALBTIP_COD");
            p_n_albaran = albaran.EntN("N_ALBARAN");

            var lineasAlbaran = albaran.Cad("ESTADO") == "P" ? pendientes(albaran) : new List<DataRow>();
            if (lineasAlbaran.Count == 0)
            {
                p_mensaje_info = nadaPreparado;
                return;
            }

            foreach (var l in lineasAlbaran)
            {
                l["CONFIRMADO_SN"] = "S";
                var linea = datos.LineaPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, l.EntN("N_LIN").Value);
                if (linea != null)
                {
                    linea["C_SERV1"] = linea.Dec("C_SERV1") + l.Dec("C_UNI1");
                    linea["C_PREP1"] = Math.Max(0m, linea.Dec("C_PREP1") - l.Dec("C_UNI1"));
                }
                var caja = datos.Buscar("GACAJA", p_empgrupo_cod, l.Cad("GACAJA_COD"));
                if (caja != null && (caja.Cad("EXPEDICION_SN") == "S" || caja.Dec("C_UNI1") == 0))
                {
                    caja["ESTADO"] = "B";
                    caja["F_ULT_MOV"] = albaran["F_ALBARAN"];
                }
            }
            albaran["ESTADO"] = "E";
            foreach (var n_bulto in lineasAlbaran.Select(l => l.EntN("N_BULTO")).Where(b => b.HasValue).Distinct())
            {
                var bulto = datos.Buscar("GVBULTO", p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, n_bulto.Value);
                if (bulto != null)
                {
                    bulto["GGALBTIP_COD"] = p_ggalbtip_cod;
                    bulto["N_ALBARAN"] = p_n_albaran;
                }
            }

            var pales = lineasAlbaran.Select(l => l.Cad("GACAJA_COD")).Distinct().Count();
            var lineas = lineasAlbaran.Select(l => l.EntN("N_LIN")).Distinct().Count();
            p_mensaje_info = String.Format("Albarán {0}/{1}: {2} {3} en {4} {5}.", p_ggalbtip_cod, p_n_albaran,
                pales, pales == 1 ? "palé" : "palés", lineas, lineas == 1 ? "línea" : "líneas");
        }

        public Rf_sga_pkg__SGA_DAME_BULTOS_PDTES_IMP_RES[] SGA_DAME_BULTOS_PDTES_IMP(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc,
            string p_ggpedtip_cod, int p_n_pedido)
        {
            return Bultos(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido)
                .Where(b => b.EntN("N_ALBARAN").HasValue && b.Cad("IMPRESO_SN") != "S")
                .Select(b => new Rf_sga_pkg__SGA_DAME_BULTOS_PDTES_IMP_RES { GGALBTIP_COD = b.Cad("GGALBTIP_COD"), N_ALBARAN = b.EntN("N_ALBARAN"), N_BULTO = b.EntN("N_BULTO") })
                .ToArray();
        }

        public void PON_GGPEDLIN_HIST_S(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, int p_n_lin)
        {
            var linea = Datos.LineaPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_lin);
            if (linea != null)
                linea["HIST_SN"] = "S";
        }

        IEnumerable<DataRow> Bultos(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido)
        {
            return Datos.Filas("GVBULTO").Where(b => b.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido)).OrderBy(b => b.EntN("N_BULTO"));
        }

        IEnumerable<DataRow> LineasCaja(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido, int? p_n_bulto)
        {
            return Datos.Filas("GGPEDLCAJA").Where(l => l.EsDePedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido) && l.EntN("N_BULTO") == p_n_bulto)
                .OrderBy(l => l.Cad("GGALBTIP_COD"), StringComparer.Ordinal).ThenBy(l => l.EntN("N_ALBARAN")).ThenBy(l => l.EntN("N_LIN_ALB"));
        }

        public Rf_sga_pkg__DAME_BULTOS_RES[] DAME_BULTOS(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod, int p_n_pedido)
        {
            return Bultos(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido)
                .Select(b => new Rf_sga_pkg__DAME_BULTOS_RES
                {
                    N_BULTO = b.EntN("N_BULTO"),
                    GVPALLETIP_COD = b.Cad("GVPALLETIP_COD"),
                    GACAJA_COD = b.Cad("GACAJA_COD"),
                    C_UNI1 = LineasCaja(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, b.EntN("N_BULTO")).Sum(l => l.Dec("C_UNI1")),
                    GGALBTIP_COD = b.Cad("GGALBTIP_COD"),
                    N_ALBARAN = b.EntN("N_ALBARAN"),
                }).ToArray();
        }

        public Rf_sga_pkg__DAME_DETALLE_BULTO_RES[] DAME_DETALLE_BULTO(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod,
            int p_n_pedido, int? p_n_bulto)
        {
            return LineasCaja(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido, p_n_bulto)
                .Select(l => new Rf_sga_pkg__DAME_DETALLE_BULTO_RES { GACAJA_COD = l.Cad("GACAJA_COD"), C_UNI1 = l.DecN("C_UNI1") })
                .ToArray();
        }

        /// <summary>
        /// Líneas del pedido para PedidoVenta.Obtener: artículo, almacén, pendiente en primera y
        /// segunda unidad, preparado y disponible (primera unidad); lo disponible incluye lo ya
        /// preparado para la línea.
        /// </summary>
        public Rf_sga_pkg__DAME_LINEAS_PEDIDO_RES[] DAME_LINEAS_PEDIDO(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_ggpedtip_cod,
            int p_n_pedido)
        {
            var datos = Datos;
            return datos.LineasPedido(p_empgrupo_cod, p_emp_cod, p_tip_vc, p_ggpedtip_cod, p_n_pedido).Select(l =>
            {
                var articulo = datos.Buscar("GAART", p_empgrupo_cod, l.Cad("GAART_COD"));
                var uni1 = articulo == null ? null : articulo.Cad("GAUNITIP_COD_UNI1");
                var uni2 = articulo == null ? null : articulo.Cad("GAUNITIP_COD_UNI2");
                var pendiente = UtilidadesMemoria.Pendiente(l);
                return new Rf_sga_pkg__DAME_LINEAS_PEDIDO_RES
                {
                    N_LIN = l.EntN("N_LIN").Value,
                    GAART_COD = l.Cad("GAART_COD"),
                    DESCRIP = articulo == null ? null : articulo.Cad("DESCRIP"),
                    GAUNITIP_COD_UNI1 = uni1,
                    GAUNITIP_COD_UNI2 = uni2,
                    GALMACEN_COD = l.Cad("GALMACEN_COD"),
                    C_PEND1 = pendiente,
                    C_PEND2 = String.IsNullOrEmpty(uni2) ? null
                        : Global.GAUNITIP_C_CONVER_GAART(transaccion, p_empgrupo_cod, l.Cad("GAART_COD"), DateTime.Today, uni1, null, uni2, pendiente),
                    C_PREP1 = l.Dec("C_PREP1"),
                    C_DISPO1 = datos.CajasDisponibles(p_empgrupo_cod, l.Cad("GAART_COD"), l.Cad("GALMACEN_COD")).Sum(c => c.Dec("C_UNI1")) + l.Dec("C_PREP1"),
                };
            }).ToArray();
        }
    }
}
