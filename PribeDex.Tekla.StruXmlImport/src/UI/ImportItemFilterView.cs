/*
 * Wraps one ImportItemFilter as a node in a tree of filters shown in a WPF list. Margin, weight,
 * colour, count and check state are all derived from the node and its filter. Checking a node sets
 * the filter's IsShowing and makes its relevant views recompute visibility. Adding and removing
 * item views runs through the whole subtree. Derived properties raise no notifications themselves,
 * so Update must be called after filter counts change.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;


namespace PribeDex.Tekla.StruXmlImport.UI
{
    public class ImportItemFilterView : PribeDex.NotifyPropertyChangedBase
    {
        public string Display { get; set; }

        ImportItemFilter filter = new ImportItemFilter();
        public ImportItemFilter Filter
        {
            get { return filter; }
            set { filter = value ?? new ImportItemFilter(); }
        }

        public int Indent { get; set; }
        public Thickness Margin
        {
            get { 
                int t = IsGroup ? 2 : 0;
                // Example: a group at Indent 2 with BottomMargin 3 gives left 4+2*12=28, top 2,
                // right 2, bottom 5.
                return new Thickness(4 + Indent * 12, t, t, t + BottomMargin); 
            }
        }

        public double BottomMargin { get; set; }

        public Visibility DetailVisibility
        {
            get { return IsGroup ? Visibility.Collapsed : Visibility.Visible; }
        }

        public FontWeight FontWeight
        {
            // Groups are always bold. Leaf nodes are bold only while their filter holds at least
            // one view.
            get { return (!IsGroup && this.Number <= 0) ? FontWeights.Normal : FontWeights.Bold; }
        }

        public Brush Foreground
        {
            get { return (IsEnabled || IsGroup) ? Brushes.Black : Brushes.Gray; }
        }

        public int Number { get { return Filter.RelevantCount; } }

		public bool IsEnabled { get { return Number > 0; } }

		public bool? IsChecked
		{
			get 
            {
                // Never null. An empty filter reads as unchecked even when its IsShowing is true.
                return IsEnabled && Filter.IsShowing;
			}
			set 
            { 
                // A null value is treated like false.
                if (value.HasValue == false || value.Value == false){
                    Filter.IsShowing = false;
                }else{
                    Filter.IsShowing = true;
                }
                // Only IsChecked and IsEnabled are announced here. Number, FontWeight and
                // Foreground still need Update.
                Filter.UpdateRelevantViews();
                NotifyPropertyChanged("IsChecked");
                NotifyPropertyChanged("IsEnabled");
            }
		}

        public bool IsGroup { get; set; }

		private List<ImportItemFilterView> children	= new List<ImportItemFilterView>();

		public ImportItemFilterView(ImportItemFilter filter = null){
            this.Filter = filter ?? new ImportItemFilter();
		}

		public void Update(){
            NotifyPropertyChanged("Number");
            NotifyPropertyChanged("IsEnabled");
            NotifyPropertyChanged("IsChecked");
            NotifyPropertyChanged("FontWeight");
            NotifyPropertyChanged("Foreground");
		}

        /// <summary>
        /// The view is first removed from this whole subtree, so it ends up in at most one filter.
        /// This filter is tried before its children, and the first match wins. A checked filter
        /// that the removal empties and that takes the view back stays checked. Returns the filter
        /// that took the view, or null.
        /// </summary>
        public ImportItemFilter AddToRelevant(ImportItemView view)
        {
            // The count is captured before removal, so a filter going from empty to non-empty can
            // be detected below.
            int previousNumber = this.Number;
            var subtree = new List<ImportItemFilterView>();
            AddTo(subtree);
            // The checked nodes are recorded before Remove, because Remove unchecks every node it
            // leaves empty.
            var wereChecked = subtree.FindAll(f => f.IsChecked == true);
            Remove(view);
            ImportItemFilter addedTo	= null;
			if (Filter.AddIfRelevant(view)){
				addedTo	= Filter;
			}

            if (addedTo == null){
                foreach (var child in this.children)
                {
                    addedTo = child.AddToRelevant(view);
                    if (addedTo != null)
                        break;
                }
            }

            // Number counts only this node's own filter, not its children. A primary filter that
            // just gained its first view is checked automatically.
            if (this.Number > 0 && previousNumber == 0 && Filter.IsPrimary)
            {
                this.IsChecked = true;
            }
            foreach (var f in wereChecked)
            {
                if (f.Number > 0 && f.IsChecked == false)
                    f.IsChecked = true;
            }
			return addedTo;
		}

        public void Remove(ImportItemView view)
        {
            Filter.Remove(view);
            foreach (var child in this.children)
                child.Remove(view);
            // Unchecking an emptied node sets its filter's IsShowing to false and refreshes that
            // filter's remaining views.
            if (Number < 1)
                IsChecked = false;
        }

		public void AddChild(ImportItemFilterView view)
        {
            // Only the added node's indent is set. Children it already holds keep the indent they
            // had.
            view.Indent	    = Indent + 1;
			children.Add(view);
		}

		public void AddTo(List<ImportItemFilterView> list)
		{
			// The order is pre-order: each node comes before its children, and children keep the
			// order they were added in.
			list.Add(this);
			foreach (var c in children) 
				c.AddTo(list);
		}
	}
}
