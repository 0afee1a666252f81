/*
 * Three outcome codes; ERROR is first, so it is the default value.
 */
namespace SearchTableWorks
{
    public enum QueryResult
    {
        ERROR,
        SUCCESS,
        NONE
    }
}
