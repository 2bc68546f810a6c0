/*
 * Lets a user pair section names from a foreign list with sections from a native section library,
 * and keeps that pairing in a SectionMap file in the user's application-data folder. The library
 * (secDb) is shown as a tree in SecView, and the map is shown as a flat, sorted list of pairs in
 * MapView. Edits go into the view pairs or straight into secMap.Pairs. CollectPairs copies view
 * values back into secMap before a save or a rebuild, and SetupSecMapView rebuilds the view from
 * secMap. User-folder files are seeded from a common factory folder, which also holds the library
 * and map used by reset and load-default.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using PribeDex.Interop.StruXML.net;
using Application = System.Windows.Application;
using ListBox = System.Windows.Controls.ListBox;
using Path = System.IO.Path;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace PribeDex.Interop
{
    public partial class SectionMapUI : UserControl, INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Map being edited; null until SetupSectionMap loads it, and SaveMap and CollectPairs do
        /// nothing while it is null.
        /// </summary>
        private SectionMap         secMap;
        /// <summary>
        /// Section library that feeds the tree view and the id checks; it is replaced whole on
        /// import and reset.
        /// </summary>
        private database           secDb;
        /// <summary>
        /// Backs IsSaved; starts true so the Save button begins black.
        /// </summary>
        private bool               isSaved = true;
        /// <summary>
        /// Map-list pairs currently selected in the ListBox, rebuilt on each selection change; used
        /// by assign, remove and delete.
        /// </summary>
        private List<SecViewModel.Pair>     selPairs;
        /// <summary>
        /// Library section picked in the tree, or null when a group or nothing is selected; Add
        /// stays disabled while it is null.
        /// </summary>
        private SecViewModel.Section                       selSecNode;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Starts and ends with a backslash, so a special-folder path, this and a file name can be
        /// joined by plain concatenation.
        /// </summary>
        public  const string sectionDataSubfolder = @"\PribeDex\TeklaStruXML\Import\SectionMap\";
        public const string sectionDBFileName = "fdSecDb.struxml";
        /// <summary>
        /// Has the same value as defaultSectionMapFileName; the two paths differ only by folder
        /// (user or factory).
        /// </summary>
        public const string sectionMapFileName = "TeklaSectionMap";
        public const string defaultSectionMapFileName = "TeklaSectionMap"; 
        private const string sectionLibraryText = "Section library";

        /// <summary>
        /// Start folder for the export and import dialogs; set to the folder of the last file
        /// chosen.
        /// </summary>
        private string sectionMapInitialDirectory = "c:\\";
        /// <summary>
        /// Names given to AddNewSections after a mapping import; each name not yet in the map
        /// becomes an unassigned pair.
        /// </summary>
        private List<string> currentSections;
        private string selSecGroupName = "";
        /// <summary>
        /// Display form "code, type, size" of the selected library section, built in
        /// secViewControl_SelectedItemChanged and matched against native names.
        /// </summary>
        private string selSecComplexName = "";

        public ObservableCollection<SecViewModel.Node> MapView { get; set; }
        public ObservableCollection<SecViewModel.Node> SecView { get; set; }
        public Observed<bool> AddButtonEnabled { get; set; }
        public Observed<bool> RemoveButtonEnabled { get; set; }

        public database SectionDb
        {
            get { return secDb; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters. The collections exist before InitializeComponent builds the XAML part,
        /// and CheckDataFolders seeds the user folder before the library and map are read from it.
        /// </summary>
        public SectionMapUI()
        {
            this.InitializeMembers();
            this.InitializeComponent();
            this.SetupMembers();
            this.LoadSecDb(SectionDbPath());
            this.SetupSecDbView();
            this.SetupSectionMap();
        }

        /// <summary>
        /// Saves any map already open before replacing it, then loads the user map file and
        /// rebuilds the list. The library is reloaded only if it is still missing.
        /// </summary>
        public void SetupSectionMap()
        {
            // In the constructor secMap is still null here, so this call writes nothing.
            this.SaveMap();
            this.secMap = new SectionMap();
            var secMapPath = SectionMapPath();
            secMap.Load(secMapPath);
            this.SetupSecMapView();
            if (this.secDb == null)
            {
                LoadSecDb(null);
                this.SetupSecDbView();
            }
        }

        /// <summary>
        /// Returns the live map after pulling in edits that exist only in the view pairs.
        /// </summary>
        public SectionMap GetMap()
        {
            this.CollectPairs(this.MapView);
            return this.secMap;
        }

        /// <summary>
        /// Writes the map to the user map path. A save that throws turns IsSaved false (red)
        /// instead of passing on the exception; with no map loaded nothing happens and null is
        /// returned.
        /// </summary>
        public SectionMap SaveMap()
        {
            if (this.secMap != null)
            {
                this.CollectPairs(this.MapView);
                var secMapPath = SectionMapPath();

                try
                {
                    this.secMap.Save(secMapPath);
                    this.IsSaved = true;
                }
                catch { this.IsSaved = false; }
            }

            return this.secMap;
        }

        /// <summary>
        /// Setting it raises PropertyChanged for SavedColor only, which is what the XAML colour
        /// reads.
        /// </summary>
        public bool IsSaved
        {
            get { return this.isSaved; }
            set
            {
                this.isSaved = value;
                this.NotifyPropertyChanged("SavedColor");
            }   
        }

        /// <summary>
        /// "Red" flags unsaved changes and "Black" flags a saved state.
        /// </summary>
        public string SavedColor
        {
            get
            {
                if (!IsSaved)
                {
                    return "Red";
                }
                else
                {
                    return "Black";
                }
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Data folder

        /// <summary>
        /// Per-user copy of the data, for example ApplicationData + subfolder + "fdSecDb.struxml"
        /// for the library.
        /// </summary>
        private static string SectionMapDirPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + SectionMapUI.sectionDataSubfolder;
        }

        /// <summary>
        /// Machine-wide factory copy that seeds the user folder and serves reset and load-default.
        /// </summary>
        private static string SectionMapFactoryDirPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + SectionMapUI.sectionDataSubfolder;
        }

        private static string SectionDbPath()
        {
            return SectionMapDirPath() + sectionDBFileName;
        }

        private static string SectionDbFactoryPath()
        {
            return SectionMapFactoryDirPath() + sectionDBFileName;
        }

        private static string SectionMapPath()
        {
            return SectionMapDirPath() + sectionMapFileName;
        }

        private static string SectionDefaultMapPath()
        {
            return SectionMapFactoryDirPath() + defaultSectionMapFileName;
        }

        /// <summary>
        /// Runs only when the user folder is absent. It creates that folder and copies every
        /// factory file into it. Any error is swallowed, and because the test is on the user
        /// folder, a copy that fails after the folder was made is not tried again on a later call.
        /// </summary>
        public static void CheckDataFolders()
        {
            try
            {
                if (!Directory.Exists(SectionMapDirPath()))
                {
                    var dstDir = SectionMapDirPath();
                    Directory.CreateDirectory(dstDir);
                    foreach (string fileName in Directory.GetFiles(SectionMapFactoryDirPath()))
                    {
                        var dstFileName = dstDir + Path.GetFileName(fileName);
                        File.Copy(fileName, dstFileName);
                    }
                }
            }
            catch { }
        }

        #endregion

        #region Section map methods

        /// <summary>
        /// Must run before InitializeComponent so bound properties are non-null; secMap and secDb
        /// stay null until loaded.
        /// </summary>
        private void InitializeMembers()
        {
            this.MapView          = new ObservableCollection<SecViewModel.Node>();
            this.SecView          = new ObservableCollection<SecViewModel.Node>();
            this.AddButtonEnabled = new Observed<bool>();
            this.RemoveButtonEnabled = new Observed<bool>();
            this.secMap           = null;
            this.selPairs         = new List<SecViewModel.Pair>();
            this.secDb            = null;
            this.selSecNode       = null;
            this.currentSections  = new List<string>();
        }

        private void SetupMembers()
        {
            CheckDataFolders();
        }

        /// <summary>
        /// Adds an unassigned pair (empty native name) for each listed name that the map lacks, so
        /// names already mapped keep their native section.
        /// </summary>
        private void AddNewSections(SectionMap secMap, List<string> secNameList, bool isModify = false)
        {
            if (selSecNode == null && secNameList == null) return;
            
            foreach (var item in secNameList)
            {
                if (secMap.FindForeign(item).Count < 1)
                {
                    var newPair = new SectionMap.Pair(new SectionMap.Section(item, string.Empty));
                    secMap.Pairs.Add(newPair);
                }
            }
        }

        /// <summary>
        /// A null path means the user library file; the result of database.Load replaces secDb as
        /// it is.
        /// </summary>
        private void LoadSecDb(string secDbPath = null)
        {
            if (secDbPath == null) secDbPath = SectionDbPath();
            this.secDb = database.Load(secDbPath);
        }

        /// <summary>
        /// Both the tree build and the id check rely on this, so a library without a section list
        /// shows nothing and finds no ids.
        /// </summary>
        private bool IsSecDbValid()
        {
            if (this.secDb != null && this.secDb.sections != null && this.secDb.sections.section != null)
                return true;
            return false;
        }

        /// <summary>
        /// Discards all view pairs and rebuilds them from secMap, so callers that need view edits
        /// kept must call CollectPairs first.
        /// </summary>
        private void SetupSecMapView()
        {
            this.MapView.Clear();
            if (this.secMap != null)
            {
                this.ProcessPairs(secMap.Pairs, this.MapView);
            }
        }

        /// <summary>
        /// Builds a view pair per map pair with the library id check attached, then adds them
        /// ordered by native name, so unassigned pairs with an empty name come first.
        /// </summary>
        private void ProcessPairs(List<SectionMap.Pair> pairs, ObservableCollection<SecViewModel.Node> nodes)
        {
            var listOfPair = new List<SecViewModel.Pair>();
            foreach (var pair in pairs)
            {
                var pairView = new SecViewModel.Pair(this.IsGuidExists);
                listOfPair.Add(pairView);
                pairView.FirstName.Value = pair.Foreign.Name;
                if (pair.Native != null)
                {
                    pairView.SecondName.Value = pair.Native.Name;
                    pairView.SecondGuid       = pair.Native.Id;
                }
            }
            foreach (var pair in listOfPair.OrderBy(i => i.SecondName.Value))
            {
                nodes.Add(pair);
            }
        }

        /// <summary>
        /// Builds the library tree. A section with a blank size goes at the top level under its own
        /// name. Any other section is the leaf under its code and type groups, named by its size,
        /// so code "A", type "B" and size "C" end up as A &gt; B &gt; C.
        /// </summary>
        private void SetupSecDbView()
        {
            this.SecView.Clear();
            if (IsSecDbValid())
            {
                foreach (section_type sec in this.secDb.sections.section)
                {
                    var node = new SecViewModel.Section();
                    node.Type = sec.fd_name_type;
                    node.Name.Value   = sec.fd_name_size;
                    node.Guid = sec.guid;
                    if (String.IsNullOrWhiteSpace(sec.fd_name_size))
                    {
                        node.Name.Value = sec.name;
                        this.SecView.Add(node);
                    }
                    else
                    {
                        var col = GetNodeCollection(sec);
                        col.Add(node);
                    }
                }
            }

            // The status of a map pair depends on whether its id is in the library, so every pair
            // is re-checked against the new tree.
            foreach (var node in this.MapView)
            {
                node.EvaluateStatus();
            }
        }

        /// <summary>
        /// Finds or creates the group nodes for a section. A blank code puts it at the top level,
        /// and a blank type puts it directly under its code group.
        /// </summary>
        private ObservableCollection<SecViewModel.Node> GetNodeCollection(section_type sec)
        {
            if(String.IsNullOrWhiteSpace(sec.fd_name_code))
                return this.SecView;
            
            var grpElem = this.SecView.FindFirstGroup(sec.fd_name_code);
            if (grpElem == null)
            {
                grpElem = new SecViewModel.Group(sec.fd_name_code);
                this.SecView.Add(grpElem);
            }

            if (String.IsNullOrWhiteSpace(sec.fd_name_type))
                return grpElem.Nodes;

            var grptyElem = grpElem.Nodes.FindFirstGroup(sec.fd_name_type);
            if (grptyElem == null)
            {
                grptyElem = new SecViewModel.Group(sec.fd_name_type);
                grpElem.Nodes.Add(grptyElem);
            }
            
            return grptyElem.Nodes;
        }

        /// <summary>
        /// Copies view edits back into secMap by matching the foreign name against the first map
        /// pair with that name. A blank native name sets Native to null. Pairs the map does not
        /// know are skipped, and group nodes are walked recursively.
        /// </summary>
        private void CollectPairs(ObservableCollection<SecViewModel.Node> nodes)
        {
            if(this.secMap == null) return;
            foreach (var node in nodes)
            {
                var pair = node as SecViewModel.Pair;
                if (pair != null)
                {
                    var secPairs = secMap.FindForeign(pair.FirstName.Value);
                    if(secPairs.Count < 1) continue;
                    var secPair = secPairs.First();
                    if (!String.IsNullOrWhiteSpace(pair.SecondName.Value))
                    {
                        secPair.Native = new SectionMap.Section(pair.SecondName.Value, pair.SecondGuid);
                    }
                    else 
                    {
                        secPair.Native = null; 
                    }
                }

                var group = node as SecViewModel.Group;
                if (group != null)
                {
                    CollectPairs(group.Nodes);
                }
            }   
        }

        private void ImportSectionDb()
        {
            var sectionDbExtension = ".struxml";
            var filter = "Section library (.struxml)|*.struxml";

            var dlg = new OpenFileDialog();
            dlg.DefaultExt = sectionDbExtension;
            dlg.Filter = filter;
            if (dlg.ShowDialog() == false) return;

            // The imported file replaces the library rather than merging into it. A file that gives
            // no sections is refused with a warning and the library is kept.
            var importedSecDb = database.Load(dlg.FileName);
            if (importedSecDb == null || importedSecDb.sections == null || importedSecDb.sections.section == null || importedSecDb.sections.section.Count == 0)
            {
                MessageBox.Show("The section library could not be loaded!", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // A new database is built and the imported sections are copied into it; the null
            // checks cover a constructor that leaves the lists empty.
            this.secDb = new database();
            if (this.secDb.sections == null) this.secDb.sections = new databaseSections();
            if (this.secDb.sections.section == null) this.secDb.sections.section = new List<section_type>();

            foreach (var sec in importedSecDb.sections.section)
            {
                secDb.sections.section.Add(sec);
            }

            // The new library overwrites the user library file before the tree is rebuilt.
            var secDbPath = SectionDbPath();
            this.secDb.Save(secDbPath);
            this.SetupSecDbView();
            foreach (var node in this.MapView)
            {
                node.EvaluateStatus();
            }
        }
 
        /// <summary>
        /// After a Yes, deletes the user library and copies the factory one in its place,
        /// swallowing errors in both steps, then reloads from the user path.
        /// </summary>
        private void ResetLibrary()
        {
            var result = MessageBox.Show(Application.Current.MainWindow, "Are you sure you want to reset the current library to factory default?",
                "Reset library", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (result != MessageBoxResult.Yes) return;
              
            var secDbPath = SectionDbPath();
            try
            {
                File.Delete(secDbPath);
            }
            catch { }
            var defSecDbPath = SectionDbFactoryPath();

            try
            {
                File.Copy(defSecDbPath, secDbPath);   
            }
            catch { }

            this.LoadSecDb();
            this.SetupSecDbView();
        }

        /// <summary>
        /// Assigning needs a selected map pair and a selected library section; removing needs only
        /// a selected pair.
        /// </summary>
        private void UpdateAssignButtons()
        {
            this.AddButtonEnabled.Value = this.selPairs.Count > 0 && this.selSecNode != null;
            this.RemoveButtonEnabled.Value = this.selPairs.Count > 0; 
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // The Save button turns red only when something was assigned: addNewSections marks the
            // map unsaved for each pair it assigns, and a refused assign leaves it as it is.
            addNewSections();
        }

        /// <summary>
        /// Clears the native side of each selected pair but keeps its foreign name in the map. The
        /// old map pair is swapped for one whose native section has an empty name and a null id.
        /// </summary>
        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var iP in this.selPairs)
            {
                iP.SecondName.Value = "";
                iP.SecondGuid = null;
                iP.EvaluateStatus();

                secMap.Pairs.Remove(secMap.Pairs.Find(delegate(SectionMap.Pair item)
                {
                    return item.Foreign.Name == iP.FirstName.Value;
                }));
                secMap.Pairs.Add(new SectionMap.Pair(new SectionMap.Section(iP.FirstName.Value, iP.SecondGuid), new SectionMap.Section("", null)));
            }
            this.SetupSecMapView();
            IsSaved = false;
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            this.SaveMap();
        }

        private void importButton_Click(object sender, RoutedEventArgs e)
        {
            this.ImportSectionDb();
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            this.ResetLibrary();
        }

        /// <summary>
        /// Collecting first keeps the view edits, which the rebuild would otherwise throw away.
        /// </summary>
        private void filterCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.CollectPairs(this.MapView);
            this.SetupSecMapView();
        }

        /// <summary>
        /// Ignores a sender that is not a ListBox, and keeps only selected items that are view
        /// pairs.
        /// </summary>
        private void mapViewControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lBox = sender as ListBox;
            if(lBox == null) return;
            selPairs.Clear();
            foreach (var item in lBox.SelectedItems)
            {
                var iP = item as SecViewModel.Pair;
                if(iP != null) selPairs.Add(iP);
            }
            this.UpdateAssignButtons();
        }
        /// <summary>
        /// Matches a name with its ", " separators already stripped. "Steel sections, IPE, 200"
        /// becomes "Steel sectionsIPE200", which equals code + type + size for that section.
        /// Returns null when nothing matches.
        /// </summary>
        private string getSecGuid(string secName)
        {
            foreach (section_type sec in secDb.sections.section)
            {
                if (sec.fd_name_code + sec.fd_name_type + sec.fd_name_size == secName)
                {
                    return sec.guid;
                }
            }
            return null;
        }

        /// <summary>
        /// Selecting a group gives null and disables Add. Selecting a section looks up its code by
        /// id to build the "code, type, size" name used when assigning.
        /// </summary>
        private void secViewControl_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            selSecNode = e.NewValue as SecViewModel.Section;
            if (selSecNode != null)
            {
                selSecGroupName = secDb.sections.section.Find(item => item.guid == selSecNode.Guid).fd_name_code;
                selSecComplexName = selSecGroupName + ", " + selSecNode.Type + ", " + selSecNode.Name.Value;
            }
            this.UpdateAssignButtons();
        }
        /// <summary>
        /// Handed to each view pair when it is built; true only if a valid library holds a section
        /// whose guid compares equal to the given one.
        /// </summary>
        private bool IsGuidExists(string guid)
        {
            if (this.IsSecDbValid())
            {
                if ((from sec in this.secDb.sections.section where string.Compare(sec.guid, guid) == 0 select sec).Count() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the edit dialog prefilled with the pair's two names. On OK the old map pair is
        /// removed so its own foreign name does not block the insert, and it is added back if the
        /// insert is refused. The map is marked unsaved and the list rebuilt either way.
        /// </summary>
        private void ModifySection(ListBox listBox)
        {
            string teklaStructuresName = ((SecViewModel.Pair)listBox.SelectedValue).FirstName.Value;
            string secMapPairStruXmlName = ((SecViewModel.Pair)listBox.SelectedValue).SecondName.Value;
            AddTeklaSectionUI addTeklaSectionDlg = new AddTeklaSectionUI();
            addTeklaSectionDlg.Title = "Modify";
            addTeklaSectionDlg.Owner = Application.Current.MainWindow;
            addTeklaSectionDlg.setStruXMLSectionName(secMapPairStruXmlName);
            addTeklaSectionDlg.setTeklaSectionName(teklaStructuresName);
            if (addTeklaSectionDlg.ShowDialog().Value)
            {
                SectionMap.Pair mapPair = this.secMap.Pairs.Find(item => item.Foreign.Name == teklaStructuresName);
                this.secMap.Pairs.Remove(mapPair);
                if (!insertTeklaSection(addTeklaSectionDlg.teklaSectionName.Text, addTeklaSectionDlg.struXMLSectionName.Text, true))
                {
                    this.secMap.Pairs.Add(mapPair);
                }
                IsSaved = false;
                UpdateSecView();
            }
        }

        private void mapViewControlDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null || listBox.SelectedItem == null) return;
            ModifySection(listBox);

        }

        /// <summary>
        /// Each foreign name may occur only once in the map; a repeat shows a warning and returns
        /// true.
        /// </summary>
        private bool isMappedTeklaSection(string name)
        {
            if (secMap.Pairs.Find(item => item.Foreign.Name == name) != null)
            {
                MessageBox.Show("The Tekla section has already in list!", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each native name may be used by only one pair; a repeat shows a warning and returns
        /// true.
        /// </summary>
        private bool isMappedStruXMLSection(string name)
        {
            bool isFound = false;
            foreach(SectionMap.Pair pair in secMap.Pairs)
            {
                if (pair.Native != null && pair.Native.Name == name)
                {
                    isFound = true;
                    break;
                }
            }
            if (isFound)
            {
                MessageBox.Show("The StruXML section has already mapped!", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Public entry that pairs a foreign name with a native name through the name path and then
        /// saves the map. True means only that neither argument was null, since the result of
        /// addNewSections is not checked.
        /// </summary>
        public bool addNewSection(string native, string foreign)
        {
            if (native == null || foreign == null) return false;

            var iP = new SecViewModel.Pair(this.IsGuidExists);
            iP.FirstName.Value = foreign;
            iP.SecondName.Value = native;
            var list = new List<SecViewModel.Pair>();
            list.Add(iP);
            this.addNewSections(list, true);
            secMap.Save();
            return true;
        }

        /// <summary>
        /// Has two modes. When isModify is false it assigns the tree selection to every selected
        /// pair and replaces their map entries. When isModify is true it takes each given pair's
        /// own native name and looks the id up by name. The loop stops with false at the first
        /// native name already mapped, and pairs assigned before that stay added.
        /// </summary>
        private bool addNewSections(List<SecViewModel.Pair> pairViews = null, bool isModify = false)
        {
            if (selSecNode == null && pairViews == null) return false;
            
            foreach (SecViewModel.Pair iP in (isModify ? pairViews : selPairs))
            {
                // Since a native name may be mapped only once, assigning one library section to
                // two selected pairs maps the first and stops at the second with a warning.
                var secName = (pairViews == null) ? selSecComplexName : iP.SecondName.Value;
                if (isMappedStruXMLSection(secName)) return false;
                if (!isModify)
                {
                    secMap.Pairs.Remove(secMap.Pairs.Find(item => item.Foreign.Name == iP.FirstName.Value));
                }
                // Select new section on right window
                if (selSecNode != null && !isModify)
                {
                    iP.SecondGuid = selSecNode.Guid;
                }
                // Add new section from dialog
                else if (!String.IsNullOrWhiteSpace(secName))
                {
                    iP.SecondGuid = getSecGuid(secName.Replace(", ", ""));
                }
                // In modify mode the pair already holds its native name; otherwise it takes the
                // selected section's display name.
                iP.SecondName.Value = isModify ? iP.SecondName.Value : secName;
                iP.EvaluateStatus();
                // The foreign side never carries an id; only the native side keeps the library
                // guid.
                var foreign = new SectionMap.Section(iP.FirstName.Value, string.Empty);
                var native = new SectionMap.Section(iP.SecondName.Value, iP.SecondGuid);
                var newPair = new SectionMap.Pair(foreign, native);
                this.secMap.Pairs.Add(newPair);
                IsSaved = false;
            }
                       
            return true;
        }

        /// <summary>
        /// Trims both names and refuses a blank or already-mapped foreign name before adding. On
        /// success the list is rebuilt from the map.
        /// </summary>
        private bool insertTeklaSection(string firstName, string secondName, bool isModify=false)
        {
            var iP = new SecViewModel.Pair(this.IsGuidExists);
            iP.FirstName.Value = firstName.Trim();
            iP.SecondName.Value = secondName.Trim();
            if (iP.FirstName.Value == "" || isMappedTeklaSection(iP.FirstName.Value))
            {
                return false;
            }
            var list = new List<SecViewModel.Pair>();
            list.Add(iP);
            if (this.addNewSections(list, isModify))
            {
                this.UpdateSecView();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Suggests a foreign name from a library display name by reading the text after the last
        /// comma. "Concrete sections, Rectangle, 300x500" gives "500*300", "Steel sections, HE-A,
        /// 200" gives "HEA200", and a family not listed gives null.
        /// </summary>
        private string convertStruXMLSectionName(string secComplexName)
        {
            if (secComplexName.StartsWith("Concrete sections, Rectangle"))
            {
                string[] sides = secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Split('x');
                return sides[1].Trim() + "*" + sides[0].Trim();
            }
            else if (secComplexName.StartsWith("Concrete sections, Circle"))
            {
                return secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
            }
            else if (secComplexName.StartsWith("Concrete sections, Square"))
            {
                string width = secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
                return width + "*" + width;
            }
            else if (secComplexName.StartsWith("Steel sections, HE-A"))
            {
                return "HEA" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
            }
            else if (secComplexName.StartsWith("Steel sections, HE-B"))
            {
                return "HEB" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
            }
            else if (secComplexName.StartsWith("Steel sections, IPE"))
            {
                return "IPE" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
            }
            else if (secComplexName.StartsWith("Steel sections, KKR"))
            {
                return "CFRHS" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
            }
            else if (secComplexName.StartsWith("Steel sections, VKR"))
            {
                // "100x100x5" becomes "100*100*5" and splits into three parts; the third is the
                // wall thickness.
                string[] dimensions = secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "").Replace("x", "*").Split('*');
                string dimPrefix = "";
                // The '.' is swapped for the current culture's decimal separator so Double.Parse
                // reads "6.3" the same under any culture.
                char decSep = Convert.ToChar(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                double thickness = Double.Parse(dimensions[2].Replace('.', decSep));
                if (thickness < 10) thickness = thickness * 10; // As for thickness it is  belived that you can only use MM as dimension
                // Thickness 5 becomes 50, which is a whole multiple of 10, so ".0" is added:
                // "Steel sections, VKR, 100x100x5" gives "HFSHS100*100*5.0". With "100x50x6.3" the
                // thickness becomes 63, so nothing is added and the result is "HFRHS100*50*6.3".
                if (thickness % 10 == 0) dimPrefix = ".0";
                if (dimensions[0] == dimensions[1]) return "HFSHS" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "").Replace("x", "*") + dimPrefix;
                else return "HFRHS" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "").Replace("x", "*") + dimPrefix;
            }
            else if (secComplexName.StartsWith("Steel sections, KCKR"))
            {
                // A hyphen in the size becomes "X", so "Steel sections, KCKR, 100-5" gives
                // "CFCHS100X5".
                return "CFCHS" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "").Replace("-", "X");
            }
            else if (secComplexName.StartsWith("Steel sections, LE"))
            {
                // "LE" inside the size text becomes "L" as well as the prefix being added.
                return "L" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "").Replace("LE", "L");
            }
            else if (secComplexName.StartsWith("Steel sections, UPE,"))
            {
                return "UPE" + secComplexName.Substring(secComplexName.LastIndexOf(",") + 1).Replace(" ", "");
            }
            return null;
        }
        /// <summary>
        /// With a library section selected, the dialog is prefilled with its display name and the
        /// suggested foreign name; on OK the pair goes through the modify path.
        /// </summary>
        private void PairSection(object sender, RoutedEventArgs e)
        {
            AddTeklaSectionUI addTeklaSectionDlg = new AddTeklaSectionUI();
            addTeklaSectionDlg.Owner = Application.Current.MainWindow;
            addTeklaSectionDlg.Title = "Add new section";
            if (selSecNode != null)
            {
                addTeklaSectionDlg.struXMLSectionName.Text = this.selSecComplexName;
                addTeklaSectionDlg.teklaSectionName.Text = convertStruXMLSectionName(this.selSecComplexName);
            }
            if (addTeklaSectionDlg.ShowDialog().Value)
            {
                if(this.insertTeklaSection(addTeklaSectionDlg.teklaSectionName.Text, addTeklaSectionDlg.struXMLSectionName.Text, true))
                {
                    this.IsSaved = false;
                }
            }
        }

        private void ModifySectionEvt(object sender, RoutedEventArgs e)
        {
            if(this.mapViewControl.SelectedItem == null)
            {
                return;
            }
            ModifySection(this.mapViewControl);
            this.UpdateSecView();
        }

        /// <summary>
        /// Rebuilds the list from the map, then writes it back, which turns any native section with
        /// a blank name into null.
        /// </summary>
        private void UpdateSecView()
        {
            this.MapView.Clear();
            this.ProcessPairs(secMap.Pairs, this.MapView);
            this.CollectPairs(this.MapView);
        }

        /// <summary>
        /// Unlike Remove, this drops the selected foreign names from the map altogether.
        /// </summary>
        private void DeleteSectionEvt(object sender, RoutedEventArgs e)
        {
            if (this.selPairs.Count == 0)
            {
                return;
            }
            foreach (SecViewModel.Pair selected in this.selPairs)
            {
                this.secMap.Pairs.Remove(this.secMap.Pairs.Find(item => item.Foreign.Name == selected.FirstName.Value));
            }
            this.SetupSecMapView();
            IsSaved = false;
        }

        private void SettingsEvt(object sender, RoutedEventArgs e)
        {
            this.SettingWindow.IsOpen = true;
        }

        /// <summary>
        /// Writes the current map as it stands, without collecting view edits first, and remembers
        /// the chosen folder for the next dialog.
        /// </summary>
        private void ExportMappingToFile()
        {
            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
            saveDialog.Filter = "All files (*.*)|*.*";
            saveDialog.FilterIndex = 2;
            saveDialog.RestoreDirectory = false;
            saveDialog.InitialDirectory = this.sectionMapInitialDirectory;
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.secMap.Save(saveDialog.FileName);
                this.sectionMapInitialDirectory = Path.GetDirectoryName(saveDialog.FileName);
            }
        }

        /// <summary>
        /// Replaces the map with the chosen file and adds unassigned pairs for the names in
        /// currentSections. It is marked unsaved because the user map file is only overwritten by a
        /// later save.
        /// </summary>
        private void ImportMappingFromFile()
        {
            System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.InitialDirectory = this.sectionMapInitialDirectory;
            openDialog.Filter = "All files (*.*)|*.*";
            openDialog.FilterIndex = 2;
            openDialog.RestoreDirectory = false;
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.secMap = new SectionMap();
                var fileName = openDialog.FileName;
                this.sectionMapInitialDirectory = Path.GetDirectoryName(fileName);
                this.secMap.Load(fileName);
                AddNewSections(this.secMap, this.currentSections);
                this.SetupSecMapView();
                IsSaved = false;
            }
        }

        /// <summary>
        /// Loads the factory map into the existing map object, closes the settings list and marks
        /// the result unsaved.
        /// </summary>
        private void LoadDefaultMapping()
        {
            var secMapPath = SectionDefaultMapPath();
            this.secMap.Load(secMapPath);
            this.SettingWindow.IsOpen = false;
            this.SetupSecMapView();
            IsSaved = false;
        }

        /// <summary>
        /// Finds the list item that holds the clicked element; clicks outside any item, or on an
        /// index with no case, do nothing.
        /// </summary>
        private void SettingsEvt(object sender, MouseButtonEventArgs e)
        {
            var listBoxItem = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (listBoxItem != null)
            {
                int item = this.SettingsList.Items.IndexOf(listBoxItem);
                switch (item)
                {
                    case 0:     // Export mapping
                        this.ExportMappingToFile();
                        break;
                    case 1:     // Import mapping
                        this.ImportMappingFromFile();
                        break;
                    case 2:    // Load default mapping. Def is stored in FACTORY Map dir.
                        this.LoadDefaultMapping();
                        break;
                }
            }
        }



        #endregion
    }
}
