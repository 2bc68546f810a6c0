/*
 * Bridges the program's own part, grid and profile types to a running Tekla Structures model
 * through its Open API. Reads turn model beams and contour plates, with their cuts, user
 * properties and contour points, into interface objects through the Transfer overloads. Writes go
 * the other way: MakeTeklaPart builds or reuses a model object, which is then inserted, modified
 * or deleted. All model work shares one cached Model connection, which CheckModel opens when first
 * needed and CommitModelChanges or DropModelChanges discards. CreateOrModifyParts and
 * DeleteModelObjects do not commit, so callers follow them with CommitModelChanges, while
 * CreateGrid commits when it succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tek = Tekla.Structures;
using TeklaModel = Tekla.Structures.Model;
using Catalogs = Tekla.Structures.Catalogs;
using DObject = PribeDex.DObject;
using ModelObject = PribeDex.Tekla.Model.ModelObject;

namespace PribeDex.Tekla
{
   using Geometry = global::Tekla.Structures.Geometry3d;

   public class Link : ILink
   {
      public static readonly Guid teklaNotInstalledEvent = new Guid( "{367D8C7A-92EC-42ED-9C0C-06BC5F4398CB}" );
      public static readonly Guid teklaNotRunningEvent = new Guid( "{8B7ADEE4-0AFA-4E50-A250-A1561EB20DCA}" );
      /// <summary>
      /// Cached model connection shared by every operation; it stays null between a commit or drop
      /// and the next CheckModel.
      /// </summary>
      private TeklaModel.Model model;

      /// <summary>
      /// Private so that callers go through Create, which hands out no link when the model is not
      /// connected.
      /// </summary>
      private Link()
      {
      }

      /// <summary>
      /// Returns null when any call throws, so callers cannot tell a lost connection from another
      /// failure. The model info is read once and split into name and path.
      /// </summary>
      public TeklaInfo GetInfo()
      {
         TeklaInfo ret = null;
         try
         {
            CheckModel();
            if( model != null )
            {
               var teklaInfo = model.GetInfo();
               ret = new TeklaInfo();
               ret.MainVersion = Version;
               ret.ProgramFullName = "Tekla Structures " + Tek.TeklaStructuresInfo.GetCurrentProgramVersion();
               ret.ModelName = teklaInfo.ModelName;
               ret.ModelPath = teklaInfo.ModelPath;
            }
         }
         catch
         {
            ret = null;
         }
         return ret;
      }

      /// <summary>
      /// Reads the profile catalog in enumeration order and wraps each entry in a new item bound to
      /// the given repository. When the catalog reports no connection the result is an empty list,
      /// not null; unlike the other operations, exceptions here are not caught.
      /// </summary>
      public IEnumerable<Catalogs.LibraryProfileItem> GetLibraryProfileItems( IRepository repository )
      {
         List<Catalogs.LibraryProfileItem> profiles = new List<Catalogs.LibraryProfileItem>();
         var catalog = new Tek.Catalogs.CatalogHandler();
         if( catalog.GetConnectionStatus() )
         {
            var teklaProfiles = catalog.GetLibraryProfileItems();
            while( teklaProfiles.MoveNext() )
            {
               var profile = teklaProfiles.Current;
               var item = new Catalogs.LibraryProfileItem( repository );
               Transfer( profile, item );
               profiles.Add( item );
            }
         }
         return profiles;
      }

      /// <summary>
      /// Looks up each GUID and keeps only those that resolve to a beam or contour plate; a GUID
      /// that selects nothing or another kind of object is skipped. Any exception discards the
      /// partial list and returns null.
      /// </summary>
      public IEnumerable<Model.ModelObject> GetPartsByGuid( IRepository repository, IEnumerable<Guid> guidList, IEnumerable<string> userPropNames, IProgress progr )
      {
         List<Model.Part> parts = new List<Model.Part>();
         try
         {
            // Held as a double so the ratio below is a fraction: with 4 GUIDs progress is set to
            // 0, 0.25, 0.5 and 0.75 before each lookup, so it never reports 1 here. An empty list
            // leaves progress untouched.
            double guidCount = guidList.Count();
            int guidIndex = 0;
            CheckModel();
            foreach( var guid in guidList )
            {
               progr.Ratio = guidIndex++ / guidCount;
               var teklaObject = model.SelectModelObject( new Tek.Identifier( guid ) );
               // The as cast yields null for a missing or non-part object, and MakeInterfacePart
               // also returns null for part kinds other than beam and contour plate.
               var part = MakeInterfacePart( teklaObject as TeklaModel.Part, repository );
               if( part != null )
               {
                  // With no names given, no user properties are read, and the part holds only what
                  // the Transfer overloads fill in.
                  if( userPropNames != null )
                  {
                     GetUserProperties( teklaObject, part, userPropNames );
                  }
                  parts.Add( part );
               }
            }
         }
         catch
         {
            parts = null;
         }
         return parts;
      }

      /// <summary>
      /// Writes the parts in order, inserting or modifying each, then rebuilds its cuts and user
      /// properties. It stops at the first failure and returns false, and parts already written
      /// stay in the uncommitted model. A null or empty array succeeds without opening the model,
      /// and a part of unknown type makes MakeTeklaPart return null and is passed over.
      /// </summary>
      public bool CreateOrModifyParts( params Model.Part[] parts )
      {
         if( parts == null || parts.Length < 1 )
            return true;
         bool err = false;
         try
         {
            CheckModel();
            foreach( var part in parts )
            {
               var teklaPart = MakeTeklaPart( part );
               if( teklaPart != null )
               {
                  // An id of zero or below means MakeTeklaPart built a new object, so it must be
                  // inserted. The new model id is then converted back onto the part, so later
                  // calls modify the object instead of inserting it again.
                  if( teklaPart.Identifier.ID <= 0 )
                  {
                     if( teklaPart.Insert() )
                     {
                        part.Identifier = teklaPart.Identifier.Convert( part.Repository );
                     }
                     else
                     {
                        err = true;
                        break;
                     }
                  }
                  else
                  {
                     if( !teklaPart.Modify() )
                     {
                        err = true;
                        break;
                     }
                  }
                  // Name, class and prefixes are read back from the model object, since
                  // MakeTeklaPart may have kept the object's own values when putUserDefInpParam is
                  // false or the part's values are null.
                  part.Name = teklaPart.Name;
                  part.Class = teklaPart.Class;
                  part.PrefixAssembly = teklaPart.AssemblyNumber.Prefix;
                  part.PrefixPart = teklaPart.PartNumber.Prefix;
                  // Cuts are rebuilt only after the parent exists in the model. The short-circuit
                  // skips user properties once the cuts fail.
                  if(!MakeBooleans( teklaPart, part.BooleanParts) ||
                     !SetUserProperties(part,teklaPart))
                  {
                     err = true;
                     break;
                  }
               }
            }
         }
         catch
         {
            err = true;
         }
         return !err;
      }

      /// <summary>
      /// Inserts the grid and, when axes exist, one upright grid plane per axis, running from its
      /// Origin towards its AxisX point, then commits. Returns false on the first failure or on any
      /// exception.
      /// </summary>
      public bool CreateGrid( Model.Grid grid, IList<Model.GridPlane> gridPlanes, bool axesExists )
      {
         try
         {
            CheckModel();
            var teklaGrid = new TeklaModel.Grid();
            teklaGrid.CoordinateX = grid.CoordinateX;
            teklaGrid.CoordinateY = grid.CoordinateY;
            teklaGrid.CoordinateZ = grid.CoordinateZ;
            teklaGrid.LabelX = grid.LabelX;
            teklaGrid.LabelY = grid.LabelY;
            teklaGrid.LabelZ = grid.LabelZ;
            teklaGrid.ExtensionLeftX = grid.ExtensionLeftX;
            teklaGrid.ExtensionLeftY = grid.ExtensionLeftY;
            teklaGrid.ExtensionLeftZ = grid.ExtensionLeftZ;
            teklaGrid.ExtensionRightX = grid.ExtensionRightX;
            teklaGrid.ExtensionRightY = grid.ExtensionRightY;
            teklaGrid.ExtensionRightZ = grid.ExtensionRightZ;
            if( !teklaGrid.Insert() )
               return false;
            // With axesExists false the plane list is never read, and the grid is committed
            // without planes.
            if( axesExists )
            {
               foreach( var plane in gridPlanes )
               {
                  var origin = plane.Origin;
                  var end = plane.AxisX;
                  var teklaPlane = new TeklaModel.GridPlane();
                  teklaPlane.Father = teklaGrid;
                  teklaPlane.Label = plane.Label;
                  // Example: Origin (0,0,0) with an AxisX point of (6000,0,0) gives the axis
                  // vector (6000,0,0), the difference of the two points. AxisY is fixed to global
                  // Z.
                  teklaPlane.Plane = new Geometry.Plane
                  {
                     Origin = new Geometry.Point( origin.X, origin.Y, origin.Z ),
                     AxisX = new Geometry.Vector( end.X - origin.X, end.Y - origin.Y, end.Z - origin.Z ),
                     AxisY = new Geometry.Vector( 0, 0, 1 )
                  };
                  // Returning here or above leaves the grid and any earlier planes inserted but
                  // uncommitted, and the cached model stays open.
                  if( !teklaPlane.Insert() )
                     return false;
               }
            }
         }
         catch
         {
            return false;
         }
         // Runs outside the try, so a failed commit is reported by CommitModelChanges, which also
         // releases the cached model.
         return CommitModelChanges();
      }

      /// <summary>
      /// Resolves each identifier in the current model and deletes it; identifiers that select
      /// nothing are skipped. The loop stops at the first refused delete, and objects already
      /// deleted are not restored. A null array throws inside the try and returns false.
      /// </summary>
      public bool DeleteModelObjects( params Model.Identifier[] identifiers )
      {
         bool err = false;
         try
         {
            CheckModel();
            foreach( var identifier in identifiers )
            {
               var teklaIdentifier = identifier.Convert();
               var modelObject = model.SelectModelObject( teklaIdentifier );
               if( modelObject != null )
               {
                  if( !modelObject.Delete() )
                  {
                     err = true;
                     break;
                  }
               }
            }
         }
         catch
         {
            err = true;
         }
         return !err;
      }

      /// <summary>
      /// Commits pending changes and clears the cached model even when the commit fails, so the
      /// next operation opens a fresh connection through CheckModel. If no operation has opened the
      /// model yet, the null reference throws inside the try and the result is false.
      /// </summary>
      public bool CommitModelChanges()
      {
         bool err = false;
         try
         {
            if( !model.CommitChanges() )
            {
               err = true;
            }
         }
         catch
         {
            err = true;
         }
         model = null;
         return !err;
      }

      /// <summary>
      /// Only forgets the cached model. Nothing is committed here, and the next call opens a new
      /// connection through CheckModel.
      /// </summary>
      public void DropModelChanges()
      {
         try
         {
            model = null;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Returns null instead of a link when the connection check reports false or anything throws.
      /// The check uses its own Model, not the field, which stays null until first use.
      /// </summary>
      public static ILink Create()
      {
         ILink ret = null;
         try
         {
            ret = new Link();
            if( !(new TeklaModel.Model()).GetConnectionStatus() )
            {
               ret = null;
            }
         }
         catch
         {
         }
         return ret;
      }

      /// <summary>
      /// Every model operation except CommitModelChanges calls this first; it does nothing while a
      /// connection is cached.
      /// </summary>
      private void CheckModel()
      {
         if( model == null )
         {
            model = new TeklaModel.Model();
         }
      }

      /// <summary>
      /// Picks the interface class from the runtime type. A null part fails both checks, so null
      /// input gives null output.
      /// </summary>
      private Model.Part MakeInterfacePart( TeklaModel.Part part, IRepository repository )
      {
         if( part is TeklaModel.Beam )
         {
            Model.Beam ret = new Model.Beam( repository );
            Transfer( part as TeklaModel.Beam, ret );
            return ret;
         }
         if( part is TeklaModel.ContourPlate )
         {
            Model.ContourPlate ret = new Model.ContourPlate( repository );
            Transfer( part as TeklaModel.ContourPlate, ret );
            return ret;
         }
         return null;
      }

      /// <summary>
      /// Replaces every cut on the parent: the existing boolean parts are deleted first, then each
      /// requested cut is rebuilt from scratch. Returns false on the first boolean that cannot take
      /// its operative part or be inserted, or on any exception, and by then earlier cuts may
      /// already be gone.
      /// </summary>
      private bool MakeBooleans( TeklaModel.Part parent, IEnumerable<Model.Part> booleans )
      {
         try
         {
            var oldTeklaBooleans = parent.GetBooleans();
            foreach( TeklaModel.BooleanPart booleanPart in oldTeklaBooleans )
            {
               // Old cuts are removed before any new one is made, so passing an empty list leaves
               // the parent with no cuts at all.
               booleanPart.Delete();
            }
            foreach( var oneBoolean in booleans )
            {
               TeklaModel.Part teklaPart = MakeTeklaPart( oneBoolean );
               // Each rebuilt cut part gets this class before it is inserted. A cut of unknown
               // type yields null and is skipped without failing the call.
               if( teklaPart != null )
                  teklaPart.Class = "BlOpCl";
               if( teklaPart != null && teklaPart.Insert() )
               {
                  var booleanPart = new TeklaModel.BooleanPart();
                  booleanPart.Father = parent;
                  // The operative part must already be in the model when it is set here. The
                  // helper part is deleted after a successful boolean insert and on each failure
                  // path, so no helper part stays behind.
                  if( booleanPart.SetOperativePart( teklaPart ) )
                  {
                     if( !booleanPart.Insert() )
                     {
                        teklaPart.Delete();
                        return false;
                     }
                     else
                     {
                        teklaPart.Delete();
                     }
                  }
                  else
                  {
                     teklaPart.Delete();
                     return false;
                  }
               }
            }
         }
         catch
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Copies every string-keyed property onto the model object as a string value, and keys of
      /// other types are ignored. SetUserProperty results are not checked and true is returned, so
      /// only an exception, caught by the caller's try, stops CreateOrModifyParts.
      /// </summary>
      private bool SetUserProperties( ModelObject from, TeklaModel.ModelObject to )
      {
         foreach( var pair in from.StringProperties.AllProperties )
         {
            if( pair.Item1 is string )
            {
               string val = pair.Item2.Value;
               to.SetUserProperty( pair.Item1 as string, val );
            }
         }
         return true;
      }

      /// <summary>
      /// Only names that the model reports as set are stored, so a missing property leaves any
      /// existing entry on the interface object unchanged.
      /// </summary>
      private bool GetUserProperties( TeklaModel.ModelObject from, ModelObject to, IEnumerable<string> propNames )
      {
         foreach( var propName in propNames )
         {
            string val = null;
            if( from.GetUserProperty( propName, ref val ) )
            {
               to.StringProperties[ propName ] = val;
            }
         }
         return true;
      }

      /// <summary>
      /// Builds the model object for a part. If its id already selects an object of the same kind,
      /// that object is reused and overwritten; otherwise a new one is made, and only then are type,
      /// name and prefixes set from the part.
      /// </summary>
      private TeklaModel.Part MakeTeklaPart( Model.Part part )
      {
         if( part.ModelObjectType == Model.ModelObject.ModelObjectEnum.BEAM )
         {
            // Works on a Beam built from the part, with putUserDefInpParam copied over so the
            // Transfer below sees the part's setting.
            Model.Beam beam = new Model.Beam( part );
            beam.putUserDefInpParam = part.putUserDefInpParam;
            var teklaId = beam.Identifier.Convert();
            // When the id selects nothing, or an object that is not a beam, a new beam is made.
            // Because the type is set only there, an existing beam keeps its current type.
            var teklaBeam = model.SelectModelObject( teklaId ) as TeklaModel.Beam;
            if( teklaBeam == null )
            {
               teklaBeam = new TeklaModel.Beam( Transfer( beam.Type ) );
               teklaBeam.Name = beam.Name;
               teklaBeam.AssemblyNumber.Prefix = beam.PrefixAssembly;
               teklaBeam.PartNumber.Prefix = beam.PrefixPart;
            }
            Transfer( beam, teklaBeam );
            return teklaBeam;
         }
         if( part.ModelObjectType == Model.ModelObject.ModelObjectEnum.CONTOURPLATE )
         {
            Model.ContourPlate contour = new Model.ContourPlate( part );
            contour.putUserDefInpParam = part.putUserDefInpParam;
            var teklaId = contour.Identifier.Convert();
            // Same rule as for beams: only a newly made plate gets its type, name and prefixes
            // from the part.
            var teklaContour = model.SelectModelObject( teklaId ) as TeklaModel.ContourPlate;
            if( teklaContour == null )
            {
               teklaContour = new TeklaModel.ContourPlate();
               teklaContour.Type = Transfer( contour.Type );
               teklaContour.Name = contour.Name;
               teklaContour.AssemblyNumber.Prefix = contour.PrefixAssembly;
               teklaContour.PartNumber.Prefix = contour.PrefixPart;
            }
            Transfer( contour, teklaContour );
            return teklaContour;
         }
         return null;
      }

      /// <summary>
      /// Type and subtype are stored as enum member names, not as numbers.
      /// </summary>
      private void Transfer( Tek.Catalogs.LibraryProfileItem from, Catalogs.LibraryProfileItem to )
      {
         to.ProfileName = from.ProfileName;
         to.ProfileItemType = from.ProfileItemType.ToString();
         to.ProfileItemSubType = from.ProfileItemSubType.ToString();
      }

      /// <summary>
      /// Material, profile and the six position fields are always overwritten. Name and class
      /// change only when putUserDefInpParam is set and the value is not null; otherwise a reused
      /// object keeps its own.
      /// </summary>
      private void Transfer( Model.Part from, TeklaModel.Part to )
      {
         to.Material.MaterialString = from.Material.MaterialString;
         to.Profile.ProfileString = from.Profile.ProfileString;
         to.Position.Depth = from.Position.Depth.Convert();
         to.Position.DepthOffset = from.Position.DepthOffset;
         to.Position.Plane = from.Position.Plane.Convert();
         to.Position.PlaneOffset = from.Position.PlaneOffset;
         to.Position.Rotation = from.Position.Rotation.Convert();
         to.Position.RotationOffset = from.Position.RotationOffset;
         if( from.putUserDefInpParam )
         {
            if( from.Name != null )
               to.Name = from.Name;
            if( from.Class != null )
               to.Class = from.Class;
         }
      }

      /// <summary>
      /// Copies coordinates into the beam's existing point and offset objects in place rather than
      /// replacing those objects.
      /// </summary>
      private void Transfer( Model.Beam from, TeklaModel.Beam to )
      {
         Transfer( from as Model.Part, to as TeklaModel.Part );
         Transfer( from.StartPoint, to.StartPoint );
         Transfer( from.EndPoint, to.EndPoint );
         Transfer( from.StartPointOffset, to.StartPointOffset );
         Transfer( from.EndPointOffset, to.EndPointOffset );
      }

      /// <summary>
      /// Builds a new contour and replaces the plate's contour, so old points are dropped; chamfer
      /// settings are copied point by point.
      /// </summary>
      private void Transfer( Model.ContourPlate from, TeklaModel.ContourPlate to )
      {
         Transfer( from as Model.Part, to as TeklaModel.Part );
         var contour = new TeklaModel.Contour();
         foreach( var fromP in from.Contour.Points )
         {
            var toP = new TeklaModel.ContourPoint();
            Transfer( fromP as Model.Point, toP as Geometry.Point );
            toP.Chamfer.X = fromP.Chamfer.X;
            toP.Chamfer.Y = fromP.Chamfer.Y;
            toP.Chamfer.Type = Transfer( fromP.Chamfer.Type );
            toP.Chamfer.DZ1 = fromP.Chamfer.DZ1;
            toP.Chamfer.DZ2 = fromP.Chamfer.DZ2;
            contour.AddContourPoint( toP );
         }
         to.Contour = contour;
      }

      /// <summary>
      /// Mirrors the write path: the contour and its points are created in the plate's own
      /// repository, and the plate type is read back by enum name.
      /// </summary>
      private void Transfer( TeklaModel.ContourPlate from, Model.ContourPlate to )
      {
         Transfer( from as TeklaModel.Part, to as Model.Part );
         to.Type = Transfer( from.Type );
         var contour = new Model.Contour( to.Repository );
         var toPoints = new List<Model.ContourPoint>();
         foreach( TeklaModel.ContourPoint fromP in from.Contour.ContourPoints )
         {
            var toP = new Model.ContourPoint( to.Repository );
            Transfer( fromP as Geometry.Point, toP as Model.Point );
            toP.Chamfer.X = fromP.Chamfer.X;
            toP.Chamfer.Y = fromP.Chamfer.Y;
            toP.Chamfer.Type = Transfer( fromP.Chamfer.Type );
            toP.Chamfer.DZ1 = fromP.Chamfer.DZ1;
            toP.Chamfer.DZ2 = fromP.Chamfer.DZ2;
            toPoints.Add( toP );
         }
         contour.Points = toPoints;
         to.Contour = contour;
      }

      private void Transfer( Model.Point from, Geometry.Point to )
      {
         to.X = from.X;
         to.Y = from.Y;
         to.Z = from.Z;
      }

      private void Transfer( Geometry.Point from, Model.Point to )
      {
         to.X = from.X;
         to.Y = from.Y;
         to.Z = from.Z;
      }

      private void Transfer( Model.Offset from, TeklaModel.Offset to )
      {
         to.Dx = from.Dx;
         to.Dy = from.Dy;
         to.Dz = from.Dz;
      }

      private void Transfer( TeklaModel.Offset from, Model.Offset to )
      {
         to.Dx = from.Dx;
         to.Dy = from.Dy;
         to.Dz = from.Dz;
      }

      /// <summary>
      /// The interface type follows the runtime type of the model object; anything other than a
      /// beam or contour plate becomes UNKNOWN.
      /// </summary>
      private void Transfer( TeklaModel.ModelObject from, ModelObject to )
      {
         to.Identifier.Id = from.Identifier.ID;
         to.Identifier.Guid = from.Identifier.GUID;
         if( from is TeklaModel.Beam )
         {
            to.ModelObjectType = Model.ModelObject.ModelObjectEnum.BEAM;
            return;
         }
         if( from is TeklaModel.ContourPlate )
         {
            to.ModelObjectType = Model.ModelObject.ModelObjectEnum.CONTOURPLATE;
            return;
         }
         to.ModelObjectType = Model.ModelObject.ModelObjectEnum.UNKNOWN;
      }

      /// <summary>
      /// Also reads cuts: each boolean's operative part goes through MakeInterfacePart, which calls
      /// back into these Transfer overloads, so cuts on operative parts are read as well. Operative
      /// parts that are not beams or contour plates are dropped.
      /// </summary>
      private void Transfer( TeklaModel.Part from, Model.Part to )
      {
         Transfer( from as TeklaModel.ModelObject, to as ModelObject );
         to.Material.MaterialString = from.Material.MaterialString;
         to.Profile.ProfileString = from.Profile.ProfileString;
         to.Position.Depth = from.Position.Depth.Convert();
         to.Position.DepthOffset = from.Position.DepthOffset;
         to.Position.Plane = from.Position.Plane.Convert();
         to.Position.PlaneOffset = from.Position.PlaneOffset;
         to.Position.Rotation = from.Position.Rotation.Convert();
         to.Position.RotationOffset = from.Position.RotationOffset;
         to.Name = from.Name;
         to.Class = from.Class;
         // A new list replaces any earlier BooleanParts, so reading a part again never adds
         // duplicate cuts.
         var boolList = new List<Model.Part>();
         foreach( TeklaModel.BooleanPart teklaBool in from.GetBooleans() )
         {
            var modelPart = MakeInterfacePart( teklaBool.OperativePart, to.Repository );
            if( modelPart != null )
            {
               boolList.Add( modelPart );
            }
         }
         to.BooleanParts = boolList;
      }

      /// <summary>
      /// Unlike the write path, which sets the type only on new beams, reading always takes the
      /// beam's current type from the model.
      /// </summary>
      private void Transfer( TeklaModel.Beam from, Model.Beam to )
      {
         Transfer( from as TeklaModel.Part, to as Model.Part );
         Transfer( from.StartPoint, to.StartPoint );
         Transfer( from.EndPoint, to.EndPoint );
         Transfer( from.StartPointOffset, to.StartPointOffset );
         Transfer( from.EndPointOffset, to.EndPointOffset );
         to.Type = Transfer( from.Type );
      }

      /// <summary>
      /// Both sides use the same names; an unlisted value becomes a plain beam when written.
      /// </summary>
      private TeklaModel.Beam.BeamTypeEnum Transfer( Model.Beam.TypeEnum type )
      {
         TeklaModel.Beam.BeamTypeEnum ret;
         return Enum.TryParse( type.ToString(), out ret ) ? ret : TeklaModel.Beam.BeamTypeEnum.BEAM;
      }

      /// <summary>
      /// Unlisted model types read back as UNKNOWN, which would be written back as BEAM.
      /// </summary>
      private Model.Beam.TypeEnum Transfer( TeklaModel.Beam.BeamTypeEnum type )
      {
         Model.Beam.TypeEnum ret;
         return Enum.TryParse( type.ToString(), out ret ) ? ret : Model.Beam.TypeEnum.UNKNOWN;
      }

      /// <summary>
      /// Plate types other than PLATE and SLAB read back as UNKNOWN.
      /// </summary>
      private Model.ContourPlate.TypeEnum Transfer( TeklaModel.ContourPlate.ContourPlateTypeEnum type )
      {
         Model.ContourPlate.TypeEnum ret;
         return Enum.TryParse( type.ToString(), out ret ) ? ret : Model.ContourPlate.TypeEnum.UNKNOWN;
      }

      /// <summary>
      /// Mirrors the read direction: an interface value with no member of the same name in the
      /// model enum maps to the model's UNKNOWN member.
      /// </summary>
      private TeklaModel.ContourPlate.ContourPlateTypeEnum Transfer( Model.ContourPlate.TypeEnum type )
      {
         TeklaModel.ContourPlate.ContourPlateTypeEnum ret;
         return Enum.TryParse( type.ToString(), out ret ) ? ret : TeklaModel.ContourPlate.ContourPlateTypeEnum.UNKNOWN;
      }

      /// <summary>
      /// Both sides use the same names, so chamfers keep their type on a read and write round
      /// trip; an unlisted value is written as CHAMFER_NONE.
      /// </summary>
      private TeklaModel.Chamfer.ChamferTypeEnum Transfer( Model.Chamfer.TypeEnum type )
      {
         TeklaModel.Chamfer.ChamferTypeEnum ret;
         return Enum.TryParse( type.ToString(), out ret ) ? ret : TeklaModel.Chamfer.ChamferTypeEnum.CHAMFER_NONE;
      }

      /// <summary>
      /// A model chamfer type with no member of the same name in the interface enum reads back as
      /// UNKNOWN.
      /// </summary>
      private Model.Chamfer.TypeEnum Transfer( TeklaModel.Chamfer.ChamferTypeEnum type )
      {
         Model.Chamfer.TypeEnum ret;
         return Enum.TryParse( type.ToString(), out ret ) ? ret : Model.Chamfer.TypeEnum.UNKNOWN;
      }

      /// <summary>
      /// Always reports TS200 regardless of the running program; the full running version is
      /// reported separately in GetInfo.
      /// </summary>
      private TeklaStructuresVersions Version
      {
         get
         {
            return TeklaStructuresVersions.TS200;
         }
      }
   }
}
