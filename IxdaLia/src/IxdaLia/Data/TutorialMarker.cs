using UnityEngine;
using System;

namespace IxdaLia.Data {
    using GUI.Game;

    /// <summary>
    /// Um ponto onde é mostrada uma mensagem de tutorial.
    /// </summary>
    [Serializable]
    public sealed class TutorialMarker {
        /// <summary>
        /// Posição no horizonte.
        /// </summary>
        public float position;

        /// <summary>
        /// Tipo de mensagem.
        /// </summary>
        public TouchTutorialType type;

        /// <summary>
        /// Se ele está ativado.
        /// </summary>
        public bool enable;

        /// <summary>
        /// Cria um novo tutorial marker.
        /// </summary>
        /// <param name="p">A posição.</param>
        public TutorialMarker(float p) {
            // Only the position is set. Type keeps its enum default and enable stays false, so a
            // new marker starts disabled.
            position = p;
        }
    }
}
