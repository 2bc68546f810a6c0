/*
 * ContourPlate is a part with a stored Contour and a type name for PLATE or SLAB, using the same
 * kind of name lookups as Beam. Before handing both contours to Contour.Compare, Compare brings
 * the other plate's contour points into this plate's start point and direction. That way one
 * polygon listed from another vertex or in reverse order lines up point by point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeDex.Tekla.Model
{

    public class ContourPlate : Part
    {
        public static DGuidProp contour = new DGuidProp("{3EE4648B-4C67-4120-8D1E-E21863AC513D}", "Contour");
        public static DGuidProp type = new DGuidProp("{CF15D98B-12A4-4258-8E5F-E45D6E68CBCD}", "Type");

        /// <summary>
        /// UNKNOWN is 0 here, unlike Beam's -1; Type stores the member's name, not this number.
        /// </summary>
        public enum TypeEnum 
        { 
            UNKNOWN = 0,  
            PLATE, 
            SLAB 
        };

        #region increasing properties

        static Dictionary<string, TypeEnum> stringToType;
        static Dictionary<TypeEnum, string> typeToString;

        static ContourPlate()
        {
            ContourPlate.stringToType = new Dictionary<string, TypeEnum>() {
                {"UNKNOWN", TypeEnum.UNKNOWN}
                ,{"PLATE", TypeEnum.PLATE}
                ,{"SLAB", TypeEnum.SLAB}
            };
            ContourPlate.typeToString  = new Dictionary<TypeEnum, string>();
            foreach (var kv in ContourPlate.stringToType)
            {
                ContourPlate.typeToString[kv.Value] = kv.Key;
            }
        }

        /// <summary>
        /// PLATE and SLAB become the default class name; UNKNOWN passes the empty string on to the
        /// seven-argument overload.
        /// </summary>
        public void SetNameAndDataOptions(
            string userObjectName, string userClassName, 
            string userPrefixPartName, string userPrefixAssemblyName,
            string defaultPrefixPartName, string defaultPrefixAssemblyName
            )
        {
            string defaultClassName = "";
            switch (this.Type)
            {
                case TypeEnum.PLATE:
                    defaultClassName = "PLATE";
                    break;
                case TypeEnum.SLAB:
                    defaultClassName = "SLAB";
                    break;
            }

            this.SetNameAndDataOptions(
                userObjectName, userClassName, userPrefixPartName,
                userPrefixAssemblyName,
                defaultClassName,
                defaultPrefixPartName, defaultPrefixAssemblyName
                );
            
        }

        #endregion

        public ContourPlate(DObject other) : base(other) { }

        /// <summary>
        /// Each read wraps the stored value in a new Contour, whose Points is a new list each time.
        /// Reordered points therefore only count once assigned back, as Compare does.
        /// </summary>
        public Contour Contour
        {
            get { return new Contour(this[contour]); }
            set { this[contour] = value; }
        }

        public TypeEnum Type
        {
            get
            {
                var str = (string)this[type];
                if (str != null && stringToType.ContainsKey(str))
                {
                    return stringToType[str];
                }
                else return TypeEnum.UNKNOWN;
            }
            set
            {
                if (typeToString.ContainsKey(value))
                {
                    this[type] = typeToString[value];
                }
                else
                    this[type] = typeToString[TypeEnum.UNKNOWN];
            }
        }

        public ContourPlate(IRepository repository) : base(repository, ModelObject.ModelObjectEnum.CONTOURPLATE) { }

        public override DComparison Compare(DObject other)
        {
            ContourPlate contourPlate = new ContourPlate(other);

            DComparison ret = base.Compare(other);
            // The cast holds because Points always returns a List<ContourPoint>: either a ToList
            // result or a new empty list.
            var points = (List<ContourPoint>)contourPlate.Contour.Points;
            if (points.Count != 0 && this.Contour.Points.Count != 0)
            {
                // Turns at most once round: a contour without this contour's first point keeps
                // its order.
                for (int i = 0; i < points.Count && this.Contour.Points[0].notEqualByRounded(points[0]); i++)
                {
                    points.Add(points[0]);
                    points.RemoveAt(0);
                }
                // With the first points matched, a differing second point means the opposite
                // direction, so all but the first point are reversed. Example: this A, B, C, D and
                // other C, B, A, D rotate to A, D, C, B, then reverse to A, B, C, D. Both contours
                // need at least two points here, since index 1 is read.
                if (this.Contour.Points[1].notEqualByRounded(points[1]))
                {
                    points.Reverse(1, points.Count - 1);
                }
            }
            // This also runs for empty lists, where assigning an empty list sets the stored
            // contour points to null.
            contourPlate.Contour.Points = points;
            ret.Add(contour, this.Contour.Compare(contourPlate.Contour));
            return ret;
            
        }





    }
}
