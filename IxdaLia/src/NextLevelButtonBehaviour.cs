/*
 * When clicked, loads the upgrades scene, passing false.
 */
using IxdaLia.Manager;
using UnityEngine;

public class NextLevelButtonBehaviour : MonoBehaviour
{
    void OnClick()
    {
        GameManager.LoadUpgradesScene(false);
    }
}
