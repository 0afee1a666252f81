/*
 * Result codes for non-query operations, and the kinds of value a search category holds.
 */
namespace SearchTableWorks
{
    public enum NonQueryResult
    {
        SUCCESS,
        FAIL,
        NOACTION,
        WARNING
    }

    public enum CategoryType
    {
        Text,
        Numeric,
        ID
    }
}
