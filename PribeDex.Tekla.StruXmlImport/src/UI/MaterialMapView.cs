/*
 * Builds the rows of the material mapping. Each material reference in the manager is resolved to
 * its entity and grouped by material type name. Each distinct type gets one Pair, whose Tekla name
 * comes from the manager's MaterialMap. Editing a row's TeklaName writes it back through
 * SetMaterialMap. The rows are rebuilt whenever the manager reports that its materials or material
 * maps changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Tekla.StruXmlImport.UI
{
    public class MaterialMapView : MappingView
    {
        public MaterialMapView(ImportManager manager)
            : base(manager)
        {
        }

        public void UpdateMaps()
        {
            // With no material list, the current rows are kept and no notification is raised.
            if (manager.StruXmlEntityMaterials == null)
                return;
            Dictionary<string, MappingView.Pair> mapMap = new Dictionary<string, MappingView.Pair>();
            foreach (var item in manager.StruXmlEntityMaterials)
            {
                var entity = manager.GetMaterial(item);
                if (entity == null)
                    continue;
                var guid = entity.Guid;
                var type = entity.GetMaterialTypeName();
                // A blank type is replaced by the Guid text, so each such material gets its own
                // row keyed by its Guid.
                if (string.IsNullOrWhiteSpace(type))
                    type = guid.ToString();
                // Entities with an empty Guid are skipped. When several materials share a type,
                // the first one supplies the row's Guid and the later ones add nothing.
                if (guid == Guid.Empty || mapMap.ContainsKey(type))
                    continue;
                var name = manager.MaterialMap.Map(type);
                var val = new Pair() { StruXmlGuid = guid, StruXmlName = type, TeklaName = name, Type = Pair.PairType.MATERIALTYPE };
                val.PropertyChanged += PairPropertyChanged;
                mapMap[type] = val;
            }

            // The previous rows are discarded wholesale. The new list is sorted by StruXml name.
            maps = mapMap.Values.OrderBy(i => i.StruXmlName).ToList();
            NotifyPropertyChanged("Maps");
        }

        private void PairPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var map = sender as MappingView.Pair;
            if (map == null)
                return;

            // The write-back is keyed by type name, so one edit applies to every material of that
            // type.
            if (e.PropertyName == "TeklaName")
                manager.SetMaterialMap(map.StruXmlName, map.TeklaName);
        }

        protected override void HandleManagerPropertyChanges(params string[] properties)
        {
            bool updateMaps = false;
            foreach (var s in properties)
            {
                // Any of these names, even several in one batch, leads to a single rebuild.
                if (s == "StruXmlEntityMaterials" || s == "MaterialMap" || s == "AutoMaterialMap")
                    updateMaps = true;
            }

            if (updateMaps)
                UpdateMaps();

        }
    }
}
