/*
 * Abstract base for ScriptableObject data assets; each one gives a path and can override Unity
 * lifecycle hooks.
 */
using UnityEngine;

namespace IxdaLia.Data {
    public abstract class DataObject : ScriptableObject {
        public abstract string path { get; }

        public virtual void OnEnable() { }

        public virtual void OnDisable() { }

        public virtual void OnDestroy() { }
    }
}
