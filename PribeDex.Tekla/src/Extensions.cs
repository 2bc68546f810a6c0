namespace PribeDex.Tekla
{
    using System.Collections.Generic;
    using global::Tekla.Structures;

    using M = Model;
    using MP = Model.Position;
    using TSP = global::Tekla.Structures.Model.Position;

    /// <summary>
    /// Extension methods that translate identifiers and positioning enums between the Tekla
    /// Structures Open API and the PribeDex model layer, in both directions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Adding a pair here updates both directions, because the inverse is derived from this
        /// table.
        /// </summary>
        private static Dictionary<TSP.DepthEnum, MP.DepthEnum> depthMap = new Dictionary<TSP.DepthEnum, MP.DepthEnum>(){
            { TSP.DepthEnum.FRONT, MP.DepthEnum.FRONT },
            { TSP.DepthEnum.BEHIND, MP.DepthEnum.BEHIND },
            { TSP.DepthEnum.MIDDLE, MP.DepthEnum.MIDDLE }
        };

        private static Dictionary<TSP.PlaneEnum, MP.PlaneEnum> planeMap = new Dictionary<TSP.PlaneEnum, MP.PlaneEnum>(){
            { TSP.PlaneEnum.LEFT, MP.PlaneEnum.LEFT },
            { TSP.PlaneEnum.MIDDLE, MP.PlaneEnum.MIDDLE },
            { TSP.PlaneEnum.RIGHT, MP.PlaneEnum.RIGHT }
        };

        private static Dictionary<TSP.RotationEnum, MP.RotationEnum> rotationMap = new Dictionary<TSP.RotationEnum, MP.RotationEnum>(){
            { TSP.RotationEnum.BACK, MP.RotationEnum.BACK },
            { TSP.RotationEnum.FRONT, MP.RotationEnum.FRONT },
            { TSP.RotationEnum.TOP, MP.RotationEnum.TOP },
            { TSP.RotationEnum.BELOW, MP.RotationEnum.BELOW }
        };

        /// <summary>
        /// Filled in the static constructor from depthMap; it must stay declared before that
        /// constructor runs, which field initialisers guarantee.
        /// </summary>
        private static Dictionary<MP.DepthEnum, TSP.DepthEnum> depthMapInverse = new Dictionary<MP.DepthEnum, TSP.DepthEnum>();

        private static Dictionary<MP.PlaneEnum, TSP.PlaneEnum> planeMapInverse = new Dictionary<MP.PlaneEnum, TSP.PlaneEnum>();

        private static Dictionary<MP.RotationEnum, TSP.RotationEnum> rotationMapInverse = new Dictionary<MP.RotationEnum, TSP.RotationEnum>();
        /// <summary>
        /// Builds each inverse map by swapping keys and values, so the inverses always match the
        /// forward tables; if two forward keys shared a value, the later one would win.
        /// </summary>
        static Extensions()
        {
            foreach (var item in depthMap)
            {
                depthMapInverse[item.Value] = item.Key;
            }
            foreach (var item in planeMap)
            {
                planeMapInverse[item.Value] = item.Key;
            }
            foreach (var item in rotationMap)
            {
                rotationMapInverse[item.Value] = item.Key;
            }
        }


        /// <summary>
        /// Convert Tekla Structures Identifier to PribeDex.Tekla.Model.Identifier
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        public static M.Identifier Convert(this Identifier identifier, IRepository repository)
        {
            // Copies both the numeric ID and the GUID and binds the result to the given
            // repository.
            return new M.Identifier(repository) { Id = identifier.ID, Guid = identifier.GUID };
        }


        /// <summary>
        /// Convert PribeDex.Tekla.Model.Identifier to Tekla Structures Identifier
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public static Identifier Convert(this M.Identifier identifier)
        {
            // Only the numeric ID is copied; the Guid and repository are dropped, so the Tekla
            // identifier is resolved by ID alone.
            return new Identifier { ID = identifier.Id };
        }


        /// <summary>
        /// Convert PribeDex.Tekla.Model.Position.DepthEnum to Tekla.Structures.Model.Position.DepthEnum
        /// </summary>
        /// <param name="depth"></param>
        /// <returns></returns>
        public static TSP.DepthEnum Convert(this MP.DepthEnum depth)
        {
            if (depthMapInverse.ContainsKey(depth))
                return depthMapInverse[depth];
            // Unknown model depths fall back to MIDDLE, which means a -1 produced by the reverse
            // conversion round-trips to MIDDLE.
            return TSP.DepthEnum.MIDDLE;
        }


        /// <summary>
        /// Convert Tekla Structures DepthEnum to PribeDex.Tekla.Model.Position.DepthEnum
        /// </summary>
        /// <param name="depth"></param>
        /// <returns></returns>
        public static MP.DepthEnum Convert(this TSP.DepthEnum depth)
        {
            if (depthMap.ContainsKey(depth))
                return depthMap[depth];
            // An unmapped Tekla value becomes -1 cast to the model enum, not a named member, so
            // callers must check for it; the model-to-Tekla direction instead falls back to a real
            // default.
            return (MP.DepthEnum)(-1);
        }


        /// <summary>
        /// Convert PribeDex.Tekla.Model.Position.PlaneEnum to Tekla.Structures.Model.Position.PlaneEnum
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static TSP.PlaneEnum Convert(this MP.PlaneEnum plane)
        {
            if (planeMapInverse.ContainsKey(plane))
                return planeMapInverse[plane];
            return TSP.PlaneEnum.MIDDLE;
        }


        /// <summary>
        /// Convert Tekla Structures PlaneEnum to PribeDex.Tekla.Model.Position.PlaneEnum
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static MP.PlaneEnum Convert(this TSP.PlaneEnum plane)
        {
            if (planeMap.ContainsKey(plane))
                return planeMap[plane];
            return (MP.PlaneEnum)(-1);
        }



        /// <summary>
        /// Convert PribeDex.Tekla.Model.Position.RotationEnum to Tekla.Structures.Model.Position.RotationEnum
        /// </summary>
        /// <param name="rot"></param>
        /// <returns></returns>
        public static TSP.RotationEnum Convert(this MP.RotationEnum rot)
        {
            if (rotationMapInverse.ContainsKey(rot))
                return rotationMapInverse[rot];
            // Model rotations with no Tekla counterpart become TOP, so an unknown value is
            // silently placed rather than rejected.
            return TSP.RotationEnum.TOP;
        }


        /// <summary>
        /// Convert Tekla Structures RotationEnum to PribeDex.Tekla.Model.Position.RotationEnum
        /// </summary>
        /// <param name="rot"></param>
        /// <returns></returns>
        public static MP.RotationEnum Convert(this TSP.RotationEnum rot)
        {
            if (rotationMap.ContainsKey(rot))
                return rotationMap[rot];
            return (MP.RotationEnum)(-1);
        }
    }
}
