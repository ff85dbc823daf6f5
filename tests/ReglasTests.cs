/*
 * Checks the rules under the jobs, each against a fresh Prueba, mostly inside Conector.Ejecutar
 * with its transaction: unit conversions per article, a shipping method lookup, rollback when the
 * work fails, Cantidad arithmetic and display, pallet code shortening and reading labels by
 * application identifier.
 */
using System;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Datos;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;
using Dalrazo.Sga.Expedicion.Bd;
using Xunit;

namespace Dalrazo.Sga.Expedicion.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: units, transactions, quantities, labels and
    /// pallet codes.
    /// </summary>
    public class ReglasTests
    {
        [Fact]
        public void LosConversores_PasanEntreUnidadesConLosFactoresDelArticulo()
        {
            // AGUA15: UN, and CAJ of 12 UN; ARROZ1: KG only.
            new Prueba().Conector.Ejecutar(c =>
            {
                var aPresentacion = Conversor.Obtener(c.Transaccion, "G1", "AGUA15", "UN", "PRESEN");
                // 24 UN make 2 boxes of 12, and converting back gives 24 again.
                Assert.Equal(2m, aPresentacion.ConvertirAVisual(24));
                Assert.Equal(24m, aPresentacion.ConvertirVisual(2));
                // A missing quantity passes through as null.
                Assert.Null(aPresentacion.ConvertirAVisual(null));

                // Selected by unit type rather than by code: 2 presentations of 12 become 24 in
                // UNI1.
                Assert.Equal(24m, Conversor.Obtener(c.Transaccion, "G1", "AGUA15", TipoUnidadArticulo.Presentacion, "UNI1").ConvertirAVisual(2));

                var unidades = Conversor.Obtener(c.Transaccion, "G1", "PRESEN");
                Assert.Equal(2m, unidades.ConvertirAVisual("AGUA15", TipoUnidadArticulo.PrimeraUnidad, 24));
                Assert.Equal(24m, unidades.ConvertirVisual("AGUA15", "UN", 2));
                // ARROZ1 has only KG, so 5 stays 5.
                Assert.Equal(5m, unidades.ConvertirAVisual("ARROZ1", "KG", 5));

                // A lower-case unit name is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => Conversor.Obtener(c.Transaccion, "G1", "AGUA15", "UN", "uni1"));
            });
        }

        [Fact]
        public void LaFormaDeEnvio_DaSuDescripcion()
        {
            new Prueba().Conector.Ejecutar(c =>
            {
                Assert.Equal("Agencia", Ggmenvio_pkg.DESCRIP(c.Transaccion, "AG"));
                // An unknown code yields null rather than an error.
                Assert.Null(Ggmenvio_pkg.DESCRIP(c.Transaccion, "XX"));
            });
        }

        [Fact]
        public void UnEjecutarQueFalla_NoDejaRastro()
        {
            var p = new Prueba();
            var error = Assert.Throws<InvalidOperationException>(() => p.Conector.Ejecutar(c =>
            {
                c.Cs_accspy_pkg.ACTUALIZA_GGPEDLIN_C_UNI1("G1", "E1", "V", "PV", 1, 1, 1m);
                throw new InvalidOperationException("fallo");
            }));
            Assert.Equal("fallo", error.Message);
            Assert.Equal(1560m, p.Linea(1, 1)["C_UNI1"]);
        }

        [Fact]
        public void LasCantidades_SumanComparanYSeMuestranSinCerosDeMas()
        {
            Cantidad a = 12.500m, b = 2;
            // Replace makes the check independent of the culture's decimal separator; the extra
            // zeros of 12.500 are not shown.
            Assert.Equal("14.5", (a + b).ToString().Replace(',', '.'));
            Assert.Equal(10.5m, (decimal)(a - b));
            Assert.True(b < a && a >= 12.5m);
            new Prueba().Conector.Ejecutar(c =>
                Assert.Equal(2m, (decimal)new Cantidad(24, Conversor.Obtener(c.Transaccion, "G1", "AGUA15", "UN", "PRESEN"))));
        }

        [Fact]
        public void ElCodigoDelPale_SeAcortaASusUltimosCaracteres()
        {
            // The last 4 characters are kept after "...", and shorter codes are left as they are.
            Assert.Equal("...6789", PalesPorUbicacion.AcortarCodigoPale("123456789", 4));
            Assert.Equal("123", PalesPorUbicacion.AcortarCodigoPale("123", 4));
            Assert.Null(PalesPorUbicacion.AcortarCodigoPale("", 4));
        }

        [Theory]
        [InlineData("084123450000000010", "00", "084123450000000010")]
        [InlineData("(00)084123450000000010(10)L2701", "10", "L2701")]
        [InlineData("]C110L2701\u001d0208412345000012", "02", "08412345000012")]
        [InlineData("(3102)001500", "3102", "001500")]
        [InlineData("AGUA15", "00", null)]
        [InlineData("(00)0841234500", "00", null)]
        public void LaEtiqueta_SeLeePorIdentificadoresDeAplicacion(string etiqueta, string clave, string valor)
        {
            using (var cuadro = new CuadroTextoEANUC { Text = etiqueta })
                Assert.Equal(valor, cuadro.ObtenerValorClave(clave));
        }
    }
}
