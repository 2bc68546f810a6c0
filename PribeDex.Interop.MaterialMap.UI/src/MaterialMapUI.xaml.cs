/*
 * Lets the user map foreign material names onto materials from a material library, keeping both
 * the map and the library in a per-user application-data folder seeded from a machine-wide folder.
 * The constructor creates that folder if needed, imports the user's library copy and loads the
 * map, then fills two observable collections: MapView holds one row per map pair, sorted by native
 * name, and MatView holds library materials grouped by kind. Edits change matMap.Pairs directly,
 * rebuild MapView through UpdateMapView and set IsSaved to false, which turns SavedColor red until
 * SaveMap writes the map file. Selection handlers keep selPairs, selMatNode and selmatComplexName
 * current, and the assign and modify paths read these.
 */
using Microsoft.Win32;
using PribeDex.Interop.MatViewModel;
using PribeDex.Interop.StruXML.net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;

namespace PribeDex.Interop
{
    /// <summary>
    /// Interaction logic for MaterialMapUI.xaml
    /// </summary>
    public partial class MaterialMapUI : UserControl , INotifyPropertyChanged
    {

        /// <summary>
        /// Stays null until the constructor's ImportMaterialDb or Setup loads it from the user map
        /// file; most editing paths dereference it without a check.
        /// </summary>
        private MaterialMap matMap;
        private database matDb;
        /// <summary>
        /// Rows currently selected in the map list, rebuilt on each selection change and read by
        /// the assign, remove and delete handlers.
        /// </summary>
        private List<Pair> selPairs;
        private Material selMatNode;
        private string selMatType;
        /// <summary>
        /// Kind label and material name joined by ", ", for example "Steel, A" for a steel material
        /// named A; assign mode stores this string as the native name.
        /// </summary>
        private string selmatComplexName;
        private List<string> currentMaterials;

        /// <summary>
        /// Starts and ends with a backslash, so it is appended directly to a special-folder path,
        /// and file names are appended directly to the result.
        /// </summary>
        private const string materialDataSubfolder  = @"\PribeDex\TeklaStruXML\Import\MaterialMap\";
        private const string materialMapFilename       = "TeklaMatMap";
        private const string materialDBFileName         = "fdMatDb.struxml";

        private const string materialLibraryText = "Material library";
        private const string concreteText = "Concrete";
        private const string steelText    = "Steel";
        private const string timberText   = "Timber";
        /// <summary>
        /// Group header for custom materials; getMaterialType labels the same kind "Custom", so the
        /// header and the name prefix differ.
        /// </summary>
        private const string customText   = "General";

        public event PropertyChangedEventHandler PropertyChanged;
         
        /// <summary>
        /// Flat list of Pair rows for the map list; MatView holds Group nodes whose Nodes hold
        /// Material entries.
        /// </summary>
        public ObservableCollection<Node> MapView { get; set; }
        public ObservableCollection<Node> MatView { get; set; }
        public Observed<bool> AddButtonEnabled { get; set; }
        public Observed<bool> RemoveButtonEnabled { get; set; }

        public MaterialMap MatMap { get { return matMap; } }
        public database MaterialDb { get { return matDb; } }

        private bool isSaved = true;
        private string materialMapInitialDirectory = "c:\\";

        /// <summary>
        /// The collections are created before InitializeComponent, and CheckDataFolders runs before
        /// the import so that a first run reads library files copied from the machine-wide folder.
        /// </summary>
        public MaterialMapUI()
        {
            InitializeMembers();
            InitializeComponent();
            SetupMembers();
            ImportMaterialDb(MaterialDbPath());
        }

        /// <summary>
        /// SaveMap runs first, so pending edits to the current map are written to disk before the
        /// map is reloaded from that file. The library is loaded only if none is held yet.
        /// </summary>
        public void Setup(List<string> currentMaterials)
        {
            SaveMap();

            this.currentMaterials = currentMaterials;

            matMap = new MaterialMap();
            matMap.Load(MaterialMapPath());
            AddNewMaterials(matMap, this.currentMaterials);
            
            SetupMatMapView();

            if (matDb == null)
            {
                LoadMatDb();
                SetupMatDbView();
            }
        }

        /// <summary>
        /// CollectPairs copies each row's native name and id back into the map before the same map
        /// instance is returned.
        /// </summary>
        public MaterialMap GetMap()
        {
            CollectPairs(MapView);
            return matMap;
        }

        /// <summary>
        /// Rows are rebuilt from the pairs and collected back before writing. A failed write is
        /// swallowed and only marks the map unsaved; with no map, nothing is written and null is
        /// returned.
        /// </summary>
        public MaterialMap SaveMap()
        {
            if (matMap != null)
            {
                MapView.Clear();
                ProcessPairs(matMap.Pairs, MapView);
                CollectPairs(MapView);
                try
                {
                    matMap.Save(MaterialMapPath());
                    IsSaved = true;
                }
                catch
                {
                    IsSaved = false;
                }
                
            }
            return matMap;
        }

        /// <summary>
        /// The setter raises the change notification for SavedColor rather than IsSaved, so
        /// bindings to the colour refresh.
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return isSaved;
            }

            set
            {
                isSaved = value;
                NotifyPropertyChanged("SavedColor");
            }
        }

        public string SavedColor
        {
            get
            {
                if (!IsSaved)
                    return "Red";
                return "Black";
            }
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region HELPER METHODS
        public void LoadMatDb()
        {
            matDb = database.Load(MaterialDbPath(), false);
        }

        /// <summary>
        /// True only when all three levels exist; the material list may still be empty.
        /// </summary>
        private bool IsMatDbValid()
        {
            return !(matDb == null || matDb.materials == null || matDb.materials.material == null);
        }
        #endregion

        #region INITIALIZER METHODS

        private void InitializeMembers()
        {
            MapView = new ObservableCollection<Node>();
            MatView = new ObservableCollection<Node>();
            AddButtonEnabled = new Observed<bool>();
            RemoveButtonEnabled = new Observed<bool>();

            matMap = null;
            selPairs = new List<Pair>();
            matDb = null;
            selMatNode = null;
            currentMaterials = new List<string>();
        }

        private void SetupMembers()
        {
            CheckDataFolders();
        }

        /// <summary>
        /// Add new materials to material mapping based on material list
        /// </summary>
        private static void AddNewMaterials(MaterialMap matMap, List<string> matNameList)
        {
            if (matMap == null)
                return;

            foreach (string matName in matNameList)
            {                
                if (!(matMap.FindForeign(matName, false).Count >= 1))
                {
                    var newPair = new MaterialMap.Pair(new MaterialMap.Material(matName, String.Empty));
                    matMap.Pairs.Add(newPair);                   
                }
            }
        }
        #endregion

        #region FOLDER METHODS
        /// <summary>
        /// Per-user roaming application-data folder plus the subfolder; MaterialMapFactoryDirPath
        /// is the machine-wide equivalent used as the factory source.
        /// </summary>
        public static string MaterialMapDirPath()
        {
            return Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + materialDataSubfolder;
        }

        private static string MaterialMapFactoryDirPath()
        {
            return Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + materialDataSubfolder;
        }

        private static string MaterialDbPath()
        {
            return MaterialMapDirPath() + materialDBFileName;
        }

        private static string MaterialDbFactoryPath()
        {
            return MaterialMapFactoryDirPath() + materialDBFileName;
        }

        private static string MaterialMapPath()
        {
            return MaterialMapDirPath() + materialMapFilename;
        }

        /// <summary>
        /// Copies factory files only when the user folder is missing. It copies each top-level file
        /// of the factory folder; an existing folder is left as it is even if files are absent. Any
        /// exception, such as a missing factory folder, is swallowed and can leave the new folder
        /// only partly filled.
        /// </summary>
        public static void CheckDataFolders()
        {
            try
            {
                if (!Directory.Exists(MaterialMapDirPath()))
                {                                        
                    string userFolder = MaterialMapDirPath();
                    Directory.CreateDirectory(userFolder);

                    string []factoryFiles = Directory.GetFiles(MaterialMapFactoryDirPath());
                    foreach(string oneFile in factoryFiles)
                    {
                        string targetFile = userFolder +  Path.GetFileName(oneFile);
                        File.Copy(oneFile, targetFile);
                    }
                }
            }
            catch 
            {
                // ignored
            }
        }
        #endregion

        private void SetupMatMapView()
        {
            MapView.Clear();
            if (matMap != null)
            {
                ProcessPairs(matMap.Pairs, MapView);
            }
        }
        /// <summary>
        /// Each row receives IsGuidExists as a callback. A pair without a native material leaves
        /// the row's second name and id at their defaults. LINQ orderby is stable, so rows with
        /// equal native names keep their map order.
        /// </summary>
        private void ProcessPairs(List<MaterialMap.Pair> pairs, ObservableCollection<Node> nodes)
        {
            List<Pair> pairList = new List<Pair>();
            foreach (MaterialMap.Pair pair in pairs)
            {
                Pair matViewPair = new Pair(IsGuidExists);
                pairList.Add(matViewPair);
                matViewPair.FirstName.Value = pair.Foreign.Name;
                if (pair.Native != null)
                {
                    matViewPair.SecondName.Value = pair.Native.Name;
                    matViewPair.SecondGuid = pair.Native.Id;
                }
            }
            var sorted = from element in pairList orderby element.SecondName.Value ascending select element;

            foreach (Pair p in sorted)
                nodes.Add(p);
        }
        /// <summary>
        /// Rebuilds the grouped library tree from matDb. Materials are sorted by the runtime type
        /// of Item; entries of any other type or with a null Item are left out. Groups are added in
        /// a fixed order: concrete, steel, timber, custom, and only when non-empty. Every map row
        /// is then re-evaluated so its status reflects the new library.
        /// </summary>
        private void SetupMatDbView()
        {
            MatView.Clear();
            if (IsMatDbValid())
            {
                Group concreteMats = new Group(concreteText);
                Group steelMats = new Group(steelText);
                Group timberMats = new Group(timberText);
                Group customMats = new Group(customText);
                foreach (material_type matType in matDb.materials.material)
                {
                    Material mat = new Material();
                    mat.Name.Value = matType.name;
                    // Parsing and reformatting normalises the id to the standard hyphenated form;
                    // a value that is not a valid GUID throws FormatException here.
                    mat.Guid = (new Guid(matType.guid)).ToString();
                    Type itemType = matType.Item?.GetType();
                    if (itemType == typeof(material_typeConcrete))
                    {
                        concreteMats.Nodes.Add(mat);
                    }
                    else if (itemType == typeof(material_typeSteel))
                    {
                        steelMats.Nodes.Add(mat);
                    }
                    else if (itemType == typeof(material_typeTimber))
                    {
                        timberMats.Nodes.Add(mat);
                    }
                    else if (itemType == typeof(material_typeCustom))
                    {
                        customMats.Nodes.Add(mat);
                    }
                }
                if (concreteMats.Nodes.Count > 0)
                    MatView.Add(concreteMats);
                if (steelMats.Nodes.Count > 0)
                    MatView.Add(steelMats);
                if (timberMats.Nodes.Count > 0)
                    MatView.Add(timberMats);
                if (customMats.Nodes.Count > 0)
                    MatView.Add(customMats);
            }
            foreach (Node n in MapView)
            {
                n.EvaluateStatus();
            }
        }

        /// <summary>
        /// For each row, writes the row's native name and id into the first map pair whose native
        /// name matches the row's, using a culture-sensitive comparison. Rows sharing a native name
        /// therefore all write into that one pair. A blank name stores an empty native material
        /// with a null id. Rows with no matching pair are skipped, and Group nodes are searched
        /// recursively.
        /// </summary>
        private void CollectPairs(ObservableCollection<Node> nodes)
        {
            if (matMap == null)
                return;
            foreach (var viewNode in nodes)
            {
                var matPair = viewNode as Pair;
                if (matPair != null)
                {
                    List<MaterialMap.Pair> pairs = matMap.Pairs.Where(seekPair => (seekPair.Native.Name.CompareTo(matPair.SecondName.Value) == 0)).ToList();
                    if (pairs.Count < 1)
                        continue;
                    MaterialMap.Pair pair = pairs.First();
                    if (!String.IsNullOrWhiteSpace(matPair.SecondName.Value))
                    {
                        pair.Native = new MaterialMap.Material(matPair.SecondName.Value, matPair.SecondGuid);
                    }
                    else
                    {
                        pair.Native = new MaterialMap.Material("", null);
                    }
                    
                }

                var secondNode = viewNode as Group;
                if (secondNode != null)
                    CollectPairs(secondNode.Nodes);
            }
        }

        /// <summary>
        /// A null path asks the user for a file; cancelling returns true and changes nothing. The
        /// library is rebuilt from scratch, so an import replaces the previous library rather than
        /// merging into it. A chosen file that gives no materials is refused with a warning and
        /// the library is kept.
        /// </summary>
        private bool ImportMaterialDb(string materialMapPath)
        {
            if (materialMapPath == null)
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".struxml";
                openFileDialog.Filter = "Material library (.struxml)|*.struxml";

                if (openFileDialog.ShowDialog() == false)
                    return true;

                materialMapPath = openFileDialog.FileName;
            }

            database material_database = database.Load(materialMapPath, false);
            // A load that yields no materials is refused only when a library is already held.
            if (matDb != null && (material_database == null || material_database.materials == null || material_database.materials.material == null || material_database.materials.material.Count == 0))
            {
                MessageBox.Show("The material library could not be loaded!", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // The library is rebuilt as a fresh object and filled from the loaded file. The null
            // checks make sure the materials container and its list exist before the loop adds to
            // them.
            matDb = new database();
            if (matDb.materials == null)
            {
                matDb.materials = new databaseMaterials();
            }
            if (matDb.materials.material == null)
            {
                matDb.materials.material = new List<material_type>();
            }
            // At the first load, a user copy that can't be loaded or has no materials gives an
            // empty library, which is saved.
            if (material_database != null && material_database.materials != null && material_database.materials.material != null)
            {
                foreach (material_type mat in material_database.materials.material)
                {
                    matDb.materials.material.Add(mat);
                }
                
            }

            // The result is always written to the user copy, so a file picked elsewhere becomes
            // the library that is read on the next start.
            string filename = MaterialDbPath();
            matDb.Save(filename);
            // The map is loaded from the saved map file at the first load only, so a later import
            // keeps the map with its unsaved edits.
            if (matMap == null)
            {
                matMap = new MaterialMap();
                string mapFilename = MaterialMapPath();
                matMap.Load(mapFilename);
            }
            // The library view is rebuilt last because it re-evaluates the map rows against the
            // new library.
            SetupMatMapView();
            SetupMatDbView();
            return true;
        }
        /// <summary>
        /// After a Yes answer, deletes the user copy and copies the factory library in its place. A
        /// failed delete, for example of a missing file, is ignored. A failed copy returns before
        /// anything is reloaded, so the library in memory and its view stay as they were.
        /// </summary>
        private void ResetLibrary()
        {
            if (MessageBox.Show(Application.Current.MainWindow, "Are you sure you want to reset the current library to factory default?", "Reset library", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) != MessageBoxResult.Yes)
                return;

            string filename = MaterialDbPath();
            try
            {
                File.Delete(filename);
            }
            catch
            {

            }

            string factoryFile = MaterialDbFactoryPath();
            try
            {
                File.Copy(factoryFile, filename);
            }
            catch
            {
                return;
            }

            LoadMatDb();
            SetupMatDbView();
        }

        /// <summary>
        /// Assigning needs both selected rows and a selected library material; removing needs only
        /// rows.
        /// </summary>
        private void UpdateAssignButtons()
        {
            AddButtonEnabled.Value = (selPairs.Count > 0) && (selMatNode != null);
            RemoveButtonEnabled.Value = selPairs.Count > 0;
        }

        /// <summary>
        /// Compares the stored kind label and name joined with no separator. The caller strips ",
        /// ", so "Steel, A" becomes "SteelA" and matches a steel entry named A. The first match
        /// wins, and null means none matched. Each comparison rescans the library through
        /// getMaterialType.
        /// </summary>
        private string getMatGuid(string matName)
        {
            foreach (material_type matType in matDb.materials.material)
            {
                if (getMaterialType(matType.guid) + matType.name == matName)
                {
                    return matType.guid;
                }
            }
            return null;
        }
        /// <summary>
        /// Maps one foreign name to one native name through modify mode; a null argument does
        /// nothing.
        /// </summary>
        public void addNewMaterial(String native, String foreign)
        {
            if (native == null || foreign == null)
                return;
            Pair matViewPair = new Pair(IsGuidExists);
            matViewPair.FirstName.Value = foreign;
            matViewPair.SecondName.Value = native;
            List<Pair> pairs = new List<Pair>();
            pairs.Add(matViewPair);
            addNewMaterial(pairs, true);
            MatMap.Save(null);
         }
        /// <summary>
        /// Assign mode, with no rows passed, applies selmatComplexName and the selected node's id
        /// to each selected row and replaces the row's pair, found by foreign name. Modify mode
        /// uses each passed row's own native name and looks up its id by name. Pairs are then
        /// appended and the map marked unsaved.
        /// </summary>
        private bool addNewMaterial(List<Pair> pairViews = null, bool isModify = false)
        {
            if (selMatNode == null && pairViews == null)
                return false;
            foreach (Pair iP in (isModify ? pairViews : selPairs))
            {
                string mat = (pairViews == null) ? selmatComplexName : iP.SecondName.Value;
                // Returns at the first row whose native name is already used by a pair, skipping
                // UpdateMapView, while rows handled before it keep their changes. In assign mode
                // the first row takes the name, so any later selected rows stop here.
                if (isMappedStruXMLMaterial(mat))
                    return false;
                if (!isModify)
                {
                    // In assign mode the existing pair is found by the row's Tekla name and replaced
                    // by a new pair.
                    var elementToRemove = matMap.Pairs.Find(item => item.Foreign.Name == iP.FirstName.Value);
                    matMap.Pairs.Remove(elementToRemove);
                }
                iP.SecondName.Value = isModify ? iP.SecondName.Value : mat;
                    // Only assign mode takes the id from the selected library node; otherwise a
                    // non-blank name is resolved through getMatGuid.
                    if (selMatNode != null && !isModify)
                    {
                        iP.SecondGuid = selMatNode.Guid;
                    }
                else if(!String.IsNullOrWhiteSpace(mat))
                {                        
                    iP.SecondGuid = getMatGuid(mat.Replace(", ", ""));
                }
                MaterialMap.Material foreign = new MaterialMap.Material(iP.FirstName.Value, string.Empty);
                MaterialMap.Material native  = new MaterialMap.Material(iP.SecondName.Value, iP.SecondGuid);
                MaterialMap.Pair newPair = new MaterialMap.Pair(foreign, native);

                matMap.Pairs.Add(newPair);
                IsSaved = false;
            }
            UpdateMapView();
            return true;
        }
        /// <summary>
        /// Shows a warning and returns true when any pair already has this foreign name, compared
        /// exactly.
        /// </summary>
        private bool isMappedTeklaMaterial(String name)
        {
            if (matMap.Pairs.Find(item => item.Foreign.Name == name) != null)
            {
                MessageBox.Show("The Tekla material has already in list!", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compares against native names, so the comparison works on the "kind, name" form that
        /// assign mode stores.
        /// </summary>
        private bool isMappedStruXMLMaterial(String name)
        {
            if (matMap.Pairs.Find(item => item.Native.Name == name) != null)
            {
                MessageBox.Show("The StruXML material has already mapped!", "Warning!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return true;
            }
            return false;
        }

        #region EVENT HANDLERS

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // addNewMaterial marks the map unsaved for each pair it assigns; a refused assign
            // leaves the saved state as it is.
            addNewMaterial();
        }

        /// <summary>
        /// Each selected row keeps its foreign name, but its pair is replaced by one with an empty
        /// native material and a null id. The replacement goes to the end of the list, and the view
        /// re-sorts it.
        /// </summary>
        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (Pair iP in selPairs)
            {                
                iP.SecondName.Value = "";
                iP.SecondGuid = null;
                iP.EvaluateStatus();
                matMap.Pairs.Remove(matMap.Pairs.Find(item => item.Foreign.Name == iP.FirstName.Value));
                matMap.Pairs.Add(new MaterialMap.Pair(new MaterialMap.Material(iP.FirstName.Value, iP.SecondGuid), new MaterialMap.Material("", null)));
            }
            UpdateMapView();
            IsSaved = false;
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            SaveMap();
        }

        private void importButton_Click(object sender, RoutedEventArgs e)
        {
            ImportMaterialDb(null);
        }        

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            ResetLibrary();
        }

        /// <summary>
        /// Non-Pair selected items are ignored; the button states are recomputed from the new
        /// selection.
        /// </summary>
        private void mapViewControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null)
                return;
            selPairs.Clear();
            foreach (var o in listBox.SelectedItems)
            {
                var pairView = o as Pair;
                if (pairView != null)
                    selPairs.Add(pairView);
            }
            UpdateAssignButtons();
        }

        /// <summary>
        /// Returns the kind label of the library entry whose id string matches exactly, or null
        /// when no entry matches or its Item is of another type.
        /// </summary>
        private string getMaterialType(String guid)
        {
            foreach (material_type matType in matDb.materials.material)
            {
                if (matType.guid == guid)
                {
                   Type itemType = matType.Item?.GetType();
                   if (itemType == typeof(material_typeConcrete))
                   {
                        return concreteText;
                   }
                   else if (itemType == typeof(material_typeSteel))
                   {
                        return steelText;
                   }
                   else if (itemType == typeof(material_typeTimber))
                   {
                        return timberText;
                   }
                   else if (itemType == typeof(material_typeCustom))
                   {
                        return "Custom";
                   }
                }                
            }
            return null;
        }
        /// <summary>
        /// Selecting a group, or clearing the selection, sets selMatNode to null and returns before
        /// the button states are updated.
        /// </summary>
        private void matViewControl_SelectedItemChanged(object sender,  RoutedPropertyChangedEventArgs<object> e)
        {
            selMatNode = e.NewValue as Material;
            if (selMatNode == null)
                return;
            selMatType = getMaterialType(selMatNode.Guid);
            // For example, a steel node named A gives "Steel, A".
            selmatComplexName = selMatType + ", " + selMatNode.Name.Value;
            UpdateAssignButtons();
        }
        /// <summary>
        /// Compares the raw stored id strings case-sensitively; an absent or incomplete library
        /// counts as no match.
        /// </summary>
        private bool IsGuidExists(String guid)
        {
            if (matDb == null || matDb.materials == null || matDb.materials.material == null)
                return false;
            return (from mat in matDb.materials.material where string.Compare(mat.guid, guid) == 0 select mat).Count() > 0;
        }
     
        /// <summary>
        /// Both names are trimmed. An empty foreign name is refused silently, while one that is
        /// already mapped is refused with a warning; addNewMaterial can still refuse the native
        /// name.
        /// </summary>
        private bool InsertTeklaMaterial(string firstName, string secondName, bool isModify = false)
        {
            Pair matViewPair = new Pair(IsGuidExists);
            matViewPair.FirstName.Value = firstName.Trim();
            matViewPair.SecondName.Value = secondName.Trim();
            if (matViewPair.FirstName.Value == "" || isMappedTeklaMaterial(matViewPair.FirstName.Value))
            {
                return false;
            }
            List<Pair> pairs = new List<Pair>();
            pairs.Add(matViewPair);
            if (addNewMaterial(pairs, isModify))
            {
                UpdateMapView();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Suggests a foreign name from a "kind, name" string using only the text after the last
        /// space. For example, "Concrete, B" gives "B" and "Steel, 355" gives "S355J0". Any other
        /// kind gives null.
        /// </summary>
        private String convertStruXMLMaterialName(String matComplexName)
        {
            if (matComplexName.StartsWith("Concrete,"))
                return matComplexName.Substring(matComplexName.LastIndexOf(" ")).Trim();
            else if (matComplexName.StartsWith("Steel,"))
            {
                return "S" + matComplexName.Substring(matComplexName.LastIndexOf(" ")).Trim().Replace(" ", "") + "J0";
            }
            return null;
        }
        /// <summary>
        /// The dialog is prefilled from the selected library material, and the selection is cleared
        /// before it opens. The map is marked unsaved after OK even if the insert was refused.
        /// </summary>
        private void PairMaterial(object sender, System.Windows.RoutedEventArgs e)
        {
           AddTeklaMaterialUI win = new AddTeklaMaterialUI();
           win.Owner = Application.Current.MainWindow;
           win.Title = "Add new material";
           if (selMatNode != null)
           {
               win.struXMLMaterialName.Text = selmatComplexName;
               win.teklaMaterialName.Text = convertStruXMLMaterialName(selmatComplexName);
           }
           selMatNode = null;
           if (win.ShowDialog().Value)
           {
               InsertTeklaMaterial(win.teklaMaterialName.Text, win.struXMLMaterialName.Text, true);
               IsSaved = false;
           }
        }

        /// <summary>
        /// Rows are rebuilt from the pairs, then CollectPairs writes each row's native name and id
        /// back into the pairs matched by native name.
        /// </summary>
        private void UpdateMapView()
        {
            MapView.Clear();
            ProcessPairs(matMap.Pairs, MapView);
            CollectPairs(MapView);
        }

        /// <summary>
        /// Unlike Remove, this drops the whole pair, so the foreign name leaves the map until a
        /// later Setup or import adds it back for the current materials.
        /// </summary>
        private void DeleteMaterialEvt(object sender, System.Windows.RoutedEventArgs e)
        {
            if (selPairs.Count == 0)
                return;
            foreach (Pair selected in selPairs)
            {
                matMap.Pairs.Remove(matMap.Pairs.Find(item => item.Foreign.Name == selected.FirstName.Value));
            }
            UpdateMapView();
            IsSaved = false;
        }

        /// <summary>
        /// Assumes the selected value is a Pair. The dialog opens prefilled with the row's two
        /// names.
        /// </summary>
        private void ModifyMaterial(ListBox listBox)
        {
            String tekla_material = (listBox.SelectedValue as Pair).FirstName.Value;
            String struxml_material = (listBox.SelectedValue as Pair).SecondName.Value;
            AddTeklaMaterialUI win = new AddTeklaMaterialUI();
            win.Title = "Modify";
            win.Owner = Application.Current.MainWindow;
            win.setStruXMLMaterialName(struxml_material);
            win.setTeklaMaterialName(tekla_material);
            if (win.ShowDialog().Value)
            {
                // The old pair is found by its Tekla name and removed before the insert; if the
                // insert is rejected, it is put back.
                var itemForRemove = matMap.Pairs.Find(item => item.Foreign.Name == tekla_material);
                matMap.Pairs.Remove(itemForRemove);
                if (!InsertTeklaMaterial(win.teklaMaterialName.Text, win.struXMLMaterialName.Text, true))
                {
                    matMap.Pairs.Add(itemForRemove);
                }
                UpdateMapView();
                IsSaved = false;
            }         
        }
        private void mapViewControlDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox == null || listBox.SelectedItem == null)
                return;
            ModifyMaterial(listBox);
        }

        private void ModifyMaterialEvt(object sender, RoutedEventArgs e)
        {
            if (mapViewControl.SelectedItem == null)
                return;
            ModifyMaterial(mapViewControl);
        }
        #endregion
        /// <summary>
        /// Writes the map as it stands, without collecting the rows first, and leaves the
        /// remembered folder unchanged.
        /// </summary>
        private void ExportMappingToFile()
        {
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "All files (*.*)|*.*";
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = false;
            dlg.InitialDirectory = materialMapInitialDirectory;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                matMap.Save(dlg.FileName);
        }
        /// <summary>
        /// Replaces the map with the chosen file and remembers its folder for later dialogs. It
        /// then adds rows for current materials missing from that file. The map is marked unsaved,
        /// so the user map file is not changed until it is saved.
        /// </summary>
        private void ImportMappingFromFile()
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.InitialDirectory = materialMapInitialDirectory;
            dlg.Filter = "All files (*.*)|*.*";
            dlg.FilterIndex = 2;
            dlg.RestoreDirectory = false;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                matMap = new MaterialMap();
                String file = dlg.FileName;
                materialMapInitialDirectory = Path.GetDirectoryName(file);
                matMap.Load(file);
                AddNewMaterials(matMap, this.currentMaterials);
                SetupMatMapView();
                IsSaved = false;
            }
        }
        /// <summary>
        /// Loads the factory map file into the existing map object without adding rows for current
        /// materials, then closes the settings popup.
        /// </summary>
        private void LoadDefaultMapping()
        {
            matMap.Load(MaterialMapFactoryDirPath() + materialMapFilename);
            SetupMatMapView();
            SettingWindow.IsOpen = false;
            IsSaved = false;
        }
        
        #region SETTINGS

        private void SettingsEvt(object sender, RoutedEventArgs e)
        {
            SettingWindow.IsOpen = true;
        }
        /// <summary>
        /// look for index of listbox item where the event occured.
        /// </summary>
        private void SettingsEvt(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement gives null when the click lands outside an item.
            ListBoxItem selectedItem = (sender as ListBox).ContainerFromElement(e.OriginalSource as DependencyObject) as ListBoxItem;
            if (selectedItem == null)
                return;
            // Actions follow the item order in SettingsList: 0 exports, 1 imports and 2 loads the
            // default map, so reordering those items changes which action runs.
            switch (SettingsList.Items.IndexOf(selectedItem))
            {
                case 0:
                    ExportMappingToFile();
                    break;
                case 1:
                    ImportMappingFromFile();
                    break;
                case 2:
                    LoadDefaultMapping();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }    
}
