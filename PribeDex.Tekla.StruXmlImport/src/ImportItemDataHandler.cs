/*
 * Keeps the saved ImportItemData records as repeated Data properties of one DObject. All wraps
 * each stored record when enumerated, so every pass yields new wrappers. Get scans linearly and
 * returns the first record with the given entity Guid, or null. Init is get-or-create and raises
 * All only when it adds a record. ReadXml loads the whole set from a file.
 */
using PribeDex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace PribeDex.Tekla.StruXmlImport
{
	public class ImportItemDataHandler : DObject, INotifyPropertyChanged
	{
		private static DGuidProp dataProp = new DGuidProp("{7D4F9B59-409F-4610-B543-67D543DE84EE}", "Data");

		public IEnumerable<ImportItemData> All
		{
			get
			{
				return from i in base.Properties(dataProp)
                select new ImportItemData(i);
			}
		}

		public ImportItemDataHandler(IRepository repository) : base(repository)
		{
		}

		public ImportItemDataHandler(DObject other) : base(other)
		{
		}

		public ImportItemData Get(Guid struXmlEntityGuid) {
			var list = All.Where(i => { return i.StruXmlEntityGuid == struXmlEntityGuid; }).ToList();
			if (list.Count == 0) {
				return null;
			}
			return list.First();
		}

		public ImportItemData Init(Guid struXmlEntityGuid) {
			ImportItemData res = Get(struXmlEntityGuid);
			if (res != null) {
				return res;
			}
			res = ImportItemData.New(Repository, struXmlEntityGuid);
			// Stops here for an empty Guid, so nothing is added and no change is raised.
			if (res == null) {
				return null;
			}
			AddProperty(dataProp, res);
			NotifyPropertyChanged("All");
			return res;
		}

		public static ImportItemDataHandler ReadXml(string fileName, IRepository repository) {
			return new ImportItemDataHandler(DObject.ReadXml(fileName, repository));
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
