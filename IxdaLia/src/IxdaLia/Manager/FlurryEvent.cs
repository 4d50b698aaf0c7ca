/*
 * Wraps a named event and forwards it to the BHFlurry singleton, either bare or with parameters
 * turned into a string dictionary; a subclass can override isTimed to flag the event as timed.
 */
using UnityEngine;


using System.Collections.Generic;

namespace IxdaLia.Manager
{
    public class FlurryEvent
    {
        public struct Param
        {
            public readonly string key;
            public readonly object value;

            public Param(string key, object value)
            {
                this.key    = key;
                this.value  = value;
            }
        }

        internal string     name;
        internal FlurryEvent(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Defaults to untimed; both LogEvent overloads pass this value along.
        /// </summary>
        internal virtual bool isTimed
        {
            get
            {
                return false;
            }
        }

        public void LogEvent()
        {
            // Sends null rather than an empty dictionary when there are no parameters.
            DaldeVel.BHFlurry.Singleton.LogEvent(name, isTimed, null);
        }

        public void LogEvent(params Param[] parameters)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            foreach(Param param in parameters)
            {
                // A duplicate key throws in Dictionary.Add, and a null value throws on ToString. A
                // call with zero parameters still sends an empty dictionary, not null.
                dictionary.Add(param.key, param.value.ToString());
            }

            DaldeVel.BHFlurry.Singleton.LogEvent(name, isTimed, dictionary);
        }
    }
}
