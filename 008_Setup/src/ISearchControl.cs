/*
 * Defines the contract for one search box. Designer-visible properties describe what the box
 * filters, FillBox loads it from a table, and FoundIds exposes the ids that match its current
 * selection. After ItemChanged fires, a container reads FoundIds and IsSelected, then calls
 * Restrict or Reset on the boxes in response.
 */
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using SearchTableWorks;

namespace NewDatabaseSupport
{
    public delegate void SelectedItemChangeHandler(object sender, SelectedItemChangedArgs args);

    public interface ISearchControl
    {
        [Category("Own Events")]
        event SelectedItemChangeHandler ItemChanged;

        [Category("Own Properties")]
        [DefaultValue(false)]
        [Description("False (default) for restricting the list to selected item and reset item when selection changes, else true")]
        bool SuppressRestriction { get; set; }

        [Category("Own Properties")]
        [DefaultValue(false)]
        [Description("True for resetting all other SearchControls in the same container, else false (default)")]
        bool ResetAllOthers { get; set; }

        [Category("Own Properties")]
        [DefaultValue(typeof(ProductParts), "ProductParts.None")]
        [Description("ProductPart of the Box")]
        ProductParts ProductPart { get; set; }

        [Category("Own Properties")]
        [DefaultValue(typeof(SearchCategories), "SearchCategories.None")]
        [Description("Category of the Box")]
        SearchCategories Category { get; set; }

        [Category("Own Properties")]
        [DefaultValue(typeof(CategoryType), "CategoryType.Text")]
        [Description("CategoryType enum of the Box")]
        CategoryType CategoryType { get; set; }

        [Category("Own Properties")]
        [DefaultValue("*")]
        [Description("The * item text for resetting this box")]
        string ResetItem { get; set; }

        [Category("Own Properties")]
        [DefaultValue(true)]
        [Description("True for self adjusting behavior, else false")]
        bool AutoSetDropDownWidth { get; set; }

        /// <summary>
        /// Ids matching the current selection; SearchContainer treats a null list as imposing no
        /// restriction.
        /// </summary>
        [Browsable(false)]
        List<int> FoundIds { get; }

        /// <summary>
        /// After an ordinary selection change, SearchContainer restricts only the boxes whose
        /// IsSelected is false.
        /// </summary>
        [Browsable(false)]
        bool IsSelected { get; set; }
        void FillBox(DataTable table);
        void Reset();
        /// <summary>
        /// SearchContainer passes either the combined ids of all boxes or the changed box's own
        /// ids.
        /// </summary>
        void Restrict(ICollection<int> remainingIds);
    }
}
