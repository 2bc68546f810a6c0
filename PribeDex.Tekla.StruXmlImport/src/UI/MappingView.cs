/*
 * A base view model for mapping lists. It listens to an ImportManager and passes the changed
 * property names to the overridable HandleManagerPropertyChanges. While the manager's
 * UpdateInProgress is true, names are collected in a set and delivered in one call when it turns
 * false. Pair is one row: a StruXml name with its Guid and kind, mapped to a Tekla name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PribeDex.Tekla.StruXmlImport.UI
{
	public class MappingView : PribeDex.NotifyPropertyChangedBase
	{
		protected ImportManager manager;
		HashSet<string> managerUpdatesCache;
		protected List<Pair> maps;
		/// <summary>
		/// This stays null until a subclass builds the list.
		/// </summary>
		public object Maps { get { return maps; } }

        public MappingView (ImportManager manager)
		{
			this.manager	= manager;
			this.manager.PropertyChanged += ManagerPropertyChanged;
		}

		private void ManagerPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "UpdateInProgress") {
				// Example: an update starts, then "A", "B" and "A" arrive. When the update ends
				// there is a single call with A and B.
				if (manager.UpdateInProgress && managerUpdatesCache == null)
					managerUpdatesCache = new HashSet<string> ();
				if (!manager.UpdateInProgress && managerUpdatesCache != null) {
					HandleManagerPropertyChanges (managerUpdatesCache.ToArray ());
					managerUpdatesCache = null;
				}
			} else {
				if (managerUpdatesCache != null)
					managerUpdatesCache.Add (e.PropertyName);
				else
					HandleManagerPropertyChanges (e.PropertyName);
			}
		}

		/// <summary>
		/// The base version ignores every change.
		/// </summary>
		protected virtual void HandleManagerPropertyChanges (params string[] properties)
		{
		}

		#region Inner classes
		public class Node : PribeDex.NotifyPropertyChangedBase
		{
            public Node() : base() { }
		}

		public class Pair : Node
		{
			#region Properties
			public enum PairType
			{
				MATERIALTYPE,
				SECTIONTYPE
			}
			public PairType Type { get; set; }
			public Guid StruXmlGuid { get; set; }
			public string StruXmlName { get; set; }
			string teklaName;
			public string TeklaName
			{
				get { return teklaName; }
				set 
                { 
                    teklaName = value; 
					// This notifies even when the value is unchanged. Subclasses write the mapping
					// back to the manager on this event.
					NotifyPropertyChanged ("TeklaName");
				}
			}
			#endregion
			#region Initialisation
			public Pair()
			{
			}
			#endregion
		}
        #endregion

	}
}
