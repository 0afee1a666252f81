/*
 * Hosts search boxes as child controls and combines their selections into one list of remaining
 * ids, which it announces through SelectionChanged. On Load it subscribes to each box's
 * ItemChanged and finds or creates a progress bar, so Load must run before any box changes. When a
 * box changes, the handler does one of two things: it resets every other box and restricts each to
 * the changed box's ids, or it intersects the FoundIds of all boxes and restricts the unselected
 * ones to that result. Throughout, a null id list stands for no restriction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SearchTableWorks;

namespace NewDatabaseSupport
{
    [System.ComponentModel.DesignerCategory("Component")]
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class SearchContainer : UserControl
    {
        // Delegate declaration.
        public delegate void SelectionChangedHandler(object sender, SelectionChangedArgs args);
        // Event declaration.
        public event SelectionChangedHandler SelectionChanged;

        // Component designer variable.
        private IContainer components = null;
        public SearchContainer()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so None replaces the Font scaling set there.
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        }

        public SearchContainer(DataTable searchTable) : this()
        {
            SearchTable = searchTable;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SearchContainer";
            this.Size = new System.Drawing.Size(297, 321);
            this.Load += new System.EventHandler(this.SearchContainer_Load);
            this.ResumeLayout(false);
        }

        public DataTable SearchTable
        {
            get { return _searchTable; }
            set { _searchTable = value; }
        }

        public void FillSearchBoxes()
        {
            foreach (var control in this.Controls)
            {
                if (control is ISearchControl)
                {
                    (control as ISearchControl).FillBox(SearchTable);
                }
            }
            // Every box has just been reloaded from SearchTable, so the combined ids are cleared
            // and listeners receive a null list.
            _foundIds = null;
            OnSelectionChanged();
        }

        public void Reset()
        {
            foreach (var control in this.Controls)
            {
                // The handler is detached around Reset, so a Reset that raises ItemChanged does
                // not re-enter searchControl_ItemChanged.
                if (control is ISearchControl)
                {
                    (control as ISearchControl).ItemChanged -= searchControl_ItemChanged;
                    (control as ISearchControl).Reset();
                    (control as ISearchControl).ItemChanged += searchControl_ItemChanged;
                }
            }
            _foundIds = null;
            OnSelectionChanged();
        }

        public void Dispose(bool disposing)
        {
            // Child search boxes are unhooked and disposed only when disposing is true and
            // components is non-null.
            if (disposing && (components != null))
            {
                components.Dispose();
                foreach (var control in this.Controls)
                {
                    if (control is ISearchControl)
                    {
                        (control as ISearchControl).ItemChanged -= searchControl_ItemChanged;
                        (control as Control).Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes the current _foundIds list itself, which is null while no box restricts the ids.
        /// </summary>
        protected void OnSelectionChanged()
        {
            // Event may be null if no objects have subscribed. 
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangedArgs(_foundIds));
        }

        private DataTable _searchTable;
        /// <summary>
        /// Ascending intersection of the boxes' id lists; null until some box supplies a non-null
        /// list.
        /// </summary>
        private List<int> _foundIds;
        private ProgressBar _pgb;

        public class SelectionChangedArgs
        {
            public List<int> RemainingIds { get; private set; }            

            public SelectionChangedArgs(List<int> remainingIds)
            {
                RemainingIds = remainingIds;
            }
        }

        /// <summary>
        /// Intersects _foundIds with one box's ids. It walks the shorter sorted list and
        /// binary-searches the longer one from the last match onward, which works because both
        /// lists are ascending. Example: _foundIds [2,5,9] and criterion [9,5,1,2,7], which sorts
        /// to [1,2,5,7,9]; 2 is found at 1, 5 at 2 and 9 at 4, giving [2,5,9]. A null criterion
        /// leaves _foundIds unchanged, and the first non-null criterion is copied as is.
        /// </summary>
        private void LimitFoundArticles(List<int> foundIdsCriterion)
        {
            if (foundIdsCriterion == null)
            {
                return;
            }
            else if (_foundIds == null)
            {
                _foundIds = new List<int>(foundIdsCriterion);
                _foundIds.Sort();
            }
            else
            {
                var _foundIdsNew = new List<int>();
                // Sorts the caller's list in place, so the order of the box's FoundIds changes.
                foundIdsCriterion.Sort();
                if (foundIdsCriterion.Count > _foundIds.Count)
                {
                    int k, l, index = 0;
                    foreach (var i in _foundIds)
                    {
                        k = foundIdsCriterion.Count - index;
                        l = foundIdsCriterion.BinarySearch(index, k, i, null);
                        if (l >= 0)
                        {
                            index = l;
                            _foundIdsNew.Add(i);
                        }
                    }
                }
                else
                {
                    int k, l, index = 0;
                    foreach (var i in foundIdsCriterion)
                    {
                        k = _foundIds.Count - index;
                        l = _foundIds.BinarySearch(index, k, i, null);
                        if (l >= 0)
                        {
                            index = l;
                            _foundIdsNew.Add(i);
                        }
                    }
                }
                _foundIds = new List<int>(_foundIdsNew);
                _foundIds.Sort();
            }
        }

        /// <summary>
        /// Recomputes _foundIds from scratch on every change and raises SelectionChanged once at
        /// the end, stepping the progress bar for each box it visits.
        /// </summary>
        private void searchControl_ItemChanged(object sender, SelectedItemChangedArgs args)
        {
            _pgb.Show();
            ISearchControl searchControl = sender as ISearchControl;
            if (searchControl != null)
            {
                _foundIds = null;
                foreach (var control in this.Controls)
                {
                    if (control is ISearchControl)
                    {
                        ISearchControl controlIterator = control as ISearchControl;
                        // Other boxes are reset without re-entering this handler and then
                        // restricted to the sender's ids; the sender itself still feeds the
                        // intersection.
                        if (args.ResetAllOthers && (controlIterator != searchControl))
                        {
                            controlIterator.ItemChanged -= searchControl_ItemChanged;
                            controlIterator.Reset();
                            controlIterator.ItemChanged += searchControl_ItemChanged;
                            controlIterator.Restrict(searchControl.FoundIds);
                        }
                        else
                        {
                            LimitFoundArticles((control as ISearchControl).FoundIds);
                        }
                        _pgb.PerformStep();
                    }
                }
                // With ResetAllOthers, the result is simply the sender's ids, which replace the
                // intersection computed above.
                if (args.ResetAllOthers)
                    _foundIds = searchControl.FoundIds;
                else
                {
                    foreach (Control control in this.Controls)
                    {
                        ISearchControl controlIterator = control as ISearchControl;
                        // Only unselected boxes are narrowed to the intersection; selected ones
                        // keep their lists.
                        if (controlIterator != null && !controlIterator.IsSelected)
                        {
                            controlIterator.Restrict(_foundIds);
                            _pgb.PerformStep();
                        }
                    }
                }
                OnSelectionChanged();
            }
            _pgb.Value = 0;
            _pgb.Hide();
        }

        /// <summary>
        /// Any ProgressBar among the children is reused. Otherwise one is created with Step sized
        /// for two steps per box, for example 100 / (4 * 2) = 12 with four boxes. Counting at least
        /// one box avoids dividing by zero.
        /// </summary>
        private void SearchContainer_Load(object sender, EventArgs e)
        {
            int comboCount = 0;
            foreach (Control control in Controls)
            {
                if (control is ISearchControl)
                {
                    comboCount++;
                    (control as ISearchControl).ItemChanged += searchControl_ItemChanged;
                }
                else if (control is ProgressBar)
                {
                    _pgb = control as ProgressBar;
                }
            }
            if (_pgb == null)
            {
                _pgb = new ProgressBar
                {
                    Minimum = 0, 
                    Maximum = 100, 
                    Step = 100 / ((comboCount != 0? comboCount : 1) * 2)
                };
            }
            _pgb.Hide();
        }
    }
}
