/*
 * Represents one import row. It pairs a saved ImportItemData baseline with "actual" snapshots of
 * the current StruXml entity, material, section and Tekla object. Each Changes property compares
 * the baseline with the matching snapshot and returns a DComparison. The Effective properties fall
 * back to the baseline when no actual value is present. The setters and the Data forwarding raise
 * the names of the comparisons that depend on them, so bound views recompute them.
 */
using PribeDex;
using PribeDex.Formats.StruXml;
using PribeDex.Tekla.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Material = PribeDex.Formats.StruXml.Material;

namespace PribeDex.Tekla.StruXmlImport
{
	public class ImportItem : DObject, INotifyPropertyChanged
	{
		private static DGuidProp importData = new DGuidProp("{ECB3AE7E-86D2-49AA-A234-2D5BE888F10E}", "ImportData");
		private static DGuidProp actualStruXmlEntity = new DGuidProp("{FC6C9ECC-8E5E-4467-B670-D121A6AEF4C8}", "ActualStruXmlEntity");
		private static DGuidProp actualStruXmlMaterial = new DGuidProp("{63AEB05E-06C4-40EA-BD40-3100CB40B4B2}", "ActualStruXmlMaterial");
		private static DGuidProp actualStruXmlSection = new DGuidProp("{36C842DB-2267-4CEE-8366-9F6C321E6133}", "ActualStruXmlSection");
		private static DGuidProp actualTeklaObject = new DGuidProp("{005AAD76-7384-4694-B8AD-AEC391D8D514}", "ActualTeklaObject");
		private ImportData parent;
		/// <summary>
		/// These public fields are not read or written by the code shown here.
		/// </summary>
		public bool updateNeeded = true;
		public HashSet<string> problems = new HashSet<string>();

		/// <summary>
		/// Each read wraps the stored record in a new ImportItemData and subscribes to it. Only
		/// changes made through that wrapper are forwarded by DataPropertyChanged.
		/// </summary>
		public ImportItemData Data {
			get {
				ImportItemData res = new ImportItemData(this[importData]);
				res.PropertyChanged += DataPropertyChanged;
				return res;
			}
			set {
				this[importData] = value;
				NotifyPropertyChanged("Data");
			}
		}

		public Entity ActualStruXmlEntity {
			get {
				return new Entity(this[actualStruXmlEntity]);
			}
			// Null clears the entity and also its material and section. A non-null value with an
			// empty Guid stores nothing, but change notices are still raised.
			set {
				if (value == null) {
					this[actualStruXmlEntity] = null;
					ActualStruXmlMaterial = null;
					ActualStruXmlSection = null;
				} else if (value != null && value.Guid != Guid.Empty) {
					this[actualStruXmlEntity] = value.Copy(Repository, true);
				}
				NotifyPropertyChanged("ActualStruXmlEntity");
				NotifyPropertyChanged("StruXmlChanges");
			}
		}

		public Material ActualStruXmlMaterial {
			get {
				return new Material(this[actualStruXmlMaterial]);
			}
			// Unlike the entity setter, a value with an empty Guid here is ignored without any
			// notice.
			set {
				if (value == null) {
					this[actualStruXmlMaterial] = null;
					NotifyPropertyChanged("ActualStruXmlMaterial");
					NotifyPropertyChanged("StruXmlChanges");
					NotifyPropertyChanged("StruXmlMaterialChanges");
				} else if (value.Guid != Guid.Empty) {
					this[actualStruXmlMaterial] = value.Copy(Repository, true);
					NotifyPropertyChanged("ActualStruXmlMaterial");
					NotifyPropertyChanged("StruXmlChanges");
					NotifyPropertyChanged("StruXmlMaterialChanges");
				}
			}
		}

		public Section ActualStruXmlSection {
			get {
				return new Section(this[actualStruXmlSection]);
			}
			set {
				if (value == null) {
					this[actualStruXmlSection] = null;
					NotifyPropertyChanged("ActualStruXmlSection");
					NotifyPropertyChanged("StruXmlChanges");
					NotifyPropertyChanged("StruXmlSectionChanges");
				} else if (value.Guid != Guid.Empty) {
					this[actualStruXmlSection] = value.Copy(Repository, true);
					NotifyPropertyChanged("ActualStruXmlSection");
					NotifyPropertyChanged("StruXmlChanges");
					NotifyPropertyChanged("StruXmlSectionChanges");
				}
			}
		}

		/// <summary>
		/// If no actual entity is set (empty Guid), the saved baseline entity is used.
		/// </summary>
		public Entity EffectiveStruXmlEntity {
			get {
				Entity res = ActualStruXmlEntity;
				if (res.Guid == Guid.Empty) {
					res = Data.StruXmlEntity;
				}
				return res;
			}
		}

		public ModelObject ActualTeklaObject {
			get {
				return new ModelObject(this[actualTeklaObject]);
			}
			set {
				if (value == null) {
					this[actualTeklaObject] = null;
				} else if (value != null && value.Identifier.Guid != Guid.Empty) {
					this[actualTeklaObject] = value.Copy(Repository, true);
				}
				NotifyPropertyChanged("ActualTeklaObject");
				NotifyPropertyChanged("TeklaChanges");
			}
		}

		public ModelObject EffectiveModelObject {
			get {
				ModelObject res = ActualTeklaObject;
				// A Tekla object with an Id of zero or less counts as missing and falls back to
				// the saved one.
				if (res.IsValid == false || res.Identifier.Id <= 0) {
					res = Data.TeklaObject;
				}
				return res;
			}
		}

		public DComparison StruXmlChanges {
			get {
				// The baseline is read as the effective entity's type, so the comparison uses the
				// same kind of entity even if the actual one is missing.
				Entity sxe = Data.StruXmlEntity.As(EffectiveStruXmlEntity.StruXmlEntityType);
				return sxe.Compare(ActualStruXmlEntity);
			}
		}

		public DComparison StruXmlMaterialChanges {
			get {
				return Data.StruXmlMaterial.Compare(ActualStruXmlMaterial);
			}
		}

		public DComparison StruXmlSectionChanges {
			get {
				return Data.StruXmlSection.Compare(ActualStruXmlSection);
			}
		}

		public DComparison TeklaChanges {
			get {
				return TeklaBase.Compare(ActualTeklaObject);
			}
		}

		/// <summary>
		/// The saved Tekla object is read as the effective object's type, as StruXmlChanges does
		/// for entities.
		/// </summary>
		public ModelObject TeklaBase {
			get {
				ModelObject teklaTypeObj = Data.TeklaObject;
				return teklaTypeObj.As(EffectiveModelObject.ModelObjectType);
			}
		}

		public ImportItem(DObject other, ImportData parent) : base(other)
		{
			this.parent = parent;
		}

		public ImportItem(IRepository repo, ImportData parent) : base(repo)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Uses the actual entity's Guid. If that Guid is empty, ImportItemData.New returns null,
		/// and that null is what gets stored as Data.
		/// </summary>
		public ImportItemData GetOrInitData() {
			parent.InitItemData(this, ActualStruXmlEntity.Guid);
			return Data;
		}

		void DataPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// IsIgnored is forwarded alone because it changes no comparison. Every other data
			// change also raises Data and the comparison built on it.
			if (e.PropertyName == "IsIgnored") {
				NotifyPropertyChanged("IsIgnored");
				return;
			}
			NotifyPropertyChanged("Data");
			switch (e.PropertyName) {
			case "StruXmlEntity":
				NotifyPropertyChanged("StruXmlChanges");
				break;
			case "TeklaObject":
				NotifyPropertyChanged("TeklaChanges");
				break;
			case "StruXmlSection":
				NotifyPropertyChanged("StruXmlSectionChanges");
				break;
			case "StruXmlMaterial":
				NotifyPropertyChanged("StruXmlMaterialChanges");
				break;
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
