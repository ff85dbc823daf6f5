// Stand-in for the ERP's Oracle schema: the tables of the in-memory database (BaseDatosMemoria),
// only the columns that the stand-in packages, the renderer and src/ read or write.
using System;
using System.Data;
using System.Linq;

namespace Dalrazo.Bd.Utilidades
{
    internal static class EsquemaMemoria
    {
        // Columnas "NOMBRE[:tipo]" (tipo: i entero, m decimal, d fecha; sin tipo, texto); las
        // primeras p_nclave forman la clave primaria, en ese orden.
        static readonly string[][] Tablas =
        {
            new[] { "3", "PARAMETROS", "NOMBRE", "EMPGRUPO_COD", "EMP_COD", "VALOR" },
            new[] { "2", "GAART", "EMPGRUPO_COD", "GAART_COD", "DESCRIP", "GAUNITIP_COD_UNI1", "GAUNITIP_COD_UNI2", "GAUNITIP_COD_PRESEN", "PRESEN", "ENVASES_INNER:i" },
            new[] { "3", "GAUNITIP_GAART", "EMPGRUPO_COD", "GAART_COD", "GAUNITIP_COD", "FACTOR:m" },
            new[] { "3", "GAUBIC", "EMPGRUPO_COD", "GALMACEN_COD", "GAUBIC_COD", "PICKING_SN" },
            new[] { "2", "GACAJA", "EMPGRUPO_COD", "GACAJA_COD", "GAART_COD", "GALMACEN_COD", "GAUBIC_COD", "GALOTES_COD", "F_CADUCIDAD:d", "C_UNI1:m", "ESTADO", "EXPEDICION_SN", "F_ULT_MOV:d" },
            new[] { "2", "GGCLIPR", "EMPGRUPO_COD", "GGCLIPR_COD:i", "NOMBRE", "EMAIL" },
            new[] { "4", "GGCLICLASI", "EMPGRUPO_COD", "TIP_VC", "GGCLIPR_COD:i", "GGCLATIP_COD", "GGCLASIF_COD" },
            new[] { "5", "GGPEDCAB", "EMPGRUPO_COD", "EMP_COD", "TIP_VC", "GGPEDTIP_COD", "N_PEDIDO:i", "GGCLIPR_COD:i", "F_PED:d", "GGALBTIP_COD", "GGMENVIO_COD" },
            new[] { "6", "GGPEDLIN", "EMPGRUPO_COD", "EMP_COD", "TIP_VC", "GGPEDTIP_COD", "N_PEDIDO:i", "N_LIN:i", "GAART_COD", "GALMACEN_COD", "C_UNI1:m", "C_PREP1:m", "C_SERV1:m", "HIST_SN" },
            new[] { "7", "GGOBSER", "EMPGRUPO_COD", "EMP_COD", "TIP_VC", "GGPEDTIP_COD", "N_PEDIDO:i", "OBSTIP", "N_OBSER:i", "TEXTO" },
            new[] { "5", "GGALBCAB", "EMPGRUPO_COD", "EMP_COD", "TIP_VC", "GGALBTIP_COD", "N_ALBARAN:i", "F_ALBARAN:d", "ESTADO", "GGPEDTIP_COD", "N_PEDIDO:i", "GGCLIPR_COD:i" },
            // Una fila por línea de albarán: el palé (o la parte de él) asignado a una línea del pedido.
            new[] { "6", "GGPEDLCAJA", "EMPGRUPO_COD", "EMP_COD", "TIP_VC", "GGALBTIP_COD", "N_ALBARAN:i", "N_LIN_ALB:i", "GGPEDTIP_COD", "N_PEDIDO:i", "N_LIN:i", "GACAJA_COD", "C_UNI1:m", "N_BULTO:i", "CONFIRMADO_SN" },
            new[] { "6", "GVBULTO", "EMPGRUPO_COD", "EMP_COD", "TIP_VC", "GGPEDTIP_COD", "N_PEDIDO:i", "N_BULTO:i", "GVPALLETIP_COD", "GACAJA_COD", "GGALBTIP_COD", "N_ALBARAN:i", "IMPRESO_SN" },
            new[] { "1", "GVPALLETIP", "COD", "DESCRIP" },
            new[] { "1", "GGMENVIO", "COD", "DESCRIP" },
            new[] { "1", "MENSAJES", "ID:i", "PARA", "ASUNTO", "FICHERO", "ENVIADO_SN" },
            new[] { "5", "PLANTILLAS", "EMPGRUPO_COD", "EMP_COD", "DOCUMENTO", "TIPO", "OPCION", "DESCRIP" },
        };

        public static DataSet Crear()
        {
            var datos = new DataSet("ERP");
            foreach (var definicion in Tablas)
            {
                var tabla = datos.Tables.Add(definicion[1]);
                foreach (var c in definicion.Skip(2))
                {
                    var partes = c.Split(':');
                    var tipo = partes.Length == 1 ? typeof(string) : partes[1] == "i" ? typeof(int) : partes[1] == "m" ? typeof(decimal) : typeof(DateTime);
                    tabla.Columns.Add(partes[0], tipo).ColumnMapping = MappingType.Attribute;
                }
                tabla.PrimaryKey = tabla.Columns.Cast<DataColumn>().Take(int.Parse(definicion[0])).ToArray();
            }
            return datos;
        }
    }
}
