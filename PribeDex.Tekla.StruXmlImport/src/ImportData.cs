/*
 * Keeps the import state for one StruXml database in a repository and moves it between a saved
 * file, the StruXml model and the Tekla model. Init is the entry point: it reads the saved
 * ImportItemData records and creates one ImportItem per record. UpdateStruXmlData then matches
 * each StruXml entity to an item by entity Guid, creating items for entities it has not seen.
 * UpdateTeklaData fetches the Tekla parts named in the item data and attaches them. Save writes
 * the data records back under the same file name. ImportItemsHandler and ImportItemDataHandler are
 * rebuilt from the stored objects on each property read, so they act as views rather than cached
 * members.
 */
using PribeDex;
using PribeDex.Formats.StruXml;
using PribeDex.Tekla.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Material = PribeDex.Formats.StruXml.Material;

namespace PribeDex.Tekla.StruXmlImport {
	public class ImportData : DObject, INotifyPropertyChanged
	{
		static readonly DGuidProp struXmlDatabaseGuid = new DGuidProp("{790DB5EC-B051-409D-B0DA-14D3C6049F8E}", "StruXmlDatabaseGuid");
		static readonly DGuidProp importItems = new DGuidProp("{18023824-5F75-4345-BF96-8929CB26412E}", "ImportItems");
		static readonly DGuidProp importItemData = new DGuidProp("{C9DF80EE-4E21-46C3-A49C-1E7A169E3019}", "ImportItemData");
		static readonly string fileNamePrefix = "DB";
		static readonly Guid corruptEntityFound = new Guid("{ED189022-1432-4481-A952-AEE9F45D4DDC}");
		static readonly Guid corruptSectionDefinitionFound = new Guid("{C03E5C05-012D-4C66-B307-8C2BB9B95D33}");
		static readonly Guid corruptMaterialDefinitionFound = new Guid("{EEFFE7A4-99D9-4F15-B42A-E57C96FCB1D9}");
		static readonly Guid processingStruXmlEntities = new Guid("{0F1B1D17-DEBF-446B-B166-603AC54B4E35}");
		static readonly Guid updateTeklaData = new Guid("{D0A8FF31-F2BD-4CA9-BAA3-B3748C4FF0AC}");

		/// <summary>
		/// Builds a fresh instance over NullRepository.Default on every read, so two reads never
		/// return the same object.
		/// </summary>
		public static ImportData Null {
			get {
				return new ImportData(NullRepository.Default);
			}
		}

		public Guid StruXmlDatabaseGuid {
			get {
				return (Guid)this[struXmlDatabaseGuid];
			}
			private set {
				this[struXmlDatabaseGuid] = value;
			}
		}

		/// <summary>
		/// The getter wraps whatever object is stored, so each read gives a new handler over the
		/// same records. The setter swaps a null or invalid handler for an empty DObject, so the
		/// property always holds an object.
		/// </summary>
		public ImportItemDataHandler DataHandler {
			get {
				return new ImportItemDataHandler(this[importItemData]);
			}
			private set {
				if (value == null || value.IsValid == false) {
					this[importItemData] = new DObject(Repository);
				} else {
					this[importItemData] = value;
				}
			}
		}

		public ImportItemsHandler ItemsHandler {
			get {
				return new ImportItemsHandler(this[importItems], this);
			}
			private set {
				if (value == null || value.IsValid == false) {
					this[importItems] = new DObject(Repository);
				} else {
					this[importItems] = value;
				}
			}
		}

		public IEnumerable<ImportItem> Items {
			get {
				return ItemsHandler.All;
			}
		}

		/// <summary>
		/// Gives both handler slots an empty object before Init fills them.
		/// </summary>
		private ImportData(IRepository repository) : base(repository) {
			ItemsHandler = new ImportItemsHandler(Repository, this);
			ItemsHandler.PropertyChanged += HandlerPropertyChanged;
			DataHandler = new ImportItemDataHandler(Repository);
		}

		/// <summary>
		/// Init reads a file named from the folder and the database Guid. If the read result is
		/// null or not valid, the DataHandler setter falls back to an empty object, so the loop
		/// creates no items. Otherwise each saved record gets exactly one new item whose Data
		/// points at it. Later lookups by entity Guid go through item Data, which is why this
		/// pairing must happen before UpdateStruXmlData.
		/// </summary>
		public static ImportData Init(string folder, Guid struXmlDbGuid) {
			MemoryRepository repo = new MemoryRepository();
			ImportData res = new ImportData(repo);
			res.StruXmlDatabaseGuid = struXmlDbGuid;
			string file = FileName(folder, struXmlDbGuid);
			res.DataHandler = ImportItemDataHandler.ReadXml(file, repo);
			foreach (ImportItemData d in res.DataHandler.All) {
				ImportItem newItem = res.ItemsHandler.New();
				newItem.Data = d;
			}

			return res;
		}

		/// <summary>
		/// All four entity kinds share one progress range. With 3 bars and 1 slab, total is 4 and
		/// the ratios are 0, 0.25, 0.5 and 0.75. With no entities at all the loops never run, so a
		/// zero total is never divided by.
		/// </summary>
		public void UpdateStruXmlData(Database struXmlDb, IProgress progr) {
			// Each flag is only set inside the loops and checked after them, so each kind of
			// warning is raised at most once per call.
			bool corruptEntity = false;
			bool corruptMaterial = false;
			bool corruptSection = false;
			progr.Evn(processingStruXmlEntities);
			IList<Bar> bars = struXmlDb.Bars;
			IList<Slab> slabs = struXmlDb.Slabs;
			IList<Axis> axes = struXmlDb.Axes;
			IList<Storey> storeys = struXmlDb.Storeys;
			double total = bars.Count + slabs.Count + axes.Count + storeys.Count;
			int index = 0;
			foreach (Bar actEntity in bars) {
				// Progress moves forward even for entities skipped below, so skipped entities
				// still take their share of the range.
				progr.Ratio = index++ / total;
				// An entity with an empty Guid cannot be matched to an item, so it is flagged and
				// skipped.
				if (actEntity.Guid == Guid.Empty) {
					corruptEntity = true;
					continue;
				}
				Section sxmlSection = null;
				Material sxmlMaterial = null;
				var refSecs = struXmlDb.GetFormingSections(actEntity.BarPart.ComplexSection);
				// A section is taken only when the complex section resolves to exactly one forming
				// section. Zero or several leave it null, and the bar is then flagged as having a
				// corrupt section.
				if (refSecs.Count() == 1) {
					sxmlSection = struXmlDb.GetSection(refSecs.First());
				}
				var refMats = struXmlDb.GetFormingMaterials(actEntity.BarPart.ComplexMaterial);
				if (refMats.Count() == 1) {
					sxmlMaterial = struXmlDb.GetMaterial(refMats.First());
				}
				if (sxmlSection == null) {
					corruptSection = true;
				}
				if (sxmlMaterial == null) {
					corruptMaterial = true;
				}
				// Get matches on the Guid saved in the item's Data. If nothing matches, a new
				// empty item is added to hold this entity.
				ImportItem item = ItemsHandler.Get(actEntity);
				if (item == null) {
					item = ItemsHandler.New();
				}
				item.ActualStruXmlEntity = actEntity;
				item.ActualStruXmlSection = sxmlSection;
				item.ActualStruXmlMaterial = sxmlMaterial;
			}
			foreach (Slab actEntity in slabs) {
				progr.Ratio = index++ / total;
				if (actEntity.Guid == Guid.Empty) {
					corruptEntity = true;
					continue;
				}
				Material sxmlMaterial = null;
				var refMats = struXmlDb.GetFormingMaterials(actEntity.SlabPart.ComplexMaterial);
				if (refMats.Count() == 1) {
					sxmlMaterial = struXmlDb.GetMaterial(refMats.First());
				}
				if (sxmlMaterial == null) {
					corruptMaterial = true;
				}
				ImportItem item = ItemsHandler.Get(actEntity);
				if (item == null) {
					item = ItemsHandler.New();
				}
				item.ActualStruXmlEntity = actEntity;
				// Slabs carry no section, so any section left from an earlier run is cleared.
				item.ActualStruXmlSection = null;
				item.ActualStruXmlMaterial = sxmlMaterial;
			}
			foreach (Axis actEntity in axes) {
				progr.Ratio = index++ / total;
				if (actEntity.Guid == Guid.Empty) {
					corruptEntity = true;
					continue;
				}
				ImportItem item = ItemsHandler.Get(actEntity);
				if (item == null) {
					item = ItemsHandler.New();
				}
				item.ActualStruXmlEntity = actEntity;
				// Axes and storeys have neither section nor material, so both are cleared.
				item.ActualStruXmlSection = null;
				item.ActualStruXmlMaterial = null;
			}
			foreach (Storey actEntity in storeys)
			{
				progr.Ratio = index++ / total;
				if (actEntity.Guid == Guid.Empty)
				{
					corruptEntity = true;
					continue;
				}
				ImportItem item = ItemsHandler.Get(actEntity);
				if (item == null)
				{
					item = ItemsHandler.New();
				}
				item.ActualStruXmlEntity = actEntity;
				item.ActualStruXmlSection = null;
				item.ActualStruXmlMaterial = null;
			}
			if (corruptEntity) {
				progr.Evn(corruptEntityFound, null);
			}
			if (corruptMaterial) {
				progr.Evn(corruptMaterialDefinitionFound, null);
			}
			if (corruptSection) {
				progr.Evn(corruptSectionDefinitionFound, null);
			}
		}

		public bool UpdateTeklaData(ILink link, IProgress progr) {
			try
			{
				progr.Evn(updateTeklaData);
				// Only items whose saved Tekla Guid is not empty are requested. ToDictionary
				// throws if two items share a Tekla Guid, and the catch below turns that into a
				// false result.
				var items = ItemsHandler.All.Where(i => { return i.Data.TeklaObject.Identifier.Guid != Guid.Empty; }).ToDictionary(i => { return i.Data.TeklaObject.Identifier.Guid; });
				// Asks for the parts by Guid together with the UserField4 string property.
				IEnumerable<ModelObject> modelObjects = link.GetPartsByGuid(new MemoryRepository(), items.Keys.ToArray(), new List<string>() { StringProperties.UserField4.Name }, progr);
				if (modelObjects == null)
				{
					return false;
				}
				// Returned objects whose Guid is not in the dictionary are ignored. Items with no
				// returned object keep their previous ActualTeklaObject.
				foreach (ModelObject modelObject in modelObjects)
				{
					if (items.ContainsKey(modelObject.Identifier.Guid))
					{
						items[modelObject.Identifier.Guid].ActualTeklaObject = modelObject;
					}
				}
				progr.Ratio = 1;
			}
			catch
			{
				// Any exception from the lookup or the Tekla link is reported only as false.
				return false;
			}
			return true;
		}

		/// <summary>
		/// Needs an entity with a non-empty Guid. The Tekla object may be null, but if one is given
		/// it must have a Guid. Other input is ignored without notice. InitItemData runs first, so
		/// the assignments go to an existing or newly created data record, not to an invalid one.
		/// </summary>
		public void SetItemData(ImportItem item, Entity sxmlEntity, ModelObject teklaObject, Section sec, Material mat) {
			if (sxmlEntity == null || sxmlEntity.Guid == Guid.Empty || (teklaObject != null && teklaObject.Identifier.Guid == Guid.Empty)) {
				return;
			}
			InitItemData(item, sxmlEntity.Guid);
			item.Data.StruXmlEntity = sxmlEntity;
			item.Data.StruXmlSection = sec;
			item.Data.StruXmlMaterial = mat;
			item.Data.TeklaObject = teklaObject;
			item.ActualStruXmlEntity = sxmlEntity;
			item.ActualTeklaObject = teklaObject;
		}

		/// <summary>
		/// The existing data is kept when it is valid. Otherwise DataHandler.Init returns the
		/// record already saved for this Guid or adds a new one, so two items for one entity share
		/// a record.
		/// </summary>
		public void InitItemData(ImportItem item, Guid struXmlEntityGuid) {
			if (item.Data.IsValid == false) {
				item.Data = DataHandler.Init(struXmlEntityGuid);
			}
		}

		/// <summary>
		/// Without a database Guid there is no file name, so nothing is written.
		/// </summary>
		public bool Save(string folder) {
			if (StruXmlDatabaseGuid == Guid.Empty) {
				return false;
			}
			return DataHandler.WriteXml(FileName(folder, StruXmlDatabaseGuid));
		}

		/// <summary>
		/// For a folder "C:\imp", the result is "C:\imp\DB" followed by the Guid in its default
		/// hyphenated text form, with no extension.
		/// </summary>
		static string FileName(string folder, Guid struXmlDatabaseGuid) {
			return string.Format("{0}\\{1}{2}", folder, fileNamePrefix, struXmlDatabaseGuid.ToString());
		}

		/// <summary>
		/// Turns a change to the handler's All list into a change of Items for bound views.
		/// </summary>
		private void HandlerPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "All") {
				NotifyPropertyChanged("Items");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
