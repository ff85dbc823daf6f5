/*
 * Builds unit converters that turn article quantities between a stored unit and the unit chosen
 * for display, which must be either the article's first unit or its presentation unit. The three
 * Obtener overloads validate their arguments. The two article-bound overloads read the article's
 * units once through DAME_UNIDADES_ARTICULO and fix the origin and destination in a
 * ConversorUnidadesArticulo. The third returns a ConversorUnidades that keeps only the group and
 * the display choice, and looks up units per article on each call. Conversions run inside the
 * caller's transaction and skip the database when the origin and destination codes are equal.
 */
using System;
using System.Data;
using Dalrazo.Bd.Utilidades;
using Dalrazo.Datos;

namespace Dalrazo.Bd.ConversionUnidades
{
	public static class Conversor
	{
		/// <summary>
		/// The origin unit is taken from the caller as given, and only the destination comes from
		/// the display setting. A null p_paramSGA_GAUNITIP_VISUAL fails the check below with
		/// ArgumentException rather than ArgumentNullException, because null equals neither
		/// literal.
		/// </summary>
		public static IConversorUnidadesArticulo Obtener(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, string p_gaunitip_ori, string p_paramSGA_GAUNITIP_VISUAL)
		{
			if (p_empgrupo_cod == null)
				throw new ArgumentNullException(nameof(p_empgrupo_cod));
			if (p_gaart_cod == null)
				throw new ArgumentNullException(nameof(p_gaart_cod));
			if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN")
				throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", nameof(p_paramSGA_GAUNITIP_VISUAL));

			Gaart_pkg.DAME_UNIDADES_ARTICULO(p_transaccion, p_empgrupo_cod, p_gaart_cod, out string unidadArticulo1, out string unidadArticuloPresentacion, null);

			string unidadArticuloDestino;
			if (p_paramSGA_GAUNITIP_VISUAL == "UNI1")
				unidadArticuloDestino = unidadArticulo1;
			else
				unidadArticuloDestino = unidadArticuloPresentacion;

			return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, p_gaunitip_ori, unidadArticuloDestino);
		}

		/// <summary>
		/// This works like the overload above, except that the origin is picked from the article's
		/// own units instead of being passed in. Example: with PRESEN and PrimeraUnidad, the
		/// converter goes from the first unit to the presentation unit. With PRESEN and the other
		/// type, both ends are the presentation unit, so every conversion returns its input
		/// unchanged.
		/// </summary>
		public static IConversorUnidadesArticulo Obtener(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, string p_paramSGA_GAUNITIP_VISUAL)
		{
			if (p_empgrupo_cod == null)
				throw new ArgumentNullException(nameof(p_empgrupo_cod));
			if (p_gaart_cod == null)
				throw new ArgumentNullException(nameof(p_gaart_cod));
			if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN")
				throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", nameof(p_paramSGA_GAUNITIP_VISUAL));

			Gaart_pkg.DAME_UNIDADES_ARTICULO(p_transaccion, p_empgrupo_cod, p_gaart_cod, out string unidadArticulo1, out string unidadArticuloPresentacion, null);

			string unidadArticuloDestino;
			if (p_paramSGA_GAUNITIP_VISUAL == "UNI1")
				unidadArticuloDestino = unidadArticulo1;
			else
				unidadArticuloDestino = unidadArticuloPresentacion;

			if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad)
				return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, unidadArticulo1, unidadArticuloDestino);
			else
				return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, unidadArticuloPresentacion, unidadArticuloDestino);
		}

		/// <summary>
		/// Only the group and the display setting are checked here. The article is supplied on each
		/// call, so no article lookup happens at this point.
		/// </summary>
		public static IConversorUnidades Obtener(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_paramSGA_GAUNITIP_VISUAL)
		{
			if (p_empgrupo_cod == null)
				throw new ArgumentNullException(nameof(p_empgrupo_cod));
			if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN")
				throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", nameof(p_paramSGA_GAUNITIP_VISUAL));

			return new ConversorUnidades(p_transaccion, p_empgrupo_cod, p_paramSGA_GAUNITIP_VISUAL);
		}

		/// <summary>
		/// Holds a fixed origin and destination unit for one article; both codes are resolved when
		/// the instance is built and are never refreshed.
		/// </summary>
		class ConversorUnidadesArticulo : IConversorUnidadesArticulo
		{
			readonly IDbTransaction transaccion;
			readonly string empgrupo_cod;
			readonly string gaart_cod;
			readonly string gaunitip_ori;
			readonly string gaunitip_des;

			public ConversorUnidadesArticulo(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, string p_gaunitip_cod, string p_gaunitip_des)
			{
				transaccion = p_transaccion;
				empgrupo_cod = p_empgrupo_cod;
				gaart_cod = p_gaart_cod;
				gaunitip_ori = p_gaunitip_cod;
				gaunitip_des = p_gaunitip_des;
			}

			/// <summary>
			/// Converts a quantity in the display unit back to the origin unit. The unit arguments
			/// are passed in the opposite order from ConvertirAVisual, so the two methods invert
			/// each other. Equal codes, including both null, short-circuit and return the input as
			/// is, including a null quantity.
			/// </summary>
			public decimal? ConvertirVisual(decimal? p_cantidadVisual)
			{
				if (gaunitip_ori == gaunitip_des)
					return p_cantidadVisual;
				
				// DateTime.Now is the reference date, so the conversion uses whatever is valid at
				// the moment of the call.
				return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, gaart_cod, DateTime.Now, gaunitip_des, null, gaunitip_ori, p_cantidadVisual);
			}

			public decimal? ConvertirAVisual(decimal? p_cantidad)
			{
				if (gaunitip_ori == gaunitip_des)
					return p_cantidad;

				return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, gaart_cod, DateTime.Now, gaunitip_ori, null, gaunitip_des, p_cantidad);
			}
		}

		/// <summary>
		/// Keeps no article state: each method queries the article's units by code, so one instance
		/// can serve many articles.
		/// </summary>
		class ConversorUnidades : IConversorUnidades
		{
			readonly IDbTransaction transaccion;
			readonly string empgrupo_cod;
			readonly string paramSGA_GAUNITIP_VISUAL;

			public ConversorUnidades(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_paramSGA_GAUNITIP_VISUAL)
			{
				transaccion = p_transaccion;
				empgrupo_cod = p_empgrupo_cod;
				paramSGA_GAUNITIP_VISUAL = p_paramSGA_GAUNITIP_VISUAL;
			}

			/// <summary>
			/// Resolves the source unit through DAME_UNIDADES_ARTICULO and then delegates to the
			/// string overload, which reads the article again through DAME_ARTICULO_PRESEN, so one
			/// call performs two unit lookups.
			/// </summary>
			public decimal? ConvertirVisual(string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, decimal? p_cantidadVisual)
			{
				Gaart_pkg.DAME_UNIDADES_ARTICULO(transaccion, empgrupo_cod, p_gaart_cod, out string unidadArticulo1, out string unidadArticuloPresentacion, null);

				string unidadArticulo;
				if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad)
					unidadArticulo = unidadArticulo1;
				else
					unidadArticulo = unidadArticuloPresentacion;

				return ConvertirVisual(p_gaart_cod, unidadArticulo, p_cantidadVisual);
			}

			public decimal? ConvertirAVisual(string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, decimal? p_cantidad)
			{
				// This uses a different lookup from ConvertirVisual(string, TipoUnidadArticulo,
				// ...), which uses DAME_UNIDADES_ARTICULO; both take the article's presentation unit.
				Cs_accspy_pkg.DAME_ARTICULO_PRESEN(transaccion, empgrupo_cod, p_gaart_cod, out string gaartPresen, out string gaartBase, out string gaartUn1_envases_inner, out string gaartUn1_cod, out string gaartUn1_presenenv_cod, out string gaartPresen_cod);

				string unidadArticulo;
				if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad) unidadArticulo = gaartUn1_cod;
				else unidadArticulo = gaartPresen_cod;

				string unidadArticuloDestino;
				if (paramSGA_GAUNITIP_VISUAL == "UNI1") unidadArticuloDestino = gaartUn1_cod;
				else unidadArticuloDestino = gaartPresen_cod;

				// Unlike the string overloads below, this path has no null-or-empty check; only
				// equal codes skip the conversion.
				if (unidadArticulo == unidadArticuloDestino) return p_cantidad;

				return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, p_gaart_cod, DateTime.Now, unidadArticulo, null, unidadArticuloDestino, p_cantidad);
			}

			public decimal? ConvertirVisual(string p_gaart_cod, string p_gaunitip_cod, decimal? p_cantidadVisual)
			{
				Cs_accspy_pkg.DAME_ARTICULO_PRESEN(transaccion, empgrupo_cod, p_gaart_cod, out string gaartPresen, out string gaartBase, out string gaartUn1_envases_inner, out string gaartUn1_cod, out string gaartUn1_presenenv_cod, out string gaartPresen_cod);

				string unidadDestino;
				if (paramSGA_GAUNITIP_VISUAL == "UNI1") unidadDestino = gaartUn1_cod;
				else unidadDestino = gaartPresen_cod;

				// The quantity is returned unchanged when the codes match or either code is null
				// or empty. An article with no display unit set therefore passes values through
				// without calling the conversion.
				if (p_gaunitip_cod == unidadDestino || String.IsNullOrEmpty(p_gaunitip_cod) || String.IsNullOrEmpty(unidadDestino))
					return p_cantidadVisual;

				// The display unit goes first and the requested unit second, the reverse of
				// ConvertirAVisual below.
				return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, p_gaart_cod, DateTime.Now, unidadDestino, null, p_gaunitip_cod, p_cantidadVisual);
			}

			public decimal? ConvertirAVisual(string p_gaart_cod, string p_gaunitip_cod, decimal? p_cantidad)
			{
				Cs_accspy_pkg.DAME_ARTICULO_PRESEN(transaccion, empgrupo_cod, p_gaart_cod, out string gaartPresen, out string gaartBase, out string gaartUn1_envases_inner, out string gaartUn1_cod, out string gaartUn1_presenenv_cod, out string gaartPresen_cod);

				string unidadDestino;
				if (paramSGA_GAUNITIP_VISUAL == "UNI1") unidadDestino = gaartUn1_cod;
				else unidadDestino = gaartPresen_cod;

				if (p_gaunitip_cod == unidadDestino || String.IsNullOrEmpty(p_gaunitip_cod) || String.IsNullOrEmpty(unidadDestino))
					return p_cantidad;

				return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, p_gaart_cod, DateTime.Now, p_gaunitip_cod, null, unidadDestino, p_cantidad);
			}
		}
	}
}
