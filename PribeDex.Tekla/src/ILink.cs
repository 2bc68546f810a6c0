/*
 * Declares the operations of a link to the model: reading version info, parts by GUID and library
 * profiles into a repository, creating or changing parts and grids, and deleting objects. It also
 * declares committing or dropping the pending model changes.
 */
using System;
using System.Collections.Generic;
using PribeDex.Tekla.Model;
using PribeDex.Tekla.Catalogs;
using PribeDex;

namespace PribeDex.Tekla {
    public interface ILink {
        TeklaInfo GetInfo();
        IEnumerable<ModelObject> GetPartsByGuid(IRepository repository, IEnumerable<Guid> guidList, IEnumerable<string> userPropNames, IProgress progr);
        IEnumerable<LibraryProfileItem> GetLibraryProfileItems(IRepository repository);

        bool CreateOrModifyParts(params Part[] parts);
        bool CreateGrid(Grid grid, IList<GridPlane> gridPlanes, bool axesExists);

        bool DeleteModelObjects(params Identifier[] identifiers);

        bool CommitModelChanges();
        void DropModelChanges();
    }
}
