/*
 * Carries the list of remaining ids, which may be null, to selection-changed listeners.
 */
using System.Collections.Generic;

namespace NewDatabaseSupport
{
    public class SelectionChangedArgs
    {
        public List<int> RemainingIds { get; private set; }            

        public SelectionChangedArgs(List<int> remainingIds)
        {
            RemainingIds = remainingIds;
        }
    }
}
