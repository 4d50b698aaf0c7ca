/*
 * Keeps the character type and the chosen chest and legs indices. The constructor reads them from
 * LoadSaveManager under fixed keys, with boy and 0 as defaults. Save writes all three back.
 */
using UnityEngine;

using IxdaLia.Manager;

namespace IxdaLia.Data {
    public class CharacterData {
        const string TYPE = "game.character.type";
        const string CHEST = "game.character.chest";
        const string LEGS = "game.character.legs";

        public CharacterData() {
            Type = LoadSaveManager.GetOrDefault(TYPE, CharacterType.BOY);
            CurrentChest = LoadSaveManager.GetOrDefault(CHEST, 0);
            CurrentLegs = LoadSaveManager.GetOrDefault(LEGS, 0);
        }

        public CharacterType Type { get; set; }
        public int CurrentChest { get; set; }
        public int CurrentLegs { get; set; }

        public bool IsBoy { get { return Type == CharacterType.BOY; } }
        public bool IsGirl { get { return Type == CharacterType.GIRL; } }

        /// <summary>
        /// Property changes persist only after this call; it writes the same keys the constructor
        /// reads.
        /// </summary>
        public void Save() {
            LoadSaveManager.Set(TYPE, Type);
            LoadSaveManager.Set(CHEST, CurrentChest);
            LoadSaveManager.Set(LEGS, CurrentLegs);
        }

        /// <summary>
        /// Each known type maps to a car tint; any other value falls back to white.
        /// </summary>
        public Color GetCarColor() {
            switch(Type) {
            case CharacterType.BOY: return Color.cyan;
            case CharacterType.GIRL: return Color.magenta;
            default: return Color.white;
            }
        }
    }
}
