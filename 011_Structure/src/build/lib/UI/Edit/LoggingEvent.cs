/*
 * Numbers logged event kinds from 0 to 14 in sequence, covering file lifecycle, data operations,
 * user changes and a check.
 */
namespace Structure
{
    public enum LoggingEvent : int
    {
        Opened = 0,
        Imported = 1,
        Exported = 2,
        Updated = 3,
        Compacted = 4,
        ErrorsDetected = 5,
        ErrorsResolved = 6,
        Closed = 7,
        DataInserted = 8,
        DataDeleted = 9,
        DataUpdated = 10,
        DataSelected = 11,
        UserCreated = 12,
        UserDeleted = 13,
        Checked = 14
    }
}
