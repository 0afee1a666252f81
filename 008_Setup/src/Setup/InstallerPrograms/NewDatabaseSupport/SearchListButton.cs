/*
 * A button that acts as a fixed-value search control. FillBox collects (ArticleNodeId, value)
 * pairs for table rows whose ProductPart and Category match this button. A click reports the ids
 * whose stored value matches Value. Reset reports every collected id. Both report through
 * ItemChanged with SelectedItemChangedArgs, using the same identity properties as the combo-box
 * search control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using SearchTableWorks;

namespace NewDatabaseSupport
{
    [DesignerCategory("Component")]
    public class SearchListButton : Button, ISearchControl
    {
        /// <summary>
        /// Pairs from every FillBox call; it is appended to and never cleared.
        /// </summary>
        private readonly List<KeyValuePair<int, string>> _completeList;
        /// <summary>
        /// All ids collected by FillBox, in row order and with duplicates; Reset reports a copy.
        /// </summary>
        private List<int> _foundIds;

        /// <summary>
        /// Chains to the default constructor so the defaults and the pair list exist before the
        /// identity properties are set.
        /// </summary>
        public SearchListButton(ProductParts part, SearchCategories cat, CategoryType type)          
            : this()
        {
            ProductPart = part;
            Category = cat;
            CategoryType = type;
        }

        public SearchListButton()
        {
            ResetItem = "*";
            AutoSetDropDownWidth = true;
            _completeList = new List<KeyValuePair<int, string>>();
        }

        protected override void OnClick(EventArgs e)
        {
            // Ids of pairs whose value matches Value, case-insensitively unless
            // ValueCompareCaseSensitive is set; for example, Value "a" matches a stored "A" by
            // default.
            IsSelected = true;            
            FoundIds = _completeList.FindAll(MatchValue).ConvertAll(GetKey);            
            InvokeItemChanged(new SelectedItemChangedArgs(Value, ProductPart, Category, CategoryType, FoundIds, ResetAllOthers));
            base.OnClick(e);
        }

        [Category("Own Events")]
        public event SelectedItemChangeHandler ItemChanged;

        /// <summary>
        /// ItemChanged is raised only when a handler is attached.
        /// </summary>
        private void InvokeItemChanged(SelectedItemChangedArgs args)
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, args);
            }
        }

        [DefaultValue(""), Description("The value which is used as 'selected' for this control"),
         Category("Own Properties")]
        public string Value { get; set; }

        [DefaultValue(false), Description("True if the value which is used as 'selected' for this control should be searched with case sensitive comparing, else false(default)"),
         Category("Own Properties")]
        public bool ValueCompareCaseSensitive { get; set; }        

        [DefaultValue(false), Category("Own Properties"), Description("False (default) for restricting the list to selected item and reset item when selection changes, else true")]
        public bool SuppressRestriction { get; set; }

        [DefaultValue(false), Category("Own Properties"),
         Description("True for resetting all other SearchControls in the same container, else false (default)")]
        public bool ResetAllOthers { get; set; }
        [DefaultValue(typeof(ProductParts), "ProductParts.None"), Description("ProductPart of the Box"),
         Category("Own Properties")]
        public ProductParts ProductPart { get; set; }

        [DefaultValue(typeof(SearchCategories), "SearchCategories.None"), Description("Category of the Box"),
         Category("Own Properties")]
        public SearchCategories Category { get; set; }

        [DefaultValue(typeof(CategoryType), "CategoryType.Text"), Description("CategoryType enum of the Box"),
         Category("Own Properties")]
        public CategoryType CategoryType { get; set; }

        [DefaultValue("*"), Category("Own Properties"), Description("The * item text for resetting this box")]
        public string ResetItem { get; set; }
        [DefaultValue(true), Category("Own Properties"), Description("True for self adjusting behavior, else false")]
        public bool AutoSetDropDownWidth { get; set; }

        [Browsable(false)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public List<int> FoundIds { get; set; }

        [Browsable(false)]
        public bool IsSelected { get; set; }        

        /// <summary>
        /// Fills the box with value from the given table.  Column named "Value" or "NumericValue" must
        /// exist in the data table.
        /// </summary>
        /// <param name="table">The data table with lamp values.</param>
        public void FillBox(DataTable table)
        {
            string col = "Value";
            switch (CategoryType)
            {
                case CategoryType.Text:
                    col = "Value";
                    break;
                case CategoryType.Numeric:
                    col = "NumericValue";
                    break;
                case CategoryType.ID:
                    col = "ID";
                    break;
            }


            // The DataTable.Select filter compares the ProductPart and Category columns with this
            // button's enum names.
            DataRow[] rows = table.Select(string.Format("ProductPart = '{0}' AND Category = '{1}'", ProductPart, Category));

            foreach (DataRow row in rows)
            {
                _completeList.Add(new KeyValuePair<int, string>(Convert.ToInt32(row["ArticleNodeId"]), (row[col] ?? string.Empty).ToString()));
            }
            // Derived from the whole accumulated list, so it includes pairs from earlier calls.
            _foundIds = _completeList.ConvertAll(GetKey);
        }

        public void Reset()
        {
            // Reports every collected id with Value as the text. FillBox must have run first,
            // since the copy needs _foundIds.
            FoundIds = new List<int>(_foundIds);
            InvokeItemChanged(new SelectedItemChangedArgs(Value, ProductPart, Category, CategoryType, FoundIds, ResetAllOthers));
        }

        public void Restrict(ICollection<int> remainingIds)
        {
            
        }

        private bool MatchValue(KeyValuePair<int, string> kvp)
        {
            // string.Compare is called with ignoreCase set to the inverse of
            // ValueCompareCaseSensitive; zero means equal.
            return string.Compare(Value, kvp.Value, !ValueCompareCaseSensitive) == 0;
        }

        private static int GetKey(KeyValuePair<int, string> a)
        {
            return a.Key;
        }
    }
}
