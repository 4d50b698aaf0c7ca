using System;
using IxdaLia.Game.Caroneiros;

namespace IxdaLia.Data {
    /// <summary>
    /// How likely a spawnpoint is to spawn one kind of hiker.
    /// </summary>
    [Serializable]
    public sealed class CaroneiroChance {
        public CaroneiroType type;

        /// <summary>
        /// Weight of this hiker, drawn against the spawnpoint's nothing and coin weights and the
        /// other hikers' weights.
        /// </summary>
        public int realChance;
    }
}
