/*
 * A drop-down search filter. FillBox loads rows from a table and keeps every distinct
 * ArticleNodeId. It also keeps the (id, value) pairs whose ProductPart and Category match this
 * box. Restrict rebuilds the visible items from the values whose ids are in a given set. Picking a
 * value collapses the list to the reset item and that value, collects the ids carrying it, and
 * raises ItemChanged with them; picking the reset item rebuilds the full list and reports every
 * id. The counter _allowSelectedItemChangedEvent is lowered around each change the control makes
 * itself, so those changes do not re-enter the selection logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using SearchTableWorks;

namespace NewDatabaseSupport
{
    /// <summary>
    /// ComboBox implementation of ISearchControl. InnerRestrict copies _allArticleNodeIds when
    /// given null, and only FillBox assigns that list.
    /// </summary>
    [DesignerCategory("Component")]
    public class SearchBox : ComboBox, ISearchControl
    {
        /// <summary>
        /// Event raised when the selection value of this combo box has changed.  The selected item is
        /// returned as a string in the event arguments.
        /// </summary>
        [Category("Own Events")]
        public event SelectedItemChangeHandler ItemChanged;

        public bool MaxItemsLimitReached { get; private set; }
        private IContainer components;
        /// <summary>
        /// One (ArticleNodeId, display value) pair per matching table row, with duplicates kept;
        /// cleared and rebuilt by each FillBox that finds its column.
        /// </summary>
        private readonly List<KeyValuePair<int, string>> _completeList;
        /// <summary>
        /// Zero means selection handling is active. Code decrements it before changing Items or
        /// SelectedIndex itself and increments it afterwards, so OnSelectedIndexChanged and
        /// InnerRestrict skip their logic while it is negative. Every decrement must be paired with
        /// an increment, or the box stops reacting to user choices.
        /// </summary>
        private int _allowSelectedItemChangedEvent;      
        /// <summary>
        /// Sorted ids currently allowed to contribute items; AddValues binary-searches it.
        /// </summary>
        private List<int> _foundIds;
        /// <summary>
        /// Widest measured item text in pixels. It starts from the reset item in InitLayout and
        /// only grows as items are added.
        /// </summary>
        private int _maxItemWidth;
        /// <summary>
        /// Every distinct ArticleNodeId of the last loaded table, whatever its part or category;
        /// serves as the unrestricted id set.
        /// </summary>
        private List<int> _allArticleNodeIds = null;

        /// <summary>
        /// Chains to the default constructor so ResetItem, the width flag and the pair list exist
        /// before the identity properties are set.
        /// </summary>
        public SearchBox(ProductParts part, SearchCategories cat, CategoryType type)
            : this()
        {
            ProductPart = part;
            Category = cat;
            CategoryType = type;
        }

        /// <summary>
        /// Text of the last handled selection; MatchValue compares pairs against it.
        /// </summary>
        private string _selectedText = string.Empty;
        public SearchBox()
        {
            ResetItem = "*";
            AutoSetDropDownWidth = true;
            InitializeComponent();
            _completeList = new List<KeyValuePair<int, string>>();
        }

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
        public List<int> FoundIds { get; private set; }

        [Browsable(false)]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Fills the box with value from the given table.  Column named "Value" or "NumericValue" must
        /// exist in the data table.
        /// </summary>
        /// <param name="table">The data table with lamp values.</param>
        public void FillBox(DataTable table)
        {
            if (table == null)
            {
                return;
            }

            // The value column depends on CategoryType; any type not listed keeps the Value
            // column.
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

            // Returning here happens before anything is cleared, so a table without the column
            // leaves the previous contents in place.
            if (!table.Columns.Contains(col))
            {
                return;
            }

            //add article node ids
            _allArticleNodeIds = new List<int>();

            // Used only as a seen-set, so each node id enters _allArticleNodeIds once, in
            // first-seen order.
            var tmpNodeIds = new Dictionary<int, short>();
            

            _completeList.Clear();

            // Enum names are compared with the ProductPart and Category column texts using exact,
            // case-sensitive equality.
            string productPart = ProductPart.ToString();
            string category = Category.ToString();

            foreach (DataRow dr in table.Rows)
            {
                int nodeId = Convert.ToInt32(dr["ArticleNodeId"]);
                string partStr = Convert.ToString(dr["ProductPart"]);
                string catStr = Convert.ToString(dr["Category"]);
                
                if(!tmpNodeIds.ContainsKey(nodeId))
                {
                    tmpNodeIds.Add(nodeId,0);
                    _allArticleNodeIds.Add(nodeId);
                }

                if (string.Equals(productPart, partStr) &&
                    string.Equals(category, catStr))            
                {
                    // DBNull becomes an empty string. Example: matching rows (5,"A"), (7,"A") and
                    // (5,"B") give three pairs and _allArticleNodeIds [5, 7].
                    string value = dr[col] != DBNull.Value ? Convert.ToString(dr[col]) : string.Empty;                 
                    _completeList.Add(new KeyValuePair<int, string>(nodeId, value));
                }
            }
            // Rebuilds the items from all ids and selects the reset item without raising
            // ItemChanged.
            Restrict(null);
        }

        public void Reset()
        {
            if (Items.Count > 0)
            {
                // Setting SelectedIndex to its current value raises no change, so the handler is
                // called directly and listeners still receive ItemChanged with all ids.
                if (SelectedIndex == 0)
                {
                    OnSelectedIndexChanged(null);
                    return;
                }
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Restricts the list of available options to show only matching results for the given list
        /// and resets the selection.
        /// </summary>
        /// <param name="remainingIds">The list of remaining lamp ids to restrict to.</param>
        public void Restrict(ICollection<int> remainingIds)
        {
            // InnerRestrict does nothing when called while the counter is negative, for example
            // from inside a suppressed section.
            InnerRestrict(remainingIds);
            // Selecting the reset item here bypasses the selection logic, so Restrict itself
            // raises no ItemChanged.
            _allowSelectedItemChangedEvent--;
            SelectedIndex = 0;
            _allowSelectedItemChangedEvent++;
        }                

        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    _completeList.Clear();
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        protected override void InitLayout()
        {
            base.InitLayout();
            if (!DesignMode)
            {
                // Seeds width tracking with the reset item's text; skipped in the designer.
                _maxItemWidth = TextRenderer.MeasureText(ResetItem, Font).Width;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The logic runs only for changes the control did not make itself. The base call below
            // always runs, so the standard SelectedIndexChanged event fires in either case.
            if (_allowSelectedItemChangedEvent == 0)
            {
                // With no selected item, the reset item is assumed.
                _selectedText = (SelectedItem ?? ResetItem).ToString();
                if (_selectedText != ResetItem)
                {
                    if (!SuppressRestriction)
                    {                  
                        _allowSelectedItemChangedEvent--;
                        
                        // Collapses the list to the reset item plus the chosen value. Index 1 is
                        // set while suppressed, so this does not recurse.
                        Items.Clear();
                        Items.Add(ResetItem);
                        Items.Add(_selectedText);
                        
                        SelectedIndex = 1;
                        _allowSelectedItemChangedEvent++;
                    }
                    IsSelected = true;
                    // Collects the ids whose value equals the selected text exactly; with the
                    // FillBox example, selecting "A" yields [5, 7].
                    FoundIds = _completeList.FindAll(MatchValue).ConvertAll(GetKey);
                }
                else
                {
                    IsSelected = false;
                    // The counter is zero here, so InnerRestrict rebuilds the full item list.
                    Restrict(null);
                    // A copy of all ids, or an empty list when FillBox never loaded a table.
                    FoundIds = new List<int>((_allArticleNodeIds ?? new List<int>()));
                }

                if (ItemChanged != null)
                {
                    // The args copy FoundIds, so listeners cannot alter this box's list.
                    ItemChanged(this, new SelectedItemChangedArgs(_selectedText, ProductPart, Category, CategoryType, FoundIds, ResetAllOthers));
                }
            }
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison against the last handled selection.
        /// </summary>
        private bool MatchValue(KeyValuePair<int, string> kvp)
        {
            return _selectedText == kvp.Value;
        }

        private void InnerRestrict(ICollection<int> remainingIds)
        {
            if (_allowSelectedItemChangedEvent == 0)
            {
                // Suppressed while Items is cleared and refilled, because rebuilding Items can
                // change the selection.
                _allowSelectedItemChangedEvent--;
                if (remainingIds == null)
                {
                    // Null means no restriction, so the rebuild starts from all ids of the last
                    // table.
                    _foundIds = new List<int>(_allArticleNodeIds);
                }
                else
                {                    
                    _foundIds.Clear();
                    _foundIds.AddRange(remainingIds);
                }

                Items.Clear();
                // Sorting is required for the BinarySearch in AddValues.
                _foundIds.Sort();
                // Walks the pairs in table order; a value is added once if any of its ids is in
                // the allowed set.
                _completeList.ForEach(AddValues);
               
                // Setting Sorted to true orders the added values; switching it back off lets the
                // next Insert place the reset item at index 0 rather than at its sorted position.
                Sorted = true;
                Sorted = false;
                Items.Insert(0, ResetItem);

                // Widens the drop-down only when the widest text would not fit beside a scroll
                // bar. Example: Width 120, scroll bar 17 and widest 110 gives 110 >= 103, so
                // DropDownWidth becomes 127.
                if (AutoSetDropDownWidth && _maxItemWidth >= Width - SystemInformation.VerticalScrollBarWidth)
                {
                    DropDownWidth = _maxItemWidth + SystemInformation.VerticalScrollBarWidth;
                }
                _allowSelectedItemChangedEvent++;
            }
        }

        private void AddValues(KeyValuePair<int, string> pair)
        {
            try
            {
                // Items.Contains keeps a value from appearing twice; BinarySearch needs _foundIds
                // sorted.
                if (!Items.Contains(pair.Value) && _foundIds.BinarySearch(pair.Key) >= 0)
                {
                    Items.Add(pair.Value);
                    if (AutoSetDropDownWidth)
                    {                      
                        SizeF size = TextRenderer.MeasureText(pair.Value, Font);
                        if (size.Width > _maxItemWidth)
                        {
                            _maxItemWidth = (int) size.Width;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                MaxItemsLimitReached = false;
            }
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// Converter for ConvertAll that projects a pair to its node id.
        /// </summary>
        private static int GetKey(KeyValuePair<int, string> a)
        {
            return a.Key;
        }

        private static string GetValue(KeyValuePair<int, string> a)
        {
            return a.Value;
        }

        private static int CompareKey(KeyValuePair<int, string> a, KeyValuePair<int, string> b)
        {
            return a.Key.CompareTo(b.Key);
        }

        private static int CompareValue(KeyValuePair<int, string> a, KeyValuePair<int, string> b)
        {
            return a.Value.CompareTo(b.Value);
        }
    }

    /// <summary>
    /// Payload for ItemChanged. Both constructors copy the ids into a new list, and the shorter one
    /// leaves ResetAllOthers false.
    /// </summary>
    public class SelectedItemChangedArgs
    {        
        public SelectedItemChangedArgs(string value, ProductParts part, SearchCategories cat, CategoryType type, IEnumerable<int> artIds)
        {
            Value = value;            
            ProdPart = part;
            Category = cat;
            CategoryType = type;           
            // artIds must not be null; the copy does not change if the caller's collection changes
            // later.
            ArticleIds = new List<int>(artIds);
        }

        public SelectedItemChangedArgs(string value, ProductParts part, SearchCategories cat, CategoryType type, IEnumerable<int> artIds, bool resetAllOthers)
        {
            Value = value;
            ProdPart = part;
            Category = cat;
            CategoryType = type;
            ArticleIds = new List<int>(artIds);
            ResetAllOthers = resetAllOthers;
        }

        public string Value { get; private set; }
        public ProductParts ProdPart { get; private set; }
        public SearchCategories Category { get; private set; }
        public CategoryType CategoryType { get; private set; }
        public List<int> ArticleIds { get; private set; }
        public bool ResetAllOthers { get; private set; }               
    }
}
