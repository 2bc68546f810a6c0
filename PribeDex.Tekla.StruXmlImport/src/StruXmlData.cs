/*
 * Loads a StruXml file into an in-memory repository and builds its one database object from it,
 * with progress split between the two stages.
 */
namespace PribeDex.Tekla.StruXmlImport
{
    using PribeDex.Formats.StruXml;
    using System;
    using System.Linq;

    public class StruXmlData : MemoryRepository
    {
        public Database Database
        {
            get
            {
                return database;
            }
        }
        /// <summary>
        /// Starts as a database over DObject.Null, so Database is non-null until Load replaces it.
        /// </summary>
        private Database database = new Database(DObject.Null);

        private static readonly DStringProp databaseProp = "database";

        public StruXmlData()
        {

        }

        public static StruXmlData Load(string fileName, IProgress progress)
        {
            // The XML load reports over the first 70% of progress, and database processing over
            // the rest.
            var subProgress = new SubProgress(progress, 0, 0.7);
            StruXmlData result = new StruXmlData();
            if (!result.LoadXmlFile(fileName, subProgress) )
                return null;

            subProgress = new SubProgress(progress, 0.7, 1);
            // Returns null unless the object keyed by the empty Guid has exactly one database
            // property.
            var databases = result.GetProperties(Guid.Empty, databaseProp);
            if (databases.Count() != 1)
                    return  null;          
            result.database = Database.ProcessLoadedDatabase(new DObject(databases.First(), result), subProgress);
            return result;
        }
    }
}
