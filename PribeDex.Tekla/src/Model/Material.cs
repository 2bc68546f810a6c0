/*
 * Wraps a DObject that holds a single material string under one DGuidProp key. Compare adds that
 * string to the existence comparison of the two objects, compared as is with no rounding or
 * normalization.
 */
namespace PribeDex.Tekla.Model
{
    public class Material : DObject
    {
        public static DGuidProp materialString = new DGuidProp("{55ED3CE8-7CCA-4BFB-B1B9-92A287AE1635}", "MaterialString");
        public string MaterialString { get { return (string)this[materialString]; } set { this[materialString] = value; } }

        public Material(DObject other)
            : base(other)
        { }
        public Material(IRepository repository)
            : base(repository)
        { }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            DComparison result = DObject.CompareExistence(this, other);
            // The other object is viewed as a Material so that its string is read under the same
            // key.
            Material typedOther = new Material(other);
            result.Add(materialString, new DComparison(MaterialString, typedOther.MaterialString));
            return result;
        }
        //*= Operator implementations --- END
    }
}
