/*
 * Holds the saved baseline for one StruXml entity: the entity, section, material, matching Tekla
 * object and an ignore flag, all keyed by StruXmlEntityGuid. Setters store Copy results in this
 * record's repository, and most raise PropertyChanged so ImportItem can update its comparisons.
 * Equality and hashing use only StruXmlEntityGuid.
 */
using PribeDex;
using PribeDex.Formats.StruXml;
using PribeDex.Tekla.Model;
using System;
using System.ComponentModel;
using Material = PribeDex.Formats.StruXml.Material;

namespace PribeDex.Tekla.StruXmlImport {
	public class ImportItemData : DObject, INotifyPropertyChanged {
		private static DGuidProp struXmlEntityGuid = new DGuidProp("{03C9B9E4-5466-4E53-AB51-DDA1CD4A0D52}", "StruXmlEntityGuid");
		private static DGuidProp struXmlEntity = new DGuidProp("{FA09D15F-872E-4B16-AD95-481325A86C21}", "StruXmlEntity");
		private static DGuidProp struXmlSection = new DGuidProp("{FCB8585C-0BC0-4A1A-A631-56AAA96B7A81}", "StruXmlSection");
		private static DGuidProp struXmlMaterial = new DGuidProp("{06643207-BF9C-4F71-A002-78CAB2252964}", "StruXmlMaterial");
		private static DGuidProp teklaObject = new DGuidProp("{237F2C8B-418B-40D9-9D51-5ED3675A56C8}", "TeklaObject");
		private static DGuidProp ignored = new DGuidProp("{DFDF6640-4646-4251-9182-166CB8CF6C1B}", "Ignored");

		public Guid StruXmlEntityGuid {
			get {
				return (Guid)this[struXmlEntityGuid];
			}
			set {
				this[struXmlEntityGuid] = value;
			}
		}

		public Entity StruXmlEntity {
			get {
				return new Entity(this[struXmlEntity]);
			}
			// Once an entity is stored, only a value with the same Guid can replace it. For
			// example, after entity A is stored, assigning entity B does nothing. Null, or a value
			// with an empty Guid, is ignored, so the entity cannot be cleared here.
			set {
				Guid guid = StruXmlEntity.Guid;
				if (value != null && value.Guid != Guid.Empty) {
					if (guid == Guid.Empty || value.Guid == guid) {
						this[struXmlEntity] = value.Copy(Repository, true);
						NotifyPropertyChanged("StruXmlEntity");
					}
				}
			}
		}

		public Section StruXmlSection {
			get {
				return new Section(this[struXmlSection]);
			}
			// Null clears the section without raising a change notice. A value with an empty Guid
			// is ignored.
			set {
				if (value != null && value.Guid != Guid.Empty) {
					this[struXmlSection] = value.Copy(Repository, true);
					NotifyPropertyChanged("StruXmlSection");
				} else if (value == null) {
					this[struXmlSection] = null;
				}
			}
		}

		public Material StruXmlMaterial {
			get {
				return new Material(this[struXmlMaterial]);
			}
			set {
				if (value != null && value.Guid != Guid.Empty) {
					this[struXmlMaterial] = value.Copy(Repository, true);
					NotifyPropertyChanged("StruXmlMaterial");
				} else if (value == null) {
					this[struXmlMaterial] = null;
				}
			}
		}

		public ModelObject TeklaObject {
			get {
				return new ModelObject(this[teklaObject]);
			}
			// Null, or an object with an empty Guid, is ignored, so a saved Tekla object can be
			// replaced but not cleared.
			set {
				var guid = TeklaObject.Identifier.Guid;
				if (value != null && value.Identifier.Guid != Guid.Empty) {
					this[teklaObject] = value.Copy(Repository, true);
					NotifyPropertyChanged("TeklaObject");
				}
			}
		}

		public bool IsIgnored {
			get {
				return (bool)this[ignored];
			}
			set {
				// True is stored as a value, and false removes it.
				if (value) {
					this[ignored] = (DObject)true;
				} else {
					this[ignored] = null;
				}
				NotifyPropertyChanged("IsIgnored");
			}
		}

		public ImportItemData(DObject other) : base(other) { }

		ImportItemData(IRepository repo) : base(repo) { }

		/// <summary>
		/// Returns null for an empty Guid, so every record created here has a real key.
		/// </summary>
		public static ImportItemData New(IRepository repo, Guid struXmlEntityGuid) {
			if (struXmlEntityGuid == Guid.Empty) {
				return null;
			}
			return new ImportItemData(repo) {
				StruXmlEntityGuid = struXmlEntityGuid
			};
		}

		public bool Equals(ImportItemData other) {
			return StruXmlEntityGuid == other.StruXmlEntityGuid;
		}

		public override bool Equals(object obj) {
			if (obj is ImportItemData) {
				return Equals(obj as ImportItemData);
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Uses the same key as Equals, so records for one entity hash alike.
		/// </summary>
		public override int GetHashCode() {
			return StruXmlEntityGuid.GetHashCode();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
