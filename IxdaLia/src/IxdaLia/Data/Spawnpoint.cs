using UnityEngine;
using System;

namespace IxdaLia.Data {
    /// <summary>
    /// Um ponto no mapa onde coisas podem ser geradas.
    /// </summary>
    [Serializable]
    public sealed class Spawnpoint {
        /// <summary>
        /// Posição no horizonte.
        /// </summary>
        public float position;

        /// <summary>
        /// Chance total.
        /// </summary>
        public int totalChance;

        /// <summary>
        /// Chance de não gerar nada.
        /// </summary>
        public int nothingChance;

        /// <summary>
        /// Chance de gerar moedas.
        /// </summary>
        public int coinChance;

        /// <summary>
        /// Chance dos outros tipos de caroneiro.
        /// </summary>
        public CaroneiroChance[] caroneiroChances;

        /// <summary>
        /// Cria um novo spawnpoint.
        /// </summary>
        /// <param name="p">A posição.</param>
        public Spawnpoint(float p) {
            // Only the position is set. The chance fields stay zero and caroneiroChances stays
            // null until they are filled in.
            position = p;
        }
    }
}
