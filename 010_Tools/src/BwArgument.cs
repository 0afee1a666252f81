/*
 * Immutable bundle of an ID list, product-part/search-category pairs, language IDs and a NagMode
 * flag, all set once through the constructor; the lists are stored as the references passed in.
 */
using System.Collections.Generic;

namespace SearchTableWorks
{
    internal class BwArgument
    {
        public List<int> IDList { get; private set; }
        public List<KeyValuePair<ProductParts, SearchCategories>> InfoList { get; private set; }
        public IEnumerable<int> LangIdList { get; private set; }
        public bool NagMode { get; private set; }
        public BwArgument(List<int> ids, List<KeyValuePair<ProductParts, SearchCategories>> infos, IEnumerable<int> langIds, bool nagMode)
        {
            IDList = ids;
            InfoList = infos;
            LangIdList = langIds;
            NagMode = nagMode;
        }
    }
}
