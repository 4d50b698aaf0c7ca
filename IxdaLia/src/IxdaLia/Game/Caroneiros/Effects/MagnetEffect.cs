/*
 * Holds the magnet settings; while this is the current effect, CoinBehaviour reads range and
 * coinSpeed.
 */
using IxdaLia.Game.Car;
using IxdaLia.Util;
using UnityEngine;

namespace IxdaLia.Game.Caroneiros.Effects
{
    public class MagnetEffect : CaroneiroEffect
    {
        public float coinSpeed;
        public float range;
    }
}
