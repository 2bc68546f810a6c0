/*
 * Holds the item views that a predicate accepts and decides whether those items are shown.
 * IsRelevant decides membership, and AddIfRelevant stores each view it accepts. UpdateShowStatus
 * sets IsShowing from the stored count and IsPrimary. UpdateRelevantViews asks every stored view
 * to recompute its own visibility.
 */
using System;
using System.Collections.Generic;

namespace PribeDex.Tekla.StruXmlImport.UI
{
    public class ImportItemFilter : PribeDex.NotifyPropertyChangedBase
    {
        private bool isShowing = true;
        public bool IsShowing
        {
            get { return isShowing; }
            set { isShowing = value; }
        }
        public bool IsPrimary { get; set; }

        private Func<ImportItemView, bool> isRelevant = i => false;
		public Func<ImportItemView,bool> IsRelevant
		{
			get { return isRelevant; }
			set 
			{ 
				// A null predicate is replaced by one that rejects everything. This keeps
				// IsRelevant non-null, so AddIfRelevant can call it without a check.
				if (value != null)
					isRelevant = value; 
				else
					isRelevant = i => false; 
			}
		}

        private List<ImportItemView> relevants = new List<ImportItemView>();
        public int RelevantCount { get { return relevants.Count; } }

        public ImportItemFilter(){
            IsShowing = true;
        }

        /// <summary>
        /// Nothing here checks for duplicates, so a view accepted twice is stored twice and counted
        /// twice.
        /// </summary>
        public bool AddIfRelevant(ImportItemView view)
        {
            if (IsRelevant(view))
            {
                relevants.Add(view);
                return true;
            }
            return false;
        }

        public void Remove(ImportItemView view)
        {
            relevants.Remove(view);
        }

        public void UpdateRelevantViews()
        {
            foreach (var view in relevants)
                view.UpdateVisibility();
            
        }

        public void UpdateShowStatus()
        {
            // An empty filter is hidden whatever IsPrimary says. A non-empty one is shown only
            // when it is primary. The field is written directly, so no change notification is
            // raised.
            if (this.RelevantCount < 1){
                isShowing = false;
                return;
            }

            isShowing = IsPrimary;
        }

        public void Clear()
        {
            relevants.Clear();
        }
    }
}
