using System;
using Dalrazo.Datos;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Cantidad de un artículo, normalmente en la unidad de visualización.
    /// </summary>
    public struct Cantidad
    {
        private readonly Decimal valor;

        public Cantidad(Decimal valor)
        {
            this.valor = valor;
        }

        /// <summary>
        /// Cantidad en la unidad de visualización a partir de la cantidad en la unidad del conversor.
        /// </summary>
        public Cantidad(Decimal valor, IConversorUnidadesArticulo conversor)
            : this(conversor.ConvertirAVisual(valor) ?? 0)
        {
        }

        public static implicit operator Cantidad(Decimal valor)
        {
            return new Cantidad(valor);
        }

        public static explicit operator Decimal(Cantidad cantidad)
        {
            return cantidad.valor;
        }

        public static Cantidad operator +(Cantidad a, Cantidad b)
        {
            return new Cantidad(a.valor + b.valor);
        }

        public static Cantidad operator -(Cantidad a, Cantidad b)
        {
            return new Cantidad(a.valor - b.valor);
        }

        public static Boolean operator <(Cantidad a, Cantidad b)
        {
            return a.valor < b.valor;
        }

        public static Boolean operator >(Cantidad a, Cantidad b)
        {
            return a.valor > b.valor;
        }

        public static Boolean operator <=(Cantidad a, Cantidad b)
        {
            return a.valor <= b.valor;
        }

        public static Boolean operator >=(Cantidad a, Cantidad b)
        {
            return a.valor >= b.valor;
        }

        /// <summary>
        /// Sin ceros decimales a la derecha: 12,500 se muestra como 12,5.
        /// </summary>
        public override String ToString()
        {
            return valor.ToString("0.############################");
        }
    }
}
