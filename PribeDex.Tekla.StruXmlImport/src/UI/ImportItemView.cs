using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Documents;
using PribeDex.Formats.StruXml;
using PribeDex.Tekla.Model;
using Section = PribeDex.Formats.StruXml.Section;

namespace PribeDex.Tekla.StruXmlImport.UI
{
  /// <summary>
  /// View data for a single import item
  /// </summary>
  public class ImportItemView : NotifyPropertyChangedBase
  {
    /// <summary>
    /// Reset whenever the item is no longer visible, so a filtered-out row never stays selected.
    /// </summary>
    bool isSelected;
    ImportManager manager;
    ImportItem item;
    DComparison struXmlChanges;
    DComparison teklaChanges;
    public static readonly string SortProperty = "StruXmlTag";
    public static readonly string GroupProperty = "StruXmlType";

    /// <summary>
    /// Extra comparison keys added to the StruXML comparison. Material, section and name changes
    /// are kept on the item in separate fields, and these keys merge them into one tree.
    /// </summary>
    public static DGuidProp material = new DGuidProp("{2C24DED3-3008-462E-88EE-967416B6D4EF}", "Material");
    public static DGuidProp section = new DGuidProp("{057B4051-506F-40B9-A49E-7776FBC6B43A}", "Section");
    public static DGuidProp nameProp = new DGuidProp("{25197A3F-57ED-4F38-BD31-04454A676AAD}", "Name");

    /// <summary>
    /// Subscribes to the item's PropertyChanged for its whole lifetime, so changes on the item
    /// refresh this view. Display fields stay null until Update is called.
    /// </summary>
    public ImportItemView(ImportManager manager, ImportItem item)
    {
      this.manager = manager;
      this.item = item;
      this.item.PropertyChanged += ItemPropertyChanged;
      ObjectPropertiesVisibility = Visibility.Collapsed;
    }

    /// <summary>
    /// User data item
    /// </summary>
    public ImportItem Item
    {
      get { return item; }
    }

    /// <summary>
    /// StruXML changes regarding a this item
    /// </summary>
    public DComparison StruXmlChanges
    {
      get
      {
        // Built once and cached. Any item event that touches StruXML changes resets the field to
        // null, and the next read builds it again.
        if (struXmlChanges == null)
        {
          struXmlChanges = Item.StruXmlChanges;

          // The keys are only added when they are missing. Without that check a comparison that
          // already holds them would get duplicate entries.
          if (struXmlChanges.Results(material).Count == 0)
            struXmlChanges.Add(material, Item.StruXmlMaterialChanges);
          if (struXmlChanges.Results(section).Count == 0)
            struXmlChanges.Add(section, Item.StruXmlSectionChanges);

          // The name difference is only merged when UseStruXmlId is explicitly true. A null or
          // false value leaves the name out of the overall result.
          if (struXmlChanges.Results(nameProp).Count == 0 && manager.UseStruXmlId.HasValue && manager.UseStruXmlId.Value)
            struXmlChanges.Add(nameProp, StruXmlNameChange);
        }
        return struXmlChanges;
      }
    }

    /// <summary>
    /// Tekla changes regarding this item
    /// </summary>
    public DComparison TeklaChanges
    {
      get
      {
        if (teklaChanges == null)
          teklaChanges = Item.TeklaChanges;
        return teklaChanges;
      }
    }

    /// <summary>
    /// Tekla type tag for this item
    /// </summary>
    public string TeklaTag { get; private set; }

    /// <summary>
    /// SCaculated status message for the last update of TeklaTag
    /// </summary>
    public string TeklaTagStatus { get; private set; }

    /// <summary>
    /// Tekla name for this item
    /// </summary>
    public string TeklaName { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of TeklaName
    /// </summary>
    public string TeklaNameStatus { get; private set; }

    /// <summary>
    /// Tekla material for this item
    /// </summary>
    public string TeklaMaterial { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of TeklaMaterial
    /// </summary>
    public string TeklaMaterialStatus { get; private set; }

    /// <summary>
    /// Tekla section/profile for this item
    /// </summary>
    public string TeklaProfile { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of TeklaProfile
    /// </summary>
    public string TeklaProfileStatus { get; private set; }

    /// <summary>
    /// StruXML type tag for this item
    /// </summary>
    public string StruXmlTag { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of StruXmlTag
    /// </summary>
    public string StruXmlTagStatus { get; private set; }

    /// <summary>
    /// StruXML name for this item
    /// </summary>
    public string StruXmlName { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of StruXmlName
    /// </summary>
    public string StruXmlNameStatus { get; private set; }

    /// <summary>
    /// StruXML material for this item
    /// </summary>
    public string StruXmlMaterial { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of StruXmlMaterial
    /// </summary>
    public string StruXmlMaterialStatus { get; private set; }

    /// <summary>
    /// StruXML section for this item
    /// </summary>
    public string StruXmlSection { get; private set; }

    /// <summary>
    /// Calculated status message for the last update of StruXmlSection
    /// </summary>
    public string StruXmlSectionStatus { get; private set; }

    /// <summary>
    /// State string for this item
    /// </summary>
    /// Ready/Error/Warning/IsIgnored
    public string State
    {
      get
      {
        // Ignored items always report an empty state. A problem takes priority over every change
        // comparison.
        if (!IsIgnored)
        {
          if (HasProblem)
            return "Error";
          // "Ready" covers nothing changed on either side, and also deleted on both sides, because
          // a deletion on both sides agrees. Any remaining combination with a change gives
          // "Warning", and anything else falls through to empty.
          if (!TeklaChanges.Result.IsChanged && !StruXmlChanges.Result.IsChanged ||
              TeklaChanges.Result.IsDeleted && StruXmlChanges.Result.IsDeleted)
            return "Ready";
          if (TeklaChanges.Result.IsChanged || StruXmlChanges.Result.IsChanged)
            return "Warning";
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Whether this item is a new item in StruXML or if it has no match in the Tekla model.
    /// </summary>
    /// Neither IsDeleted, IsIgnored, IsConflicted, or IsModified ar allowed to be Tue
    public bool IsNew
    {
      get
      {
        // Only the StruXML side counts here. The Tekla result is not checked.
        return !IsIgnored && StruXmlChanges.Result == DChangeValue.New;
      }
    }

    /// <summary>
    /// Whether this item is changed or if there are conflicts between StruXML and the Tekla model
    /// </summary>
    /// Neither IsDeleted, IsIgnored, or IsConflicted are allowed to be true
    public bool IsModified
    {
      get
      {
        // Exclusive-or: a deletion on exactly one side counts as a modification. IsDeleted and
        // IsConflicted are still checked first and take precedence.
        return !IsIgnored && !IsDeleted && !IsConflicted &&
            (StruXmlChanges.Result == DChangeValue.Changed || TeklaChanges.Result == DChangeValue.Changed ||
             (StruXmlChanges.Result == DChangeValue.Deleted) ^ (TeklaChanges.Result == DChangeValue.Deleted));
      }
    }

    /// <summary>
    /// Whether this item has been changed in both Tekla and in StruXml where changes cannot be merged together.
    /// </summary>
    /// None of Modified, New, Deleted or IsIgnored are allowed to be true
    public bool IsConflicted
    {
      get
      { 
        // A deletion on both sides agrees, so it is never a conflict, even when the item is not
        // ignored.
        if (StruXmlChanges.Result.IsDeleted && TeklaChanges.Result.IsDeleted) 
          return false;
        
        if (!IsIgnored && (
          (StruXmlChanges.Result.IsChanged && TeklaChanges.Result.IsChanged) ||
          (StruXmlChanges.Result.IsChanged && TeklaChanges.Result.IsDeleted) ||
          (StruXmlChanges.Result.IsDeleted && TeklaChanges.Result.IsChanged)))
          return true;
        
        return false;
      }
    }

    /// <summary>
    /// Whether this item is only deleted in either StruXML or Tekla
    /// </summary>
    /// Neither IsModified, IsNew, IsIgnored or IsConflicted are allowed to be true
    public bool IsDeleted
    {
      // Exclusive-or: true when exactly one side is deleted and neither conflict nor ignore
      // applies. For example, StruXML Deleted with Tekla Match gives true, and Deleted on both
      // sides gives false.
      get { return !IsConflicted && !IsIgnored && StruXmlChanges.Result == DChangeValue.Deleted ^ TeklaChanges.Result == DChangeValue.Deleted; }
    }

    public bool IsCreating
    { 
      // Reads the StruXmlChanges property, which builds the comparison again after a reset.
      get { return IsNew || (
                  StruXmlChanges.Result == DChangeValue.Match &&  TeklaChanges.Result == DChangeValue.Deleted ||
                  StruXmlChanges.Result == DChangeValue.Changed && TeklaChanges.Result == DChangeValue.Deleted); }
    }

    public bool IsModifying 
    { 
      // Reads the StruXmlChanges property in the same way as IsCreating.
      get { return (StruXmlChanges.Result == DChangeValue.Changed && TeklaChanges.Result == DChangeValue.Match ||
                   StruXmlChanges.Result == DChangeValue.Match  && TeklaChanges.Result == DChangeValue.Changed ||
                   StruXmlChanges.Result == DChangeValue.Changed && TeklaChanges.Result == DChangeValue.Changed); }
    }

    public bool IsDeleting 
      { get { return (StruXmlChanges.Result == DChangeValue.Deleted && TeklaChanges.Result == DChangeValue.Match ||
                     StruXmlChanges.Result == DChangeValue.Deleted && TeklaChanges.Result == DChangeValue.Changed); } }

    /// <summary>
    /// The checks run in the order delete, modify, create, and the first match decides the log
    /// text. Any other combination falls back to the unknown-action text.
    /// </summary>
    public string actionLog()
    {

      if (IsDeleting)
        return Properties.Resources.DeletingLog;
      if(IsModifying)
        return Properties.Resources.ModifyingLog;
      if(IsCreating)
        return Properties.Resources.CreatingLog;


      return Properties.Resources.UnknownActionLog;
    }

    /// <summary>
    /// A value indicating whether this item is neither Conflicted, Modified, New or Ignored 
    /// </summary>
    public bool IsMatching
    {
      get { return !IsIgnored && !IsNew && !IsDeleted && !IsConflicted && !IsModified; }
    }


    /// <summary>
    /// StruXML Name comparison for display purposes
    /// </summary>
    public DComparison StruXmlNameChange
    {
      get
      {
        // The effective entity only picks the Bar or Slab reader. Both names are read from the
        // actual entity and from the item data's stored entity.
        Entity effective = Item.EffectiveStruXmlEntity;

        if (Bar.IsIt(effective))
        {
            var currentName = new Bar(Item.ActualStruXmlEntity).BarPart.Name;
            return new DComparison(new Bar(Item.Data.StruXmlEntity).BarPart.Name, currentName);
        }
        else if (Slab.IsIt(effective))
        {
            var currentName = new Slab(Item.ActualStruXmlEntity).SlabPart.Name;
            return new DComparison(new Slab(Item.Data.StruXmlEntity).SlabPart.Name, currentName);
        }
        // An entity that is neither a Bar nor a Slab gets an empty comparison of null against
        // null.
        return new DComparison(null, null);
      }
    }

    bool deferChanges = false;
    /// <summary>
    /// While true, each display and status update only records a request. Setting it back to false
    /// runs the pending Tekla, StruXML and status updates once each, in that order, then clears the
    /// requests.
    /// </summary>
    public bool DeferChanges 
    {
      get { return deferChanges; }
      set
      {
        deferChanges = value;
        if (!deferChanges)
        {
          if(requestTeklaUpdate)
            UpdateTeklaDisplay();
          requestTeklaUpdate = false;

          if(requestStruXmlUpdate)
            UpdateStruXmlDisplay();
          requestStruXmlUpdate = false;

          if(requestStatusUpdate)
            UpdateStatus();
          requestStatusUpdate = false;
        }
      }
    }

    public bool IsVisible
    {
      get
      {
        // An item with no filters is visible. Otherwise every attached filter must be showing.
        bool visible = true;
        foreach (ImportItemFilter filter in filters)
        {
          visible = visible && filter.IsShowing;
        }
        return visible;
      }
    }

    /// <summary>
    /// Convenience property to set Visibility of the view using Visibility enums
    /// </summary>
    public Visibility Visibility
    {
      get
      {
        if (!IsVisible)
          return Visibility.Collapsed;
        return Visibility.Visible;
      }
    }

    public bool IsIgnored
    {
      get { return item.Data.IsIgnored; }
    }

    public IEnumerable<string> Problems
    {
      get
      {
        // Problems are evaluated again lazily after UpdateStatus marks the item stale. Otherwise
        // the cached set is returned.
        if (item.updateNeeded)
          return EvaluateProblems();
        return item.problems;
      }
    }

    public bool HasProblem
    {
      get 
      {
        if(item.updateNeeded)
          return EvaluateProblems().Count > 0;
        // Can stay true from an earlier evaluation until UpdateStatus marks the item stale again.
        return item.problems.Count() > 0;
      }
    }

    public string ItemToolTip
    {
      get
      {
        string toolTip = null;
        string separator = string.Empty;
        if (Problems != null)
        {
          foreach (var problem in Problems)
          {
            // Joins the problems with newlines. With no problems this returns null rather than an
            // empty string.
            toolTip = string.Format("{0}{1}{2}", toolTip, separator, problem);
            separator = "\n";
          }
        }
        return toolTip;
      }
    }

    /// <summary>
    /// Marked as selected in the WPF View
    /// </summary>
    public bool IsSelected
    {
      // The getter changes state: it clears the selection of a hidden item without raising a
      // change notification.
      get { if (!IsVisible) isSelected = false; return isSelected; }
      set { isSelected = value; NotifyPropertyChanged("IsSelected"); }
    }

    /// <summary>
    /// Helper property to set Visibility as nullable bool
    /// </summary>
    public bool? ObjectPropertiesShow
    {
      // Never returns null. The nullable type only exists to suit the binding.
      get { return ObjectPropertiesVisibility == Visibility.Visible; }
      set
      {
        if (value.HasValue && value.Value)
          ObjectPropertiesVisibility = Visibility.Visible;
        else
          ObjectPropertiesVisibility = Visibility.Collapsed;

        NotifyPropertyChanged("ObjectPropertiesVisibility");
        // The detail texts depend on this visibility, so the bindings are told to read them again.
        NotifyPropertyChanged("StruXmlProperties");
        NotifyPropertyChanged("TeklaProperties");
      }
    }

    /// <summary>
    /// Whether a detail view of the item's differences are visible
    /// </summary>
    public Visibility ObjectPropertiesVisibility { get; set; }

    /// <summary>
    /// Detail view of StruXML differences, or empty string
    /// </summary>
    public string StruXmlProperties
    {
      get
      {
        if (ObjectPropertiesShow.HasValue && ObjectPropertiesShow.Value)
          return StruXmlChanges.AsString;
        return string.Empty;
      }
      // The setter is intentionally empty, so two-way bindings have something to write to.
      set { }
    }

    /// <summary>
    /// Detail view of Tekla differences, or empty string
    /// </summary>
    public string TeklaProperties
    {
      get
      {
        if (ObjectPropertiesShow.HasValue && ObjectPropertiesShow.Value)
          return TeklaChanges.AsString;
        return string.Empty;
      }
      set { }
    }

    /// <summary>
    /// Store filters relevant for this item
    /// </summary>
    List<ImportItemFilter> filters = new List<ImportItemFilter>();

    public void Update()
    {
      // just set this field to null but do not use the property since
      // we are updating everything right now.
      struXmlChanges = null;
      // The cached comparisons are cleared first, so the display updates below read freshly built
      // ones.
      teklaChanges = null;
      UpdateTeklaDisplay();
      UpdateStruXmlDisplay();
      UpdateStatus();
    }

    /// <summary>
    /// Go through each filterview and let it try to match itself to this item.
    /// </summary>
    public void UpdateFilters(List<ImportItemFilterView> groups)
    {
      // Filters are rebuilt from scratch. A group that returns null for this item adds nothing.
      filters.Clear();

      foreach (ImportItemFilterView group in groups)
      {
        ImportItemFilter implicitMatch = group.AddToRelevant(this);
        if(implicitMatch != null)
          filters.Add(implicitMatch);
      }

      UpdateVisibility();
    }

    bool requestStatusUpdate = false;
    public void UpdateStatus()
    {
      if (deferChanges)
      {
        requestStatusUpdate = true;
        return;
      }

      // Only marks the problem set as stale. The actual evaluation happens on the next read of
      // Problems or HasProblem.
      item.updateNeeded = true;

      NotifyPropertyChanged("Problems");
      NotifyPropertyChanged("HasProblem");
      NotifyPropertyChanged("IsIgnored");
      NotifyPropertyChanged("State");
      NotifyPropertyChanged("ItemToolTip");
    }

    public void UpdateVisibility()
    {
      NotifyPropertyChanged("IsVisible");
      NotifyPropertyChanged("Visibility");
      NotifyPropertyChanged("IsSelected");
    }

    bool requestTeklaUpdate = false;
    void UpdateTeklaDisplay()
    {
      if (deferChanges)
      {
        requestTeklaUpdate = true;
        return;
      }

      ModelObject obj = Item.ActualTeklaObject;
      // An empty identifier GUID means there is no live object in the model, so the object
      // recorded with the item's data is used instead.
      if (obj.Identifier.Guid == Guid.Empty)
        obj = Item.Data.TeklaObject;

      string tag = string.Empty;
      string name = string.Empty;
      string profile = string.Empty;
      string mat = string.Empty;
      string materialStatus = string.Empty;
      string profileStatus = string.Empty;
      string nameStatus = string.Empty;
      string tagStatus = string.Empty;
      // With no valid object, every field stays empty except the tag, which shows "-".
      if (obj == null || !obj.IsValid)
      {
        tag = "-";
      }
      else
      {
        // Works on a clone because the material and profile entries are removed below only to work
        // out the remaining result for the tag.
        DComparison comparison = TeklaChanges.Clone();
        DChangeValue matChange = comparison[Part.material][PribeDex.Tekla.Model.Material.materialString].Result;
        DChangeValue profileChange = comparison[Part.profile][Profile.profileString].Result;

        Part part = new Part(obj);
        tag = TeklaObjectTag(obj);
        comparison.Remove(Part.material);
        comparison.Remove(Part.profile);
        
        mat = string.Format("[{0}]", part.Material.MaterialString);
        profile = string.Format("[{0}]", part.Profile.ProfileString);

        name = string.Format("'{0}'", part.Name);
        
        materialStatus = matChange.ToString();
        profileStatus =  profileChange.ToString();
        // The name status is always reported as Match on the Tekla side.
        nameStatus = DChangeValue.Match.ToString();
        tagStatus =  comparison.Result.ToString();
      }
      TeklaTag = tag;
      TeklaTagStatus = tagStatus;
      TeklaName = name;
      TeklaNameStatus = nameStatus;
      TeklaProfile = profile;
      TeklaProfileStatus = profileStatus;
      TeklaMaterial = mat;
      TeklaMaterialStatus = materialStatus;

      NotifyPropertyChanged("TeklaTag");
      NotifyPropertyChanged("TeklaTagStatus");
      NotifyPropertyChanged("TeklaName");
      NotifyPropertyChanged("TeklaNameStatus");
      NotifyPropertyChanged("TeklaProfile");
      NotifyPropertyChanged("TeklaProfileStatus");
      NotifyPropertyChanged("TeklaMaterial");
      NotifyPropertyChanged("TeklaMaterialStatus");
    }

    bool requestStruXmlUpdate = false;
    void UpdateStruXmlDisplay()
    {
      if (deferChanges)
      {
        requestStruXmlUpdate = true;
        return;
      }

      Entity ent = Item.EffectiveStruXmlEntity;
      // Works on a clone. The display helpers and the removals below take out the section,
      // material and name entries, so the remaining result reflects only the tag and the rest of
      // the tree.
      DComparison changes = StruXmlChanges.Clone();
      string tag, name, sec, mat;
      DChangeValue profilechange;

      EntityDisplay(ent, changes, out tag, out name, out sec, out profilechange, out mat);
      var matChange = changes[material].Result;
      var nameChange = changes[nameProp].Result;
      changes.Remove(material);
      changes.Remove(nameProp);

      DChangeValue treeChange = changes.Result;
      // When the whole item is new or deleted, that status replaces the per-field statuses.
      if (treeChange == DChangeValue.New || treeChange == DChangeValue.Deleted)
      {
        matChange = treeChange;
        profilechange = treeChange;
        nameChange = treeChange;
      }
      
      StruXmlTag = tag;
      StruXmlTagStatus = treeChange.ToString();
      StruXmlName = name;
      StruXmlNameStatus = nameChange.ToString();
      StruXmlSection = sec;
      StruXmlSectionStatus = profilechange.ToString();
      StruXmlMaterial = mat;
      StruXmlMaterialStatus = matChange.ToString();

      NotifyPropertyChanged("StruXmlTag");
      NotifyPropertyChanged("StruXmlTagStatus");
      NotifyPropertyChanged("StruXmlName");
      NotifyPropertyChanged("StruXmlNameStatus");
      NotifyPropertyChanged("StruXmlSection");
      NotifyPropertyChanged("StruXmlSectionStatus");
      NotifyPropertyChanged("StruXmlMaterial");
      NotifyPropertyChanged("StruXmlMaterialStatus");
    }

    /// <summary>
    /// Only Bar and Slab entities are recognised. Any other entity gets the unknown tag, null texts
    /// and an Unknown section status.
    /// </summary>
    void EntityDisplay(PribeDex.Formats.StruXml.Entity ent, DComparison changes, out string tag, out string name, out string sec, out DChangeValue secChange, out string mat)
    {
      if (Bar.IsIt(ent))
      {
        BarDisplay(new Bar(ent), changes, out tag, out name, out sec, out secChange, out mat);
        return;
      }

      if (PribeDex.Formats.StruXml.Slab.IsIt(ent))
      {
        SlabDisplay(new PribeDex.Formats.StruXml.Slab(ent), changes, out tag, out name, out sec, out secChange, out mat);
        return;
      }

      tag = Properties.Resources.UnknownText;
      name = null;
      sec = null;
      mat = null;
      secChange = DChangeValue.Unknown;
    }

    void BarDisplay(Bar bar, DComparison changes, out string tag, out string name, out string sec, out DChangeValue secChange, out string mat)
    {
      // A bar type with no matching case leaves the tag null.
      tag = null;
      switch (bar.Type)
      {
        case Bar.BeamTypes.Beam:
          tag = Properties.Resources.BeamText;
          break;
        case Bar.BeamTypes.Column:
          tag = Properties.Resources.ColumnText;
          break;
        case Bar.BeamTypes.Truss:
          tag = Properties.Resources.TrussText;
          break;
      }

      BarPart barpart = bar.BarPart;
      name = barpart.Name;
      mat = MaterialName() ;
      sec = SectionName();
      secChange = changes[section].Result;
      // The section entry is removed from the shared comparison, so the caller's overall result no
      // longer counts it.
      changes.Remove(section);
    }

    void SlabDisplay(PribeDex.Formats.StruXml.Slab slab, DComparison changes, out string tag, out string name, out string sec, out DChangeValue secChange, out string mat)
    {
      tag = null;
      switch (slab.Type)
      {
        case PribeDex.Formats.StruXml.Slab.SlabTypes.Plate:
          tag = Properties.Resources.PlateText;
          break;
        case PribeDex.Formats.StruXml.Slab.SlabTypes.Wall:
          tag = Properties.Resources.WallText;
          break;
      }

      var slabpart = slab.SlabPart;
      name = slabpart.Name;
      mat = MaterialName();
      // The thickness is multiplied by 1000 and formatted with the invariant culture. For example,
      // 0.2 becomes "200".
      sec = (slabpart.MaximumDefinedThickness * 1000.0).ToString(CultureInfo.InvariantCulture);
      secChange = changes[Slab.slabPart][SlabPart.thickness].Result;
      // Only the thickness is removed from the slab part, so the caller's overall result leaves it
      // out.
      changes[Slab.slabPart].Remove(SlabPart.thickness);
    }

    string MaterialName()
    {
      // An empty GUID on the actual material means none is present, so the name stored with the
      // item's data is used instead.
      if (item.ActualStruXmlMaterial.Guid != Guid.Empty)
        return item.ActualStruXmlMaterial.Name;
      return item.Data.StruXmlMaterial.Name;
    }

    string SectionName()
      {
      if (item.ActualStruXmlSection.Guid != Guid.Empty)
        return CompileSectionName(item.ActualStruXmlSection);
      return CompileSectionName(item.Data.StruXmlSection);
    }

    string TeklaObjectTag(ModelObject obj)
    {
      if (obj.ModelObjectType == ModelObject.ModelObjectEnum.BEAM)
      {
        switch ((new PribeDex.Tekla.Model.Beam(obj).Type))
        {
          case PribeDex.Tekla.Model.Beam.TypeEnum.BEAM:
            return Properties.Resources.BeamText;
          case PribeDex.Tekla.Model.Beam.TypeEnum.COLUMN:
            return Properties.Resources.ColumnText;
          case PribeDex.Tekla.Model.Beam.TypeEnum.PANEL:
            return Properties.Resources.PanelText;
          default:
            return Properties.Resources.UnknownText;
        }
      }
      if ( obj.ModelObjectType == ModelObject.ModelObjectEnum.CONTOURPLATE )
      {
        switch (new ContourPlate(obj).Type)
        {
          case ContourPlate.TypeEnum.PLATE:
            return Properties.Resources.PlateText;
          case ContourPlate.TypeEnum.SLAB:
            return Properties.Resources.SlabText;
          default:
            return Properties.Resources.UnknownText;
        }
      }
      return Properties.Resources.UnknownText;
    }

    private string CompileSectionName(Section sec)
    {
      return string.Format("{0} {1}", sec.FdNameType, sec.FdNameSize);
    }

    HashSet<string> EvaluateProblems()
    {
      HashSet<string> problems = new HashSet<string>();

      Entity ent = Item.ActualStruXmlEntity;

      // With no actual entity, or when the problems are not stale, the cached set is returned as a
      // copy.
      if (ent.Guid == Guid.Empty || !item.updateNeeded)
        return new HashSet<string>(item.problems);

      // The stale flag is cleared before evaluation starts, so a re-entrant read during evaluation
      // returns the cached set.
      item.updateNeeded = false;

      Guid complexSection = Guid.Empty;
      Guid complexMaterial = Guid.Empty;

      Bar bar = null;
      if (Bar.IsIt(ent))
      {
        bar = new Bar(ent);
        complexSection = bar.BarPart.ComplexSection;
        complexMaterial = bar.BarPart.ComplexMaterial;
      }
      else if (Slab.IsIt(ent))
      {
        var slab = new Slab(ent);
        complexMaterial = slab.SlabPart.ComplexMaterial;
      }

      // For bars only:
      // look up StruXML section type
      // if it cannot be found, or if there are multiple matches, record a problem.
      // if a section is found, try to map it - if the mapping fails, record a problem.
      Guid formingSection = Guid.Empty;
      if (Bar.IsIt(ent))
      {
        var formingSections = manager.StruXmlDb.GetFormingSections(complexSection);
        // Exactly one forming section is needed before mapping. Zero or several forming sections
        // each record their own problem and skip the mapping step.
        if (formingSections.Count() == 0)
        {
          problems.Add(Properties.Resources.UnknownSXMLSectionProblem);
        }
        else if (formingSections.Count() > 1)
        {
          problems.Add(Properties.Resources.MultipleSXMLSectionProblem);
        }
        else if (formingSections.Count() == 1)
        {
          formingSection = formingSections.First();
        }
      }

      if (formingSection != Guid.Empty)
      {
        var sec = manager.GetSection(formingSection);
        string section = null;
        // A missing section, an empty mapping result and an exception from the mapper all record
        // the same problem.
        if (sec != null)
        {
          section = sec.Name;
          try
          {
            if (string.IsNullOrWhiteSpace(manager.SectionMap.Map(section)))
            {
              problems.Add(Properties.Resources.SectionMapProblem);
            }
          }
          catch (Exception)
          {
            problems.Add(Properties.Resources.SectionMapProblem);
          }
        }
        else
        {
          problems.Add(Properties.Resources.SectionMapProblem);
        }
      }

      // look up StruXML material type rule
      // if it cannot be found, or if there are multiple matches, record a problem
      // if a type is found, try to map it - of the mapping fails, record a problem.
      Guid formingMaterial = Guid.Empty;
      // The material type name is read before it is known whether exactly one forming material
      // exists. For a slab, complexMaterial may be empty here.
      string type = manager.StruXmlDb.GetEffectiveMaterial(complexMaterial)?.GetMaterialTypeName();
      var formingMaterials = manager.StruXmlDb.GetFormingMaterials(complexMaterial);
      if (formingMaterials.Count() == 0)
      {
        problems.Add(Properties.Resources.UnknownSXMLMaterialProblem);
      }
      else if (formingMaterials.Count() > 1)
      {
        problems.Add(Properties.Resources.MultipleSXMLMaterialProblem);
      }
      else if(formingMaterials.Count() == 1)
      {
        formingMaterial = formingMaterials.First();
      }

      if (formingMaterial != Guid.Empty)
      {
        // The mapping uses the material type name and not the forming material GUID.
        if (string.IsNullOrWhiteSpace(manager.MaterialMap.Map(type)))
        {
          problems.Add(Properties.Resources.MaterialMapProblem);
        }
      }

      if (bar != null)
      {
        // Only beam, column and truss bar types are supported. Any other bar type records a
        // problem.
        switch (bar.Type)
        { 
          case Bar.BeamTypes.Beam:
          case Bar.BeamTypes.Column:
          case Bar.BeamTypes.Truss:
            break;
          default:
            problems.Add(Properties.Resources.UnsupportedBeamProblem);
            break;
        }
      }

      // A copy is cached on the item, so later changes to the returned set do not affect the
      // cache.
      item.problems = new HashSet<string>(problems);
      return problems;
    }

    void ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      { 
        case "IsIgnored":
          NotifyPropertyChanged("IsIgnored");
          UpdateStatus();
          break;
        case "StruXmlChanges":
        case "StruXmlSectionChanges":
        case "StruXmlMaterialChanges":
          struXmlChanges = null;
          UpdateStruXmlDisplay();
          UpdateStatus();
          break;
        case "TeklaChanges":
          teklaChanges = null;
          UpdateTeklaDisplay();
          UpdateStatus();
          break;
        // A change to the data refreshes everything. IsIgnored is raised again afterwards because
        // Update does not raise it directly.
        case "Data":
          // some of the item data has changed
          Update();
          NotifyPropertyChanged("IsIgnored");
          break;
      }
    }

    void MapPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only a change to the map's pairs can change the mapping problems.
      if (e.PropertyName == "Pairs")
        UpdateStatus();
    }
  }
}
