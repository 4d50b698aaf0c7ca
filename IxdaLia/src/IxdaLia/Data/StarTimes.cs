using UnityEngine;
using System;

namespace IxdaLia.Data {
    /// <summary>
    /// Os tempos para se ganhar uma estrela.
    /// </summary>
    [Serializable]
    public class StarTimes {
        /// <summary>
        /// Se as estrelas levam em consideração tempo.
        /// </summary>
        public bool useTimes;
        
        /// <summary>
        /// Tempo para ganhar a terceira estrela.
        /// </summary>
        public float time1;

        /// <summary>
        /// Tempo para ganhar a segunda estrela.
        /// </summary>
        public float time2;

        /// <summary>
        /// Tempo para ganhar a primeira estrela.
        /// </summary>
        public float time3;

        /// <summary>
        /// Retorna quantas estrelas o tempo garante.
        /// </summary>
        /// <param name="time">O tempo levado.</param>
        /// <returns>A quantidade de estrelas.</returns>
        public int GetStarCount(float time) {
            // time3 is the tightest limit and every comparison is strict. With 30/45/60, a time of
            // 40 gives 2 stars and 60 or more gives 0. useTimes is not checked here.
            return time < time3 ? 3 : (time < time2 ? 2 : (time < time1 ? 1 : 0));
        }

        /// <summary>
        /// Organiza os tempos.
        /// </summary>
        public void Organize() {
            // Sorts so that time3 <= time2 <= time1, the order GetStarCount relies on.
            var times = new [] { time1, time2, time3 };
            Array.Sort(times);
            time3 = times[0];
            time2 = times[1];
            time1 = times[2];
        }
    }
}
