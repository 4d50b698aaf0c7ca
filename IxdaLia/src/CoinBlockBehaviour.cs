/*
 * A group of coins, held as child objects, that lifts each coin onto the terrain and destroys
 * itself once every coin child is gone.
 */
using IxdaLia.Game.Terrain;
using UnityEngine;

public class CoinBlockBehaviour : MonoBehaviour
{
    public void PositionCoins()
    {
        transform.Translate(0, 0, 0.5f);
        foreach(CoinBehaviour c in GetComponentsInChildren<CoinBehaviour>())
        {
            float height = TerrainBehaviour.Current.GetHeight(c.transform.position.x);
            // Each coin's own height is used as an offset above the terrain at its x. AdjustHeight
            // then makes sure the coin clears the terrain by at least 0.5.
            c.transform.Translate(0, height, 0, Space.World);
            c.AdjustHeight();
        }
    }

    void LateUpdate()
    {
        if(transform.GetChildCount() <= 0)
        {
            Destroy(gameObject);
        }
    }
}
