/*
 * Builds the rows of the section mapping. Each section reference in the manager is resolved to its
 * entity. Each distinct section name gets one Pair, whose Tekla name comes from the manager's
 * SectionMap. Editing a row's TeklaName writes it back through SetSectionMap. The rows are rebuilt
 * whenever the manager reports that its sections or section maps changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Tekla.StruXmlImport.UI
{
    public class SectionMapView : MappingView
    {
        public SectionMapView(ImportManager manager)
            : base(manager)
        {
        }

        public void UpdateSectionMaps()
        {
            // With no section list, the current rows are kept and no notification is raised.
            if (manager.StruXmlEntitySections == null)
                return;
            Dictionary<string, MappingView.Pair> mapMap = new Dictionary<string, MappingView.Pair>();
            foreach (var item in manager.StruXmlEntitySections)
            {
                var entity = manager.GetSection(item);
                if (entity == null)
                    continue;
                var guid = entity.Guid;
                // Entities with an empty Guid are skipped. For a repeated section name, the first
                // entity supplies the row's Guid.
                if (guid == Guid.Empty || mapMap.ContainsKey(entity.Name))
                    continue;
                var name = manager.SectionMap.Map(entity.Name);
                var val = new Pair() { StruXmlGuid = guid, StruXmlName = entity.Name, TeklaName = name, Type = Pair.PairType.SECTIONTYPE };
                val.PropertyChanged += PairPropertyChanged;
                mapMap[entity.Name] = val;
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

            // Only TeklaName edits are written back, keyed by the StruXml section name.
            if (e.PropertyName == "TeklaName")
            {
                var section = manager.GetComplexSection(map.StruXmlGuid);
                manager.SetSectionMap(map.StruXmlName, map.TeklaName);
            }
        }

        protected override void HandleManagerPropertyChanges(params string[] properties)
        {
            bool updateMaps = false;
            foreach (var s in properties)
            {
                // Any of these names, even several in one batch, leads to a single rebuild.
                if (s == "StruXmlEntitySections" || s == "SectionMap" || s == "AutoSectionMap")
                    updateMaps = true;
            }

            if (updateMaps)
                UpdateSectionMaps();


        }
    }
}
