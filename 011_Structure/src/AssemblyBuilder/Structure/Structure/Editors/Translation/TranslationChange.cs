/*
 * Holds one edited entry as a mutable record: its id, language id, type id, a DialDefined integer,
 * the old and new string values, and an arbitrary CellTag object. The constructor sets all seven
 * properties.
 */
namespace Structure
{
    public class TranslationChange
    {
        public int Id { get; set; }
        public int LanguageId { get; set; }
        public int TypeId { get; set; }
        public int DialDefined { get; set; }
        public string NewValue { get; set; }
        public string OldValue { get; set; }
        public object CellTag { get; set; }

        /// <summary>
        /// Old value comes before new value here, the reverse of the property order above, so
        /// callers must pass them in this order.
        /// </summary>
        public TranslationChange(int id, int languageId, int typeId, int dialDefined, 
            string oldValue, string newValue, object cellTag)
        {
            Id = id;
            LanguageId = languageId;
            OldValue = oldValue;
            NewValue = newValue;
            TypeId = typeId;
            DialDefined = dialDefined;
            CellTag = cellTag;
        }
    }
}
