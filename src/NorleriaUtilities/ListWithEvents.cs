using System.Collections.Generic;

namespace NorleriaUtilities
{
    /// <summary>
    /// A list of values, such as the coefficients of a polynomial.
    /// </summary>
    public class ListWithEvents<T> : List<T>
    {
    }
}
