/*
 * Exposes the ImportManager's import options to WPF bindings, lists the import items as
 * ImportItemView objects sorted under a two-group filter tree, and runs the ignore, activate,
 * select-all and import commands on background tasks. Option properties hold no values of their
 * own: they read and write straight through to the manager. The manager's PropertyChanged events
 * come back through ManagerPropertyChanged, which handles each name at once, or collects names
 * while manager.UpdateInProgress is true and handles them as one batch when it turns false.
 * HandleManagerPropertyChanges turns those names into a full rebuild (Update), a re-notification
 * of every option, or an in-place refresh of the existing views. Long loops report a 0-to-1 ratio
 * through IProgress and reset it to 0 when done.
 */
using PribeDex.Formats.StruXml;
using PribeDex.Tekla.StruXmlImport;
using PribeDex.Tekla.StruXmlImport.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace PribeDex.Tekla.StruXmlImport.UI
{
    /// <summary>
    /// Change notification comes from NotifyPropertyChangedBase; the state kept here is only the
    /// item views, the filter tree and one column visibility.
    /// </summary>
    public class ImportDataView : NotifyPropertyChangedBase
    {
        #region properties for controls
        /// <summary>
        /// The setter stores false for both null and false, so a three-state checkbox left
        /// indeterminate still writes a plain false to the manager.
        /// </summary>
        public bool? UseStruXmlId
        {
            get { return manager.UseStruXmlId; }
            set
            {
                if (value.HasValue && value.Value)
                    manager.UseStruXmlId = true;
                else
                    manager.UseStruXmlId = false;
            }
        }
        /// <summary>
        /// Unlike UseStruXmlId, null is passed through unchanged, so the indeterminate state
        /// reaches the manager.
        /// </summary>
        public bool? AutoMaterialMap
        {
            get { return manager.AutoMaterialMap; }
            set { manager.AutoMaterialMap = value; }
        }
        /// <summary>
        /// Inverse of the same manager value, for a paired control; null maps to null both ways,
        /// and setting true stores false in manager.AutoMaterialMap. Notifications for this pair
        /// are raised in HandleManagerPropertyChanges when the manager reports OptionsValid.
        /// </summary>
        public bool? NotAutoMaterialMap
        {
            get { return manager.AutoMaterialMap == null ? default(bool?) : !manager.AutoMaterialMap; }
            set { manager.AutoMaterialMap = value == null ? default(bool?) : !value; }
        }
        public bool? AutoSectionMap
        {
            get { return manager.AutoSectionMap; }
            set { manager.AutoSectionMap = value; }
        }
        /// <summary>
        /// Same inversion as NotAutoMaterialMap, applied to manager.AutoSectionMap.
        /// </summary>
        public bool? NotAutoSectionMap
        {
            get { return manager.AutoSectionMap == null ? default(bool?) : !manager.AutoSectionMap; }
            set { manager.AutoSectionMap = value == null ? default(bool?) : !value; }
        }
        public bool? ImportAxes
        {
            get { return manager.ImportAxes; }
            set { manager.ImportAxes = value; }
        }
        /// <summary>
        /// Like UseStruXmlId, a null value is stored as false.
        /// </summary>
        public bool? PutUserDefInpParam
        {
            get { return manager.PutUserDefInpParam; }
            set
            {
                if (value.HasValue && value.Value)
                    manager.PutUserDefInpParam = true;
                else
                    manager.PutUserDefInpParam = false;
            }
        }
        /// <summary>
        /// This property and the string properties after it, down to SteelPlatePrefixAss, pass
        /// values to and from the manager unchecked and raise no PropertyChanged of their own.
        /// </summary>
        public string ConcreteBeamName
        {
            get { return manager.ConcreteBeamName; }
            set { manager.ConcreteBeamName = value; }
        }
        public string ConcreteBeamClass
        {
            get { return manager.ConcreteBeamClass; }
            set { manager.ConcreteBeamClass = value; }
        }
        public string ConcreteBeamPrefix
        {
            get { return manager.ConcreteBeamPrefix; }
            set { manager.ConcreteBeamPrefix = value; }
        }
        public string ConcreteColumnName
        {
            get { return manager.ConcreteColumnName; }
            set { manager.ConcreteColumnName = value; }
        }
        public string ConcreteColumnClass
        {
            get { return manager.ConcreteColumnClass; }
            set { manager.ConcreteColumnClass = value; }
        }
        public string ConcreteColumnPrefix
        {
            get { return manager.ConcreteColumnPrefix; }
            set { manager.ConcreteColumnPrefix = value; }
        }
        public string ConcretePlateName
        {
            get { return manager.ConcretePlateName; }
            set { manager.ConcretePlateName = value; }
        }
        public string ConcretePlateClass
        {
            get { return manager.ConcretePlateClass; }
            set { manager.ConcretePlateClass = value; }
        }
        public string ConcretePlatePrefix
        {
            get { return manager.ConcretePlatePrefix; }
            set { manager.ConcretePlatePrefix = value; }
        }
        public string ConcreteWallName
        {
            get { return manager.ConcreteWallName; }
            set { manager.ConcreteWallName = value; }
        }
        public string ConcreteWallClass
        {
            get { return manager.ConcreteWallClass; }
            set { manager.ConcreteWallClass = value; }
        }
        public string ConcreteWallPrefix
        {
            get { return manager.ConcreteWallPrefix; }
            set { manager.ConcreteWallPrefix = value; }
        }
        public string SteelBeamName
        {
            get { return manager.SteelBeamName; }
            set { manager.SteelBeamName = value; }
        }
        public string SteelBeamClass
        {
            get { return manager.SteelBeamClass; }
            set { manager.SteelBeamClass = value; }
        }
        public string SteelBeamPrefix
        {
            get { return manager.SteelBeamPrefix; }
            set { manager.SteelBeamPrefix = value; }
        }
        public string SteelBeamPrefixAss
        {
            get { return manager.SteelBeamPrefixAss; }
            set { manager.SteelBeamPrefixAss = value; }
        }
        public string SteelColumnName
        {
            get { return manager.SteelColumnName; }
            set { manager.SteelColumnName = value; }
        }
        public string SteelColumnClass
        {
            get { return manager.SteelColumnClass; }
            set { manager.SteelColumnClass = value; }
        }
        public string SteelColumnPrefix
        {
            get { return manager.SteelColumnPrefix; }
            set { manager.SteelColumnPrefix = value; }
        }
        public string SteelColumnPrefixAss
        {
            get { return manager.SteelColumnPrefixAss; }
            set { manager.SteelColumnPrefixAss = value; }
        }
        public string SteelPlateName
        {
            get { return manager.SteelPlateName; }
            set { manager.SteelPlateName = value; }
        }
        public string SteelPlateClass
        {
            get { return manager.SteelPlateClass; }
            set { manager.SteelPlateClass = value; }
        }
        public string SteelPlatePrefix
        {
            get { return manager.SteelPlatePrefix; }
            set { manager.SteelPlatePrefix = value; }
        }
        public string SteelPlatePrefixAss
        {
            get { return manager.SteelPlatePrefixAss; }
            set { manager.SteelPlatePrefixAss = value; }
        }
        /// <summary>
        /// Recomputed on every read; bindings learn of a change only when
        /// HandleManagerPropertyChanges raises OptionsTabVisibility after the manager reports
        /// OptionsValid.
        /// </summary>
        public Visibility OptionsTabVisibility
        {
            get
            {
                if (manager.OptionsValid)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Each read builds a new list, so callers can enumerate it while IsSelected changes
        /// elsewhere; two reads may return different selections.
        /// </summary>
        public IEnumerable<ImportItemView> SelectedItems
        {
            get { return itemViews.Where(i => i.IsSelected).ToList(); }
        }
        /// <summary>
        /// Each read creates a new Command bound to the private method; no command state is kept
        /// between reads.
        /// </summary>
        public Command ImportSelectedItemsCommand
        {
            get { return new Command(ImportSelectedItems); }
        }
        public Command ImportAxesCommand
        {
            get { return new Command(ImportAxesFunc); }
        }
        public Command IgnoreItemsCommand
        {
            get { return new Command(IgnoreItems); }
        }
        public Command ActivateItemsCommand
        {
            get { return new Command(ActivateItems); }
        }
        public Command SelectAllCommand
        {
            get { return new Command(SelectAllItems); }
        }
        /// <summary>
        /// The only control property stored in this class rather than in the manager, so its setter
        /// raises the notification itself.
        /// </summary>
        public Visibility PropertyControlColumnVisibility
        {
            get { return propertyControlColumnVisibility; }
            set
            {
                propertyControlColumnVisibility = value;
                NotifyPropertyChanged("PropertyControlColumnVisibility");
            }
        }
        #endregion properties for controls


        public IEnumerable<ImportItemView> ItemViews
        {
            get { return itemViews; }
        }
        /// <summary>
        /// Before BuildFilters has run, each read returns a new empty list, so bindings never
        /// receive null.
        /// </summary>
        public List<ImportItemFilterView> FilterViews
        {
            get { return filterViews ?? new List<ImportItemFilterView>(); }
        }

        ImportManager manager;
        /// <summary>
        /// Non-null only between manager.UpdateInProgress turning true and turning false; as a set,
        /// repeated names are kept once.
        /// </summary>
        HashSet<string> managerUpdatesCache;

		/// <summary>
		/// Update replaces this list rather than changing it, so a foreach already running on
		/// another task keeps walking the list it started with.
		/// </summary>
		List<ImportItemView> itemViews = new List<ImportItemView> ();
		/// <summary>
		/// The leaf filters from BuildFilters, in numbering order rather than display order.
		/// </summary>
		List<ImportItemFilter> filters = new List<ImportItemFilter>();
		/// <summary>
		/// The two top-level groups (type and status) handed to each item view's UpdateFilters;
		/// BuildFilters clears and refills this same list.
		/// </summary>
		List<ImportItemFilterView> groups = new List<ImportItemFilterView>();
		/// <summary>
		/// Flattened filter tree from AddTo; null until BuildFilters runs, which is why FilterViews
		/// guards it.
		/// </summary>
		List<ImportItemFilterView> filterViews;

		Visibility propertyControlColumnVisibility = Visibility.Collapsed;

		IProgress progr;
		Dispatcher dispatcher;

		/// <summary>
		/// No item views exist until the manager reports ImportData, AutoMaterialMap or
		/// AutoSectionMap, which runs Update.
		/// </summary>
		public ImportDataView(ImportManager manager, IProgress progr, Dispatcher dispatcher)
		{
			this.manager = manager;
			this.manager.PropertyChanged += ManagerPropertyChanged;

			PropertyControlColumnVisibility = Visibility.Collapsed;

			this.progr = progr;
			this.dispatcher = dispatcher;
		}

		/// <summary>
		/// Refreshes item statuses only when the mapping has changed; IsMapChanged is cleared after
		/// the status pass finishes, not when it starts.
		/// </summary>
		public void ViewActivated ()
		{
			if (manager.IsMapChanged)
			{
				manager.InProgress = true;

				Task.Factory.StartNew ( () =>
				{
					UpdateViewStatus ();
					manager.InProgress = false;
					manager.IsMapChanged = false;
				});
			}
		}

		/// <summary>
		/// Progress is reported after each update; with 4 items the ratio goes 0, 0.25, 0.5, 0.75,
		/// then back to 0. With no items the loop never divides.
		/// </summary>
		void UpdateViewStatus ()
		{
			// Declared double so i++ / cnt is floating-point division; with two ints, 1 / 4 would
			// give 0.
			double cnt = itemViews.Count;
			int i = 0;

			foreach (ImportItemView itemView in itemViews)
			{
				itemView.UpdateStatus ();
				progr.Ratio = i++ / cnt;
			}

			progr.Ratio = 0;
		}

		/// <summary>
		/// Two passes share one counter over a doubled count, so the bar crosses both: with 3 items
		/// cnt is 6, the first pass reports 0 to 2/6 and the second 3/6 to 5/6.
		/// </summary>
		void IgnoreItems ()
		{
			manager.InProgress = true;

			Task.Factory.StartNew ( () =>
			{
				var items = SelectedItems;

				double cnt = items.Count () * 2;
				int i = 0;

				foreach (ImportItemView viewItem in items)
				{
					progr.Ratio = i++ / cnt;
					viewItem.Item.GetOrInitData ().IsIgnored = true;
				}

				// Saved once, after every flag is set and before filters and statuses are
				// refreshed, so those refreshes see the new IsIgnored values.
				manager.SaveImportData ();
				// SelectedItems is read again here, so filters are refreshed for the selection as
				// it stands now, while the status pass below uses the list taken at the start.
				UpdateFilters (SelectedItems);

				foreach (ImportItemView viewItem in items)
				{
					progr.Ratio = i++ / cnt;
					viewItem.UpdateStatus ();
				}

				progr.Ratio = 0;
				manager.InProgress = false;
			});
		}

		/// <summary>
		/// Mirrors IgnoreItems with IsIgnored cleared; SelectedItems is read afresh for the count
		/// and for each pass, so each pass sees the selection at that moment.
		/// </summary>
		void ActivateItems ()
		{
			manager.InProgress = true;

			Task.Factory.StartNew ( () =>
			{
				double cnt = SelectedItems.Count () * 2;
				int i = 0;

				foreach (ImportItemView viewItem in SelectedItems)
				{
					progr.Ratio = i++ / cnt;
					// GetOrInitData creates the item data if it is absent, as in IgnoreItems.
					viewItem.Item.GetOrInitData ().IsIgnored = false;
				}

				manager.SaveImportData ();
				UpdateFilters (SelectedItems);

				foreach (ImportItemView viewItem in SelectedItems)
				{
					progr.Ratio = i++ / cnt;
					viewItem.UpdateStatus ();
				}

				progr.Ratio = 0;
				manager.InProgress = false;
			});
		}

		/// <summary>
		/// Sets IsSelected on every view from a background task, without InProgress or progress
		/// reporting.
		/// </summary>
		void SelectAllItems ()
		{
			Task.Factory.StartNew ( () => {
				foreach (ImportItemView itemView in itemViews)
				{
					itemView.IsSelected = true;
				}
			});
		}

		void ImportSelectedItems ()
		{
			manager.InProgress = true;

			Task.Factory.StartNew ( () =>
			{
				// Taken once, so the items imported are the ones updated below even when the
				// import changes their selection or state.
				var items = SelectedItems.Where ( i => !i.IsIgnored && !i.HasProblem).ToList ();

				// DeferChanges stays true from before the import until each view has run Update
				// after it.
				foreach (var item in items)
					item.DeferChanges = true;

				// Each item is paired with a log label built from actionLog(), the tag and the
				// quoted name; tag T and name N give a label ending "T 'N'".
				var itemsToImport = items.Select(i => new Tuple<ImportItem, string>(i.Item, string.Format("{0} {1} '{2}'", i.actionLog(), i.StruXmlTag, i.StruXmlName))).ToList();

				// The whole batch goes to the manager in one call; no progress is reported here
				// while it runs.
				manager.ImportItems (itemsToImport);

				// Filter membership is refreshed before each view's own Update in the loop below.
				UpdateFilters (items);

				double cnt = items.Count ();
				int j = 0;
				foreach (ImportItemView viewItem in items)
				{
					progr.Ratio = j++ / cnt;
					viewItem.Update ();
					viewItem.DeferChanges = false;
				}

				progr.Ratio = 0;
				manager.InProgress = false;
			});
		}

		/// <summary>
		/// Without a loaded StruXmlDb this returns before InProgress is set; otherwise it imports
		/// every axis and storey, whatever the selection, since Update keeps them out of the item
		/// list.
		/// </summary>
		void ImportAxesFunc ()
		{
			if (manager.StruXmlDb == null)
				return;

			manager.InProgress = true;

			Task.Factory.StartNew ( () =>
			{
				manager.ImportItems (manager.StruXmlDb.Axes, manager.StruXmlDb.Storeys);

				manager.InProgress = false;
			});
		}

		/// <summary>
		/// Rebuilds the filter tree and all item views from manager.ImportData. Axis and storey
		/// entities are skipped here: ImportAxesCommand, or the ImportAxes option, imports them.
		/// Filters are built before the views so that UpdateFilters can attach every view to the
		/// new groups.
		/// </summary>
		void Update ()
		{
			BuildFilters();

			List<ImportItemView> views = new List<ImportItemView>();

			foreach (ImportItem item in manager.ImportData.Items)
			{
				if (Axis.IsIt(item.ActualStruXmlEntity) || Storey.IsIt(item.ActualStruXmlEntity))
					continue;

				ImportItemView view = new ImportItemView(manager, item);

				views.Add (view);
			}

			// Assigned before UpdateViews because that method reads the field; the sort below then
			// replaces the list again.
			itemViews = views;
			UpdateViews ();

			// Views are ordered by StruXmlTag, which UpdateViews sets, so items of one entity type
			// are listed together.
			itemViews = itemViews.OrderBy (i => i.StruXmlTag).ToList ();
			UpdateFilters (itemViews);

			NotifyPropertyChanged ("ItemViews");
		}

		/// <summary>
		/// Each given view is attached to the current groups, then every filter view is refreshed,
		/// not just those the views touch. Progress is reported before each item, so the last
		/// report is (n-1)/n.
		/// </summary>
		void UpdateFilters (IEnumerable<ImportItemView> views)
		{
			double cnt = views.Count ();
			int i = 0;
			foreach (ImportItemView item in views) {
				progr.Ratio = i++ / cnt;
				item.UpdateFilters (groups);
			}

			foreach (ImportItemFilterView filter in FilterViews) {
				filter.Update ();
			}

			progr.Ratio = 0;
		}

		/// <summary>
		/// Unlike UpdateFilters, progress is reported after each item's update.
		/// </summary>
		void UpdateViews ()
		{
			double cnt = itemViews.Count;
			int i = 0;
			foreach (ImportItemView item in itemViews) {
				item.Update ();
				progr.Ratio = i++ / cnt;
			}

			progr.Ratio = 0;
		}

		/// <summary>
		/// Batching: if the manager sets UpdateInProgress true, then raises ImportData,
		/// AutoMaterialMap and ImportData again, the cache holds two names and Update runs once
		/// when UpdateInProgress turns false. A repeated true keeps the names already collected; a
		/// false with no cache does nothing.
		/// </summary>
		void ManagerPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "UpdateInProgress") {
				if (manager.UpdateInProgress && managerUpdatesCache == null) {
					managerUpdatesCache = new HashSet<string> ();
				} else if (!manager.UpdateInProgress && managerUpdatesCache != null) {
					HandleManagerPropertyChanges (managerUpdatesCache.ToArray ());
					managerUpdatesCache = null;
				}
				return;
			}

			if (managerUpdatesCache != null)
				managerUpdatesCache.Add (e.PropertyName);
			else
				HandleManagerPropertyChanges (e.PropertyName);
		}

		/// <summary>
		/// Builds a type group with four leaves, where trusses count as beams, and a status group
		/// with six leaves. The new filters and filterViews are assigned to the fields only once
		/// complete, while groups is cleared and refilled in place.
		/// </summary>
		void BuildFilters()
		{
			ImportItemFilterView group1 = new ImportItemFilterView(null)
			{
				Display = Resources.TypeText,
				IsGroup = true
			};

			ImportItemFilterView group1_1 = new ImportItemFilterView(null)
			{
				Display = Resources.BeamText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => {
						// Beam and Truss both land in the Beam filter; the Column filter matches
						// only Column.
						var t = new Bar(i.Item.EffectiveStruXmlEntity).Type;
						return t == Bar.BeamTypes.Beam || t == Bar.BeamTypes.Truss;
					}
				},
				IsGroup = false
			};


			ImportItemFilterView group1_2 = new ImportItemFilterView(null)
			{
				Display = Resources.ColumnText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => new Bar(i.Item.EffectiveStruXmlEntity).Type == Bar.BeamTypes.Column
				},
				IsGroup = false
			};


			ImportItemFilterView group1_3 = new ImportItemFilterView(null)
			{
				Display = Resources.PlateText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => new Slab(i.Item.EffectiveStruXmlEntity).Type == Slab.SlabTypes.Plate
				},
				IsGroup = false
			};

			ImportItemFilterView group1_4 = new ImportItemFilterView(null)
			{
				Display = Resources.WallText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => new Slab(i.Item.EffectiveStruXmlEntity).Type == Slab.SlabTypes.Wall
				},
				IsGroup = false
			};


			ImportItemFilterView group2 = new ImportItemFilterView(null)
			{
				Display = Resources.StatusText,
				IsGroup = true
			};

			ImportItemFilterView group2_1 = new ImportItemFilterView(null)
			{
				Display = Resources.NewText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => i.IsNew
				},
				IsGroup = false
			};

			ImportItemFilterView group2_2 = new ImportItemFilterView(null)
			{
				Display = Resources.ModifiedText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => i.IsModified
				},
				IsGroup = false
			};

			ImportItemFilterView group2_4 = new ImportItemFilterView(null)
			{
				Display = Resources.ConflictedText,
				Filter = new ImportItemFilter()
				{
					IsShowing = true,
					IsPrimary = true,
					IsRelevant = i => i.IsConflicted
				},
				IsGroup = false,
				BottomMargin = 10
			};

			// Ignored and Matching set no IsPrimary, and like Deleted they start with IsShowing
			// false.
			ImportItemFilterView group2_5 = new ImportItemFilterView(null)
			{
				Display = Resources.IgnoredText,
				Filter = new ImportItemFilter()
				{
					IsShowing = false,
					IsRelevant = i => i.IsIgnored
				},
				IsGroup = false
			};

			ImportItemFilterView group2_6 = new ImportItemFilterView(null)
			{
				Display = Resources.DeletedText,
				Filter = new ImportItemFilter()
				{
					IsShowing = false,
					IsPrimary = true,
					IsRelevant = i => i.IsDeleted
				},
				IsGroup = false
			};

			ImportItemFilterView group2_7 = new ImportItemFilterView(null)
			{
				Display = Resources.MatchingText,
				Filter = new ImportItemFilter()
				{
					IsShowing = false,
					IsRelevant = i => i.IsMatching
				},
				IsGroup = false
			};

			var filterViews = new List<ImportItemFilterView>();
			var filters = new List<ImportItemFilter>();

			groups.Clear();

			group1.AddChild(group1_1);
			group1.AddChild(group1_2);
			group1.AddChild(group1_3);
			group1.AddChild(group1_4);

			// Display order differs from the numbering: Deleted is added before Conflicted, so the
			// 10-unit margin on Conflicted falls between the first four status leaves and Ignored
			// and Matching.
			group2.AddChild(group2_1);
			group2.AddChild(group2_2);
			group2.AddChild(group2_6);
			group2.AddChild(group2_4);
			group2.AddChild(group2_5);
			group2.AddChild(group2_7);			

			groups.Add(group1);
	        groups.Add(group2);

			// Groups are added to filterViews in tree order, group1 with its children first.
			group1.AddTo(filterViews);
			group2.AddTo(filterViews);

			filters.Add(group1_1.Filter);
			filters.Add(group1_2.Filter);
			filters.Add(group1_3.Filter);
			filters.Add(group1_4.Filter);

			filters.Add(group2_1.Filter);
			filters.Add(group2_2.Filter);
			filters.Add(group2_4.Filter);
			filters.Add(group2_5.Filter);
			filters.Add(group2_6.Filter);
			filters.Add (group2_7.Filter);

			this.filters = filters;
			this.filterViews = filterViews;

			// Raised so bindings read the new FilterViews list in place of the old one.
			NotifyPropertyChanged("FilterViews");
		}

		/// <summary>
		/// Flags are gathered over all names first, so a batch runs each action at most once:
		/// ["UseStruXmlId", "ImportData"] runs Update only, since Update already rebuilds the
		/// views.
		/// </summary>
		void HandleManagerPropertyChanges(params string[] properties)
		{
			var doUpdate = false;
			var doViewStateUpdate = false;
			var doItemsViewsUpdate = false;

			foreach (var prop in properties) {
				switch (prop) {
				case "ImportData":
				case "AutoMaterialMap":
				case "AutoSectionMap":
					doUpdate = true;
					break;
				case "OptionsValid":
					doViewStateUpdate = true;
					break;
				case "UseStruXmlId":
					doItemsViewsUpdate = true;
					break;
				}
			}

			if (doUpdate)
				Update ();

			// The option setters raise no notifications of their own, so a change in OptionsValid
			// makes bindings re-read every option from the manager.
			if (doViewStateUpdate)
			{
				NotifyPropertyChanged("OptionsTabVisibility");

				NotifyPropertyChanged ("UseStruXmlId");

				NotifyPropertyChanged ("ImportAxes");
				NotifyPropertyChanged ("AutoMaterialMap");
				NotifyPropertyChanged ("NotAutoMaterialMap");
				NotifyPropertyChanged ("AutoSectionMap");
				NotifyPropertyChanged ("NotAutoSectionMap");

				NotifyPropertyChanged ("PutUserDefInpParam");

				NotifyPropertyChanged ("ConcreteBeamName");
				NotifyPropertyChanged ("ConcreteBeamClass");
				NotifyPropertyChanged ("ConcreteBeamPrefix");

				NotifyPropertyChanged ("ConcreteColumnName");
				NotifyPropertyChanged ("ConcreteColumnClass");
				NotifyPropertyChanged ("ConcreteColumnPrefix");

				NotifyPropertyChanged ("ConcretePlateName");
				NotifyPropertyChanged ("ConcretePlateClass");
				NotifyPropertyChanged ("ConcretePlatePrefix");

				NotifyPropertyChanged ("ConcreteWallName");
				NotifyPropertyChanged ("ConcreteWallClass");
				NotifyPropertyChanged ("ConcreteWallPrefix");

				NotifyPropertyChanged ("SteelBeamName");
				NotifyPropertyChanged ("SteelBeamClass");
				NotifyPropertyChanged ("SteelBeamPrefix");
				NotifyPropertyChanged ("SteelBeamPrefixAss");

				NotifyPropertyChanged ("SteelColumnName");
				NotifyPropertyChanged ("SteelColumnClass");
				NotifyPropertyChanged ("SteelColumnPrefix");
				NotifyPropertyChanged ("SteelColumnPrefixAss");

				NotifyPropertyChanged ("SteelPlateName");
				NotifyPropertyChanged ("SteelPlateClass");
				NotifyPropertyChanged ("SteelPlatePrefix");
				NotifyPropertyChanged ("SteelPlatePrefixAss");
			}


			// A UseStruXmlId change alone refreshes the existing views and filters in place; it is
			// skipped when Update has already rebuilt them.
			if (doItemsViewsUpdate && !doUpdate)
			{
				UpdateFilters (itemViews);
				UpdateViews ();
			}
		}
	}
}
