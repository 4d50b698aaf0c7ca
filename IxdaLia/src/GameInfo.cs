/*
 * Holds the world list and clothing name arrays for each gender as a ScriptableObject asset.
 * GetChest and GetLegs choose the boy or girl array by the current character's IsBoy and return
 * the name at the given row.
 */
using UnityEngine;

using IxdaLia.Data;
using IxdaLia.Manager;

public class GameInfo : ScriptableObject {
    public WorldInfo[] worlds;

    public string[] boyChestClothes;
    public string[] boyLegsClothes;
    public string[] girlChestClothes;
    public string[] girlLegsClothes;

    /// <summary>
    /// A row outside the chosen array throws IndexOutOfRangeException.
    /// </summary>
    public string GetChest(int row) {
        if(GameManager.Character.IsBoy) {
            return boyChestClothes[row];
        } else {
            return girlChestClothes[row];
        }
    }

    public string GetLegs(int row) {
        if(GameManager.Character.IsBoy) {
            return boyLegsClothes[row];
        } else {
            return girlLegsClothes[row];
        }
    }
}
