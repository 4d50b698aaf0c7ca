using UnityEngine;

using IxdaLia.Game.Parallax;
using IxdaLia.Game.Terrain;
using IxdaLia.Game.Car;

using DaldeVel.Manager;

namespace IxdaLia.Data {
    public class WorldInfo : DataObject {
        public int worldId;

        public bool isComingSoon;

        public string imageName;
        public string lockHorizontalName;
        public string lockTransversalName;
        public string carName;
        public string carSprite;

        public string worldName;

        /// <summary>
        /// Quantas estrelas são necessárias para desbloquear o mundo.
        /// </summary>
        public int starsToUnlock;
       
        public string levelArchSprite;

        public LevelInfo[] levels;
        
        /// <summary>
        /// A gravidade no mundo.
        /// </summary>
        public float gravity;
        
        /// <summary>
        /// O carro.
        /// </summary>
        public CarBodyBehaviour carPrefab;
        
        /// <summary>
        /// A fumaça do carro.
        /// </summary>
        public ParticleEmitter carParticle;
        
        /// <summary>
        /// O plano de fundo.
        /// </summary>
        public ParallaxRoot background;
        
        /// <summary>
        /// A textura do terreno.
        /// </summary>
        public Texture2D terrainTex;
        
        /// <summary>
        /// Os tipos de caroneiro no mundo.
        /// </summary>
        public CaroneiroBehaviour[] caroneiros;

        /// <summary>
        /// Bloco de moedas do mundo.
        /// </summary>
        public CoinBlockBehaviour[] coinBlocks;
        
        /// <summary>
        /// Os elementos de cenário do mundo (tipo o buraco do mundo 2).
        /// </summary>
        public RoadElementBehaviour[] roadElements;

        /// <summary>
        /// Worlds sit directly under "Data", while their levels use "Data/world-&lt;id&gt;".
        /// </summary>
        public override string path {
            get { return "Data"; }
        }

        /// <summary>
        /// Builds the key "worlds.&lt;worldName&gt;" before localizing it; worldName "desert" gives
        /// "worlds.desert".
        /// </summary>
        public string GetWorldName() {
            return string.Format("worlds.{0}", worldName).Localize();
        }

        /// <summary>
        /// World 0 is always unlocked, as is every world in debug. starsToUnlock is not checked
        /// here, only the saved unlock state.
        /// </summary>
        public bool IsUnlocked {
            get { return DebugUtil.isDebug || worldId == 0 || DaldeVelLoadSaveManager.Singleton.IsWorldUnlocked(worldId); }
        }
    }
}
