/*
 * Declares a selection-changed delegate and a container contract for holding a search table,
 * filling and resetting search boxes, and disposing.
 */
using System.Data;

namespace NewDatabaseSupport
{
    public delegate void SelectionChangedHandler(object sender, SelectionChangedArgs args);

    interface ISearchContainer
    {
        event SelectionChangedHandler SelectionChanged;
        System.Data.DataTable SearchTable { get; set; }
        void FillSearchBoxes();
        void Reset();
        void Dispose(bool disposing);
    }
}
