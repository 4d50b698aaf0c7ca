/*
 * A MonoBehaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class SelectLevelShopButtonBehaviour : MonoBehaviour
{
	private void Start()
	{}

	private void Update()
	{}
}
