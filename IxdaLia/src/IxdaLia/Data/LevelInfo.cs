using UnityEngine;

using Mimeria.Terrain;
using DaldeVel.Manager;

namespace IxdaLia.Data {
    public class LevelInfo : DataObject {
        /// <summary>
        /// O id do mundo ao qual ela pertece.
        /// </summary>
        public int worldId;

        /// <summary>
        /// O número da fase (se for 0, é o tutorial dela).
        /// </summary>
        public int levelId;

        public Vector2[] hillpoints;

        public Rect bounds;

        /// <summary>
        /// A curva do terreno.
        /// </summary>
        public Curve curve;

        /// <summary>
        /// A posição do ponto inicial.
        /// </summary>
        public float startDistance;

        /// <summary>
        /// A posição do ponto final.
        /// </summary>
        public float endDistance;

        public Spawnpoint[] spawnpoints2;

        /// <summary>
        /// As listas de spawnpoints.
        /// </summary>
        public Spawnpoint[] spawnpoints {
            // Never returns null. A missing serialized array is replaced by an empty one, and that
            // empty array is cached.
            get { return spawnpoints2 ?? (spawnpoints2 = new Spawnpoint[0]); }
            // Assigning null also stores an empty array.
            set { spawnpoints2 = value ?? new Spawnpoint[0]; }
        }

        /// <summary>
        /// Os pontos onde surgem as mensagens de tutorial (dependendo da condição de vitória).
        /// </summary>
        public TutorialMarker[] tutorialMarkers;

        /// <summary>
        /// A condição de vitória da fase.
        /// </summary>
        public VictoryCondition victoryCondition;

        /// <summary>
        /// Os tempos para ganhar estrelas.
        /// </summary>
        public StarTimes starTimes;

        /// <summary>
        /// The tutorial (levelId 0) is always unlocked, and in debug every level is unlocked. Other
        /// levels depend on the saved unlock state.
        /// </summary>
        public bool IsUnlocked {
            get { return DebugUtil.isDebug || levelId == 0 || DaldeVelLoadSaveManager.Singleton.IsLevelUnlocked(worldId, levelId); }
        }

        /// <summary>
        /// All levels of one world share this path; worldId 2 gives "Data/world-2".
        /// </summary>
        public override string path {
            get { return "Data/world-" + worldId; }
        }
    }
}
