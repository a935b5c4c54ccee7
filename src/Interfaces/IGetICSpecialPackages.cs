/*
 * Returns a list of packages whose element type the caller chooses.
 */
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    public interface IGetICSpecialPackages
    {
        List<TSource> GetICSpecialPackages<TSource>();
    }
}
