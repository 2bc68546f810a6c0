/*
 * A WPF window that imports a StruXML file into an open Tekla model: on load it connects to Tekla,
 * then lets the user pick a file, which is loaded on a background task while the controls switch
 * between input, process and close modes. Progress events raised as Guids go through the nested
 * Progress class, which posts each one to the dispatcher, where Events.Report turns it into a log
 * entry shown in the log grid. Mode switches come from the import manager's InProgress
 * notifications and from the load task's continuation, both posted through the dispatcher so
 * controls are touched on the UI thread. The lazily built map and data views all share the one
 * import manager and progress object made in the constructor, so that must run before any of them
 * is read.
 */
using PribeDex.Interop;
using PribeDex.Tekla.StruXmlImport.Properties;
using PribeDex.Tekla.StruXmlImport.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace PribeDex.Tekla.StruXmlImport
{
  /// <summary>
  /// Interaction logic for StruXmlImportUI.xaml
  /// </summary>
  public partial class StruXmlImportUI : Window, INotifyPropertyChanged
  {
    /// <summary>
    /// Records whether the last LoadStruXml call ended with a loaded file; it is written from the
    /// background load task.
    /// </summary>
    bool isFileLoaded = false;
    /// <summary>
    /// Replaced at the start of each load; CancelTask cancels only the most recent one.
    /// </summary>
    System.Threading.CancellationTokenSource taskTokenSource;

    /// <summary>
    /// Runs inside the task started by BrowseClick and reports progress through progr.Evn, which
    /// posts to the UI dispatcher; isFileLoaded ends true only when the manager returns true.
    /// </summary>
    void LoadStruXml()
    {
      // Without an open model nothing is loaded and the flag is cleared.
      if (!importManager.IsTeklaModelAvailable)
      {
        Log.ErrorMessage(Properties.Resources.CannotExecute);
        isFileLoaded = false;
        return;
      }
      try
      {
        // A cancelled token source stays cancelled, so a fresh one per load keeps an earlier
        // cancel from stopping this load at once.
        taskTokenSource = new System.Threading.CancellationTokenSource();
        // The path goes in as the first parameter so the log line can name the file.
        progr.Evn(struXmlFileLoading, FilePath);

        // Only a true result counts as loaded; any other result falls through to clear the flag.
        if (importManager.LoadStruXmlFile(FilePath, taskTokenSource.Token) == true)
        {
          progr.Evn(struXmlFileLoaded);
          isFileLoaded = true;
          return;
        }

      }
      catch (Exception)
      {
        // The exception is swallowed and logged, so the task ends without a fault and the mode is
        // still restored by the continuation in BrowseClick.
        Log.ErrorMessage(Properties.Resources.LoadingStruXmlFileFailed);
      }
      isFileLoaded = false;
    }

    void CancelTask()
    {
      // No load has started before the first one makes its token source.
      if (taskTokenSource != null)
        taskTokenSource.Cancel();
    }

    bool isMapEnabled;
    public bool IsMapEnabled
    {
      get { return isMapEnabled; }
      // The map is enabled when asked and automatic mapping is off.
      set { isMapEnabled = value && (bool) !AutoMatMapRadioButton.IsChecked; }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The mode field holds the last of these set by InputMode, ProcessMode or CloseMode.
    /// </summary>
    enum Mode { InputMode, ProcessMode, CloseMode };
    
    
    #region progress events

    /// <summary>
    /// Maps each progress event Guid to a log action that writes a plain, completed, warning or
    /// error message from the resources.
    /// </summary>
    class Events
    {
      delegate void ReportAction(Log log, object[] prms);
      /// <summary>
      /// Static and built once; every entry reads at most the first parameter and ignores any
      /// others.
      /// </summary>
      static Dictionary<Guid, Action<Log, object[]>> events = new Dictionary<Guid, Action<Log, object[]>>
      {
        {new Guid("367D8C7A-92EC-42ED-9C0C-06BC5F4398CB"), (log, prms) => log.ErrorMessage(Properties.Resources.NoTeklaInstalled)},
        {new Guid("8B7ADEE4-0AFA-4E50-A250-A1561EB20DCA"), (log, prms) => log.ErrorMessage(Properties.Resources.NoTeklaRunning)},
        {new Guid("204DA34E-3E91-4BD7-A77A-DA3EF7FDA332"), (log, prms) => log.ErrorMessage(Properties.Resources.CannotExecute)},
        {struXmlFileLoading,      (log, prms) => 
        {
          // If no string parameter is passed, s stays null and string.Format renders it as empty,
          // so the line is the resource text followed by a space.
          var s = default(string);
          if(prms.Count() > 0 && prms[0] is string)
            s = prms[0] as string;
          var msg = string.Format("{0} {1}", Properties.Resources.LoadingStruXmlFile, s);
          log.Message(msg);             
        }},
        {new Guid("303549C7-D4AE-4F70-85F1-8F46CE6BDD37"), (log, prms) => log.ErrorMessage(Properties.Resources.LoadingStruXmlFileFailed)}, 
        {struXmlFileLoaded,       (log, prms) => log.CompletedMessage(Properties.Resources.LoadingStruXmlFileSucceeded)},

        {new Guid("84AEE6A5-B653-4872-9957-AC4A7878A61E"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorLoadingMaterialMaps)},
        {new Guid("FA96F238-D840-4431-A473-AE073726A675"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorSavingMaterialMaps)},
        {new Guid("FC1A5037-5804-49AA-95FF-54F16930E4B6"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorLoadingSectionMaps)},
        {new Guid("BC9B9B22-1AA4-4950-AD5F-18E8157362BC"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorSavingSectionMaps)},

        {new Guid("6EF96548-CBB6-4169-8EAD-044DA79E26F6"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorSavingObjectIntoTekla)},
        {new Guid("1E79EFD5-DBDA-471C-BA22-8BBF298A7C17"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorMappingToTeklaProfile)},
        {new Guid("BEF014CE-D421-4F62-B024-4746265CF1D3"), (log, prms) => log.ErrorMessage(Properties.Resources.ErrorMappingToTeklaMaterial)},
        {new Guid("CCF0F253-5123-4E44-AED4-833FBC0C522C"), (log, prms) => log.ErrorMessage(Properties.Resources.InvalidSectionDefinitionInStruXmlEntity)},
        {new Guid("26E96E88-6DFB-404A-95E0-4318495EE885"), (log, prms) => log.ErrorMessage(Properties.Resources.InvalidMaterialDefinitionInStruXmlEntity)},
        {new Guid("9889E499-ADD4-4AA1-9D04-B3BC420A2B80"), (log, prms) => log.ErrorMessage(Properties.Resources.VariableSectionBarsAreNotSupported)},
        {new Guid("61A79461-9776-4BF5-8500-C40AFAE6A2BC"), (log, prms) => log.ErrorMessage(Properties.Resources.UnsupportedBarGeometry)},
        {new Guid("ABC342B8-124C-43D0-BC7C-9687383C9446"), (log, prms) => log.ErrorMessage(Properties.Resources.UpdateTeklaDataFails)},

        {new Guid("B4868656-3ED0-4CAE-94A9-C2D24295CB55"), (log, prms) => log.WarningMessage(Properties.Resources.VariableThicknessSlabFound)},
        {new Guid("52893A30-29A1-4E18-88E1-56CE7E2F1569"), (log, prms) => log.WarningMessage(Properties.Resources.ImportingObjectsCompletedWithError)},
        {new Guid("DFC1031C-55B0-44B7-93C9-72EC5CF5A910"), (log, prms) => log.WarningMessage(Properties.Resources.NoValidItemsSelected)},
        {new Guid("2F88BC4B-E1F0-42B7-8DEA-854A1F953532"), (log, prms) => log.WarningMessage(Properties.Resources.NoValidAxesForImport)},
        {new Guid("837C0713-A841-4E7C-879F-D3E61F62E28B"), (log, prms) => log.CompletedMessage(Properties.Resources.AxesImported)},

        {new Guid("FBD7DBAC-177B-4C41-905D-7E1758A37B9A"), (log, prms) => log.ErrorMessage(Properties.Resources.CannotStoreChangesToTekla)},
        {new Guid("F481AEEF-1644-4297-93C0-46AC7A714A02"), (log, prms) => log.CompletedMessage(Properties.Resources.ImportingObjectsCompleted)},

        {new Guid("CC9E985B-69D7-46A2-B390-808F76E4E665"), (log, prms) => log.ErrorMessage(Properties.Resources.NotSupportedContourGeometry)},
        {new Guid("358B01A9-4ED5-45A3-A693-D4080BA231FD"), (log, prms) => log.ErrorMessage(Properties.Resources.InvalidSlabGeometry)},
        {new Guid("DF6C0462-93E5-49F2-BDC1-442A8B080C59"), (log, prms) => log.ErrorMessage(Properties.Resources.InvalidSlabThickness)},

        {new Guid("ED189022-1432-4481-A952-AEE9F45D4DDC"), (log, prms) => log.ErrorMessage(Properties.Resources.CorruptEntityFoundInStruXmlFile)},
        {new Guid("C03E5C05-012D-4C66-B307-8C2BB9B95D33"), (log, prms) => log.ErrorMessage(Properties.Resources.CorruptSectionDefinitionFoundInStruXmlFile)},
        {new Guid("EEFFE7A4-99D9-4F15-B42A-E57C96FCB1D9"), (log, prms) => log.ErrorMessage(Properties.Resources.CorruptMaterialDefinitionFoundInStruXmlFile)},

        {new Guid("0F1B1D17-DEBF-446B-B166-603AC54B4E35"), (log, prms) => log.Message(Properties.Resources.ProcessingStruXmlEntities)},
        {new Guid("D0A8FF31-F2BD-4CA9-BAA3-B3748C4FF0AC"), (log, prms) => log.Message(Properties.Resources.RefreshingTeklaData)},
        {new Guid("BC0A4580-9DF9-41EB-AFB4-80B71B9A35B8"), (log, prms) => log.ErrorMessage(Properties.Resources.UpdateTeklaDataFails)},
        {new Guid("54C08F6D-4398-42EC-BF96-61504AD0AD3A"), (log, prms) => 
        {
          // Falls back to the ItemText resource unless the first parameter is a string, which is
          // then logged as it is.
          var s = Properties.Resources.ItemText;
          if(prms.Count() > 0 && prms[0] is string)
            s = prms[0] as string;
          log.Message(string.Format("{0}", s));
        }}
      };

      /// <summary>
      /// Unknown Guids are not an error: they are logged as a plain message with "Event " and the
      /// Guid's text.
      /// </summary>
      public static void Report(Log log, Guid evn, params object[] prms)
      { 
        if(!events.ContainsKey(evn))
        {
          log.Message("Event " + evn.ToString());
          return;
        }

        events[evn](log, prms);
      }
    };

    /// <summary>
    /// Kept as fields because LoadStruXml raises these two directly and the Events table uses them
    /// as keys.
    /// </summary>
    static readonly Guid struXmlFileLoading = new Guid("CDF815D6-16D8-477B-89F2-E0BB8DF50881");
    static readonly Guid struXmlFileLoaded = new Guid("9BCE7C5C-6EA9-4886-AE82-599DCD41B515");



    /// <summary>
    /// Progress sink for the import: log writes are marshalled to the UI thread and ratio changes
    /// are thinned out before they notify bindings.
    /// </summary>
    public class Progress : PribeDex.Progress, INotifyPropertyChanged
    {
      private Dispatcher dispatcher;
      public Log Log { get { return log; } }
      private readonly Log log = new Log();
      private double resolution = 0.01;

      public Progress(Dispatcher dispatcher)
      {
        this.dispatcher = dispatcher;
      }

      /// <summary>
      /// BeginInvoke does not wait, so a background caller goes on at once and the log write runs
      /// later on the UI thread.
      /// </summary>
      public override void Evn(Guid id, params object[] prm)
      {
        dispatcher.BeginInvoke(new Action(() => Events.Report(Log, id, prm)));
      }

      /// <summary>
      /// Derived from Ratio; its only change notification comes from the Ratio setter.
      /// </summary>
      public double Percentage { get { return Ratio * 100.0; } }

      public override double Ratio
      {
        get { return base.Ratio; }
        set
        {
          // A new value is stored only if it differs by more than resolution (1 percent); from
          // 0.50, a step to 0.505 or 0.51 is dropped, while 0.515 is stored and raises a change of
          // Percentage to 51.5.
          if (Math.Abs(base.Ratio - value) > resolution)
          {
            base.Ratio = value;
            NotifyPropertyChanged("Percentage");
          }
        }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      protected void NotifyPropertyChanged(string propertyName)
      {
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
      }
    }
    #endregion

    /// <summary>
    /// Exposes the progress object so bindings can read Percentage and the log.
    /// </summary>
    public Progress Progr { get { return progr; } }
    Mode mode;
    ImportManager importManager;
    
    MaterialMapView materialMapView;
    /// <summary>
    /// Built on first read and then reused; it shares the window's import manager.
    /// </summary>
    public MaterialMapView MaterialMapView
    {
      get
      {
        if (materialMapView == null)
        {
          materialMapView = new MaterialMapView(importManager);
        }
        return materialMapView;
      }
    }

    SectionMapView sectionMapView;
    public SectionMapView SectionMapView
    {
      get
      {
        if (sectionMapView == null)
        {
          sectionMapView = new SectionMapView(importManager);
        }
        return sectionMapView;
      }
    }

    ImportDataView importDataView;
    public ImportDataView ImportDataView
    {
      get
      {
        if (importDataView == null)
        {
          // Also gets the progress object and the window's dispatcher.
          importDataView = new ImportDataView(importManager, progr, Dispatcher);
        }
        return importDataView;
      }
    }

    string filePath;
    public string FilePath
    {
      get { return filePath; }
      // Raises a change so bindings to the file path refresh.
      set { filePath = value; NotifyPropertyChanged("FilePath"); }
    }


    const string fileExtension = ".struxml";
    Progress progr;
    
    internal Log Log { get { return progr.Log; } }
    
    public StruXmlImportUI()
    {
      // The Window's Dispatcher is already set here, so the progress object can post to the UI
      // thread from the start.
      progr = new Progress(Dispatcher);
      // The manager is created with progr so its events and ratio reach this window's log and
      // progress display.
      importManager = ImportManager.Create(progr);
      importManager.PropertyChanged += ImportManagerPropertyChanged;

      MaterialMapUI.CheckDataFolders();
      SectionMapUI.CheckDataFolders();
      // CloseMode and the log grid hookup come after this, because they use named controls that
      // InitializeComponent creates.
      InitializeComponent();
      CloseMode();
      
      ((INotifyCollectionChanged)CollectionViewSource.GetDefaultView(logDataGrid.Items)).CollectionChanged += LogItemsChanged;
    }

    /// <summary>
    /// Tells the data view it is shown again when the first tab is selected, but only once the view
    /// has been built.
    /// </summary>
    private void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (importDataView != null && tabControl.SelectedIndex == 0)
      {
        importDataView.ViewActivated();
      }
    }

    /// <summary>
    /// InProgress can change off the UI thread, so the mode switch is posted to the dispatcher.
    /// </summary>
    private void ImportManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "InProgress")
      {
        if (importManager.InProgress == true)
          Dispatcher.BeginInvoke(new Action(() => ProcessMode()));
        else
          Dispatcher.BeginInvoke(new Action(() => InputMode()));
      }
    }

    /// <summary>
    /// Input mode: tabs and main button on, cancel off; each mapping panel is enabled only while
    /// its automatic-mapping radio button is unchecked.
    /// </summary>
    void InputMode()
    {
      // Because of the Ratio threshold, this reset raises a change only if the old ratio was above
      // 0.01.
      progr.Ratio = 0;

      tabControl.IsEnabled = true;
      cancelButton.IsEnabled = false;
      mainButton.IsEnabled = true;

      materialMappingUI.IsEnabled = (bool) !AutoMatMapRadioButton.IsChecked;

      sectionMappingUI.IsEnabled = (bool) !AutoMatSecRadioButton.IsChecked;

      mode = Mode.InputMode;
    }

    /// <summary>
    /// Process mode: tabs and main button off, cancel on, so the user can only cancel while work
    /// runs.
    /// </summary>
    void ProcessMode()
    {
      progr.Ratio = 0;

      tabControl.IsEnabled = false;
      cancelButton.IsEnabled = true;
      mainButton.IsEnabled = false;

      mode = Mode.ProcessMode;
    }

    /// <summary>
    /// Close mode: only the main button, which closes the window, is enabled.
    /// </summary>
    void CloseMode()
    {
      progr.Ratio = 0;

      tabControl.IsEnabled = false;
      cancelButton.IsEnabled = false;
      mainButton.IsEnabled = true;

      mode = Mode.CloseMode;
    }

    #region Mouse Clicks
    /// <summary>
    /// Starts in close mode and moves to input mode only if Tekla is connected with a known version
    /// and a model is open; any failure or exception leaves the window in close mode with an error
    /// logged.
    /// </summary>
    void MainWindowLoaded(object sender, RoutedEventArgs e)
    {
      CloseMode();
      try
      {
        importManager.ConnectTekla();
        if (importManager.TeklaVersion == TeklaStructuresVersions.Unknown)
        {
          Log.ErrorMessage(Properties.Resources.NoTeklaRunning);
          return;
        }

        Log.Message(string.Format("{0} {1}", Properties.Resources.ConnectedTo, importManager.TeklaProgramName));

        if (importManager.IsTeklaModelAvailable == false)
        {
          Log.ErrorMessage(Properties.Resources.NoTeklaModelOpen);
          return;
        }

        InputMode();
      }
      catch
      {
        Log.ErrorMessage(Properties.Resources.ProgramInitializationError);
      }
    }

    /// <summary>
    /// Uses the Windows Forms dialog; the filter reads "description (.struxml)|*.struxml".
    /// Cancelling it leaves the path and the loaded data unchanged.
    /// </summary>
    void BrowseClick(object sender, RoutedEventArgs e)
    {
      var dlg = new System.Windows.Forms.OpenFileDialog();
      dlg.Filter = string.Format("{0} ({1})|*{2}", Properties.Resources.FileFilterDescription, fileExtension, fileExtension);
      dlg.CheckPathExists = true;
      dlg.FileName = FilePath;
      var result = dlg.ShowDialog();

      if (result != System.Windows.Forms.DialogResult.OK)
        return;

      FilePath = dlg.FileName;

      // Clears the previous file's materials and sections before the new load.
      importManager.StruXmlEntityMaterials = null;
      importManager.StruXmlEntitySections = null;
      // Set before the task starts so the controls are locked while loading.
      ProcessMode();
      
      var task = new System.Threading.Tasks.Task(() => LoadStruXml());
      // The continuation runs however the task ends and on a pool thread, so it posts InputMode to
      // the dispatcher.
      task.ContinueWith(t =>
      {
        Dispatcher.BeginInvoke(new Action(() => InputMode()));
      });
      task.Start(); 
    }

    void CancelButtonClick(object sender, RoutedEventArgs e)
    {
      CancelTask();
    }

    /// <summary>
    /// The main button only closes the window; it is the one control enabled in close mode.
    /// </summary>
    void MainButtonClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    void DEBUGButtonClick(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Keeps the newest log entry in view by scrolling to the last item whenever one is added.
    /// </summary>
    void LogItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
      if (args.Action == NotifyCollectionChangedAction.Add)
        logDataGrid.ScrollIntoView(logDataGrid.Items[logDataGrid.Items.Count-1]);
    }

    void AboutButtonClick(object sender, RoutedEventArgs e)
    {
      var aboutWindow = new AboutWindow(this);
      aboutWindow.ShowDialog();
    }

    static readonly string manualLocation = "http://static.example/FEM-Design/tools/Tekla/TeklaStruXMLImportUsersGuide.pdf";
    /// <summary>
    /// Opens the user guide location with the system's default handler.
    /// </summary>
    void ManualButtonClick(object sender, RoutedEventArgs e)
    {
      System.Diagnostics.Process.Start(manualLocation);      
    }

    #endregion

    void NotifyPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #region keydown

    /// <summary>
    /// Used to toggle visibility of PropertyControl-column. CAPSLOCK ANNOYS!
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // The shortcut fires only when the event's key states carry the Toggled bit together with
      // Ctrl+Shift+D; it flips the data view's property control column between collapsed and
      // visible.
      if ((e.KeyStates & KeyStates.Toggled) > 0)
      {
        bool shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        bool ctrl = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        if (e.Key == Key.D && shift && ctrl)
        {
          if (importDataView.PropertyControlColumnVisibility == Visibility.Collapsed)
            importDataView.PropertyControlColumnVisibility = Visibility.Visible;
          else
            importDataView.PropertyControlColumnVisibility = Visibility.Collapsed;
        }
      }
      // Always called, so the key still gets normal handling after the shortcut check.
      base.OnPreviewKeyDown(e);
    }

    #endregion

    #region Material Map
    /// <summary>
    /// Save the current mapping options
    /// </summary>
    private void save_Click(object sender, RoutedEventArgs e)
    {
      importManager.SaveDefaultOptions();
    }

    private void load_Click(object sender, RoutedEventArgs e)
    {
      importManager.LoadDefaultOptions();
    }

    /// <summary>
    /// Reloads every mapped material in the manager, flags the maps as changed and refreshes the
    /// material map view.
    /// </summary>
    void UpdateAllMappedMaterialView()
    {
      importManager.LoadAllMappedMaterial();
      importManager.IsMapChanged = true;
      materialMapView.UpdateMaps();
    }

    void UpdateAllMappedSectionView()
    {
      importManager.LoadAllMappedSection();
      importManager.IsMapChanged = true;
      sectionMapView.UpdateSectionMaps();
    }

    /// <summary>
    /// The dialog is modal; the material view is refreshed after it closes, whatever the user did
    /// in it.
    /// </summary>
    private void MaterialMapping_Click(object sender, RoutedEventArgs e)
    {
      var matMapUI = new UI.MaterialMappingUI();
      matMapUI.Owner = System.Windows.Application.Current.MainWindow;
      matMapUI.ShowDialog();

      UpdateAllMappedMaterialView();
    }

    private void SectionMapping_Click(object sender, RoutedEventArgs e)
    {
      var secMapUI = new UI.SectionMappingUI();
      secMapUI.Owner = System.Windows.Application.Current.MainWindow;
      secMapUI.ShowDialog();

      UpdateAllMappedSectionView();

    }

    /// <summary>
    /// Same rule as InputMode: manual mapping is editable only while automatic mapping is
    /// unchecked.
    /// </summary>
    private void autoMaterialMapViewEnabled(object sender, RoutedEventArgs e)
    {
      materialMappingUI.IsEnabled = (bool) !AutoMatMapRadioButton.IsChecked;
    }

    private void autoSectionMapViewEnabled(object sender, RoutedEventArgs e)
    {
      sectionMappingUI.IsEnabled = (bool) !AutoMatSecRadioButton.IsChecked;
    }

    /// <summary>
    /// For each selected pair with both names set, asks for confirmation and adds it to the
    /// material or section database; both views are refreshed once after the loop, even if nothing
    /// was added.
    /// </summary>
    private void addNewPair(object sender, MouseButtonEventArgs e)
    {
      var selectedPairs = (sender as MappingUI).mapUI.SelectedItems;

      for (int i = 0, size = selectedPairs.Count; i < size; i++)
      {
        // Pairs whose type is neither material nor section fall through both branches and are
        // skipped.
        var pair = (MappingView.Pair)selectedPairs[i];

        // no pair selected?
        if (pair == null)
          continue;

        // user has not set both names?
        if (string.IsNullOrEmpty(pair.StruXmlName) || string.IsNullOrEmpty(pair.TeklaName))
          continue;

        if (pair.Type == MappingView.Pair.PairType.MATERIALTYPE)
        {
          MessageBoxResult result = MessageBox.Show("Add the mapped material to material database?\n" + "\nStruXML name: " + pair.StruXmlName + "\nTekla name: " + pair.TeklaName, "Add new material", MessageBoxButton.OKCancel, MessageBoxImage.Question);
          if (result == MessageBoxResult.OK)
          {
            var matMapUI = new MaterialMapUI();
            matMapUI.addNewMaterial(pair.StruXmlName, pair.TeklaName);
            MessageBoxResult result2 = MessageBox.Show("The mapped material has been added to database.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Question);
          }
        }

        else if (pair.Type == MappingView.Pair.PairType.SECTIONTYPE)
        {
          MessageBoxResult result = MessageBox.Show("Add the mapped section to section database?\n" + "\nStruXML name: " + pair.StruXmlName + "\nTekla name: " + pair.TeklaName, "Add new section", MessageBoxButton.OKCancel, MessageBoxImage.Question);
          if (result == MessageBoxResult.OK)
          {
            var secMapUI = new SectionMapUI();
            secMapUI.addNewSection(pair.StruXmlName, pair.TeklaName);
            MessageBoxResult result2 = MessageBox.Show("The mapped section has been added to database.", "Information", MessageBoxButton.OKCancel, MessageBoxImage.Question);
          }
        }
      }

      UpdateAllMappedMaterialView();
      UpdateAllMappedSectionView();
    }
    #endregion
  }
}
