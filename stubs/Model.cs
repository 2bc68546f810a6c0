// Stand-in for the Tekla Structures Open API (not the real product): only the members this
// project calls. The model is kept in memory, one per model folder; the environment variable
// TEKLA_STRUCTURES_MODEL names the folder of the open model, and while it is unset the program
// counts as not running.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class Model
    {
        public const string ModelFolderVariable = "TEKLA_STRUCTURES_MODEL";

        private static readonly Dictionary<string, List<ModelObject>> models = new Dictionary<string, List<ModelObject>>();
        private static int lastId;

        private static string Folder
        {
            get { return Environment.GetEnvironmentVariable(ModelFolderVariable); }
        }

        internal static List<ModelObject> Objects
        {
            get
            {
                var folder = Folder;
                if (string.IsNullOrEmpty(folder))
                    return null;
                lock (models)
                {
                    if (!models.ContainsKey(folder))
                        models[folder] = new List<ModelObject>();
                    return models[folder];
                }
            }
        }

        internal static int NewId()
        {
            lock (models)
                return ++lastId;
        }

        public bool GetConnectionStatus()
        {
            return Objects != null;
        }

        public ModelInfo GetInfo()
        {
            var folder = Folder;
            if (string.IsNullOrEmpty(folder))
                return new ModelInfo();
            return new ModelInfo { ModelName = Path.GetFileName(folder.TrimEnd('/', '\\')), ModelPath = folder };
        }

        /// <summary>
        /// Finds an object by ID when the ID is set, else by GUID; null when none matches.
        /// </summary>
        public ModelObject SelectModelObject(Identifier identifier)
        {
            var objects = Objects;
            if (objects == null || identifier == null)
                return null;
            if (identifier.ID > 0)
                return objects.FirstOrDefault(o => o.Identifier.ID == identifier.ID);
            if (identifier.GUID != Guid.Empty)
                return objects.FirstOrDefault(o => o.Identifier.GUID == identifier.GUID);
            return null;
        }

        /// <summary>
        /// Every object of the open model, in the order inserted.
        /// </summary>
        public IList<ModelObject> GetObjects()
        {
            var objects = Objects;
            return objects == null ? new List<ModelObject>() : objects.ToList();
        }

        public bool CommitChanges()
        {
            return GetConnectionStatus();
        }
    }

    public class ModelInfo
    {
        public string ModelName { get; set; }
        public string ModelPath { get; set; }
    }

    public abstract class ModelObject
    {
        private readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();

        protected ModelObject()
        {
            Identifier = new Identifier();
        }

        public Identifier Identifier { get; private set; }

        /// <summary>
        /// The object this one belongs to (a cut's part, a grid plane's grid); deleted with it.
        /// </summary>
        internal ModelObject Parent { get; set; }

        internal bool IsInModel
        {
            get
            {
                var objects = Model.Objects;
                return objects != null && objects.Contains(this);
            }
        }

        /// <summary>
        /// Adds the object with a new ID and GUID; false when not connected, already in the model,
        /// or its parent is not in the model.
        /// </summary>
        protected bool InsertObject()
        {
            var objects = Model.Objects;
            if (objects == null || IsInModel || (Parent != null && !Parent.IsInModel))
                return false;
            Identifier.ID = Model.NewId();
            Identifier.GUID = Guid.NewGuid();
            objects.Add(this);
            return true;
        }

        public bool Delete()
        {
            var objects = Model.Objects;
            if (objects == null || !objects.Remove(this))
                return false;
            foreach (var child in objects.Where(o => o.Parent == this).ToList())
                child.Delete();
            return true;
        }

        public bool SetUserProperty(string name, string value)
        {
            userProperties[name] = value;
            return true;
        }

        public bool GetUserProperty(string name, ref string value)
        {
            string stored;
            if (!userProperties.TryGetValue(name, out stored))
                return false;
            value = stored;
            return true;
        }
    }
}
