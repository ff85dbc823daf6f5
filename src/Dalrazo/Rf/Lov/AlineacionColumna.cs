/*
 * Column alignment for a value list; Derecha right-aligns cells.
 */
namespace Dalrazo.Rf.Lov
{
    public enum AlineacionColumna
    {
        Izquierda,
        Derecha
    }
}
