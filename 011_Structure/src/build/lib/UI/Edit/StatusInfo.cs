/*
 * The only status is Deleted at 0, which is also default(StatusInfo).
 */
namespace Structure
{
    public enum StatusInfo : int
    {
        Deleted = 0,
    }

}
