using System;

using IxdaLia.Game.Caroneiros;

namespace IxdaLia.Data {
    /// <summary>
    /// Uma condição de vitória.
    /// </summary>
    [Serializable]
    public sealed class VictoryCondition {
        /// <summary>
        /// O tipo de condição de vitória.
        /// </summary>
        public VictoryConditionType type;

        /// <summary>
        /// O parâmetro que varia com o tipo de condição de vitória.
        /// </summary>
        public string parameter;

        /// <summary>
        /// Retorna o parâmetro como float.
        /// </summary>
        public float AsFloat {
            get {
                float f;
                // A null or unparsable parameter yields 0. Parsing uses the current culture, so
                // "1.5" can fail where the decimal separator is a comma.
                return float.TryParse(parameter, out f) ? f : 0;
            }
            // Written with the current culture, the same culture the getter parses with.
            set { parameter = value.ToString(); }
        }

        /// <summary>
        /// Retorna o parâmetro como int.
        /// </summary>
        public int AsInt {
            get {
                int i;
                return int.TryParse(parameter, out i) ? i : 0;
            }
            set { parameter = value.ToString(); }
        }

        /// <summary>
        /// Retorna o parâmetro como um tipo de caroneiro.
        /// </summary>
        public CaroneiroType AsCaroneiroType {
            get {
                try {
                    // The match ignores case. An unknown name, or a null parameter
                    // (ArgumentNullException derives from ArgumentException), falls back to
                    // SCIENTIST.
                    return (CaroneiroType) Enum.Parse(typeof(CaroneiroType), parameter, true);
                } catch(ArgumentException) {
                    return CaroneiroType.SCIENTIST;
                }
            }

            set { parameter = value.ToString(); }
        }
    }
}
