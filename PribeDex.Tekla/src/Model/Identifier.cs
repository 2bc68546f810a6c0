using System;

namespace PribeDex.Tekla.Model
{
    /// <summary>
    /// Identifies a model object by both a numeric id and a GUID.
    /// </summary>
    public class Identifier : DObject
    {
        public static DGuidProp id = new DGuidProp("{E42B9C28-4FCD-4865-9384-957CB165F4BB}", "Id");
        public static DGuidProp guid = new DGuidProp("{82E7A185-8C6F-4764-922A-D80DAF22D1B7}", "Guid");

        /// <summary>
        /// Gets or sets for the model id.
        /// </summary>
        public int Id { get { return (int)this[id]; } set { this[id] = value; } }
        /// <summary>
        /// Gets or sets for the model guid.
        /// </summary>
        public Guid Guid { get { return (Guid)this[guid]; } set { this[guid] = value; } }

        public Identifier(DObject other)
            : base(other)
        { }
        public Identifier(IRepository repository)
            : base(repository)
        { }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            // Id and GUID are compared separately, so either one changing is reported on its own.
            DComparison result = DObject.CompareExistence(this, other);
            Identifier typedOther = new Identifier(other);
            result.Add(id, new DComparison(Id, typedOther.Id));
            result.Add(guid, new DComparison(Guid, typedOther.Guid));
            return result;
        }
        //*= Operator implementations --- END
    }
}
