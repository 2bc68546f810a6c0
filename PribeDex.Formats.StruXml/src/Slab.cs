/*
 * Wraps a slab element whose geometry lives in a nested slab_part object, recognized only by that
 * key. Type maps the type text to Plate, Wall or Unknown. Compare adds the recursive SlabPart
 * comparison and the type to the existence result.
 */
namespace PribeDex.Formats.StruXml
{
    public class Slab : Entity
    {
        public enum SlabTypes
        {
            Unknown,
            Plate,
            Wall,
        }
        public static readonly DStringProp slabPart = "slab_part";
        public static readonly DStringProp name = "name";
        public static readonly DStringProp type = "type";

        private const string typePlate = "plate";
        private const string typeWall = "wall";

        public SlabPart SlabPart
        {
            get { return new SlabPart(this[slabPart]); }
        }

        public SlabTypes Type
        {
            get
            {
                // The text is lowercased first, so "Wall" and "WALL" give Wall; null or any other
                // value gives Unknown.
                string typestr = (string)this[type];
                if (typestr != null)
                {
                    switch (typestr.ToLowerInvariant())
                    {
                        case typePlate:
                            {
                                return SlabTypes.Plate;
                            }
                        case typeWall:
                            {
                                return SlabTypes.Wall;
                            }
                    }
                }
                return SlabTypes.Unknown;
            }
        }

        public string Name
        {
            get { return (string)this[name]; }
        }

        public Slab(DObject other) : base(other) { }

        public static bool IsIt(DObject obj)
        {
            return obj[slabPart].IsValid;
        }

        public override DComparison Compare(DObject other)
        {
            DComparison comparison = DObject.CompareExistence(this, other);
            // Name is readable but not part of the comparison.
            Slab slab = new Slab(other);

            // SlabPart.Compare brings in contours, maximum thickness, alignment and offset.
            comparison.Add(slabPart, SlabPart.Compare(slab.SlabPart));
            comparison.Add(type, new DComparison(Type, slab.Type));

            return comparison;
        }
    }
}
