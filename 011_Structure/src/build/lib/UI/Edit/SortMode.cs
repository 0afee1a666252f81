/*
 * Sort modes: Index at 0 and Name, which implicitly takes 1.
 */
using System;

namespace Structure
{
    public enum SortMode : int
    {
        Index = 0,
        Name
    }
}
