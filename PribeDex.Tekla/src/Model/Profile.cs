/*
 * Wraps a DObject that holds one profile string under a single DGuidProp key. Compare adds an
 * exact comparison of that string, read through a Profile view of the other object, to the
 * existence comparison of both.
 */
namespace PribeDex.Tekla.Model
{
    public class Profile : DObject
    {
        public static DGuidProp profileString = new DGuidProp("{FEC6517A-63B7-4B98-92B4-96448396E410}", "ProfileString");
        public string ProfileString { get { return (string)this[profileString]; } set { this[profileString] = value; } }

        public Profile(DObject other)
            : base(other)
        { }
        public Profile(IRepository repository)
            : base(repository)
        { }

        //*= Operator implementations --- BEGIN
        public override DComparison Compare(DObject other)
        {
            DComparison result = DObject.CompareExistence(this, other);
            Profile typedOther = new Profile(other);
            result.Add(profileString, new DComparison(ProfileString, typedOther.ProfileString));
            return result;
        }
        //*= Operator implementations --- END
    }
}
