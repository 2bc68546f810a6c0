/*
 * Keeps the import items as repeated Item properties of one DObject, and gives each wrapper the
 * owning ImportData so it can create data records. New adds an empty item and raises All. Get
 * returns the first item whose saved Data has the entity's Guid, so an item without data is never
 * found by Get.
 */
using PribeDex;
using PribeDex.Formats.StruXml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace PribeDex.Tekla.StruXmlImport
{
	public class ImportItemsHandler : DObject, INotifyPropertyChanged
	{
		private static DGuidProp itemProp = new DGuidProp("{37A5D882-4397-47F8-9540-2309F89FC87B}", "Item");
		private ImportData parent;

		public IEnumerable<ImportItem> All
		{
			get
			{
				return from i in base.Properties(itemProp)
				select new ImportItem(i, parent);
			}
		}

		public ImportItemsHandler(DObject other, ImportData parent) : base(other) {
			this.parent = parent;
		}

		public ImportItemsHandler(IRepository repository, ImportData parent) : base(repository) {
			this.parent = parent;
		}

		public ImportItem New() {
			ImportItem p = new ImportItem(Repository, parent);
			AddProperty(itemProp, p);
			NotifyPropertyChanged("All");
			return p;
		}

		public ImportItem Get(Entity actEntity) {
			Guid guid = actEntity.Guid;
			// An empty Guid could match items whose data has no key, so it is rejected up front.
			if (guid == Guid.Empty) {
				return null;
			}
			var list = All.Where(i => { return i.Data.StruXmlEntityGuid == guid; }).ToList();
			if (list.Count == 0) {
				return null;
			}
			return list.First();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
