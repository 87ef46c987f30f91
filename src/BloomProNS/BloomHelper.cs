/*
 * Holds two helpers: Singleton creates its one instance of T on the first read of Instance and
 * returns that same object afterwards, and BloomHelperParams groups bloom settings whose Range
 * attributes bound the values Unity's inspector accepts.
 */
using System;
using UnityEngine;

namespace BloomProNS
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static T instance;

        protected Singleton()
        {
        }
        /// <summary>
        /// Compares by reference, so any equality operator that T overloads is ignored.
        /// </summary>
        static bool Compare<T>(T x, T y) where T : class
        {
            return object.ReferenceEquals(x, y);
        }
        public static T Instance
        {
            get
            {
                if (Compare(instance, null))
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }

    [Serializable()]
    public class BloomHelperParams
    {
        public EffectsQuality Quality;

        [Range(0.0f, 0.99f)]
        public float BloomThreshold = 0.8f;
        [Range(0.0f, 3.0f)]
        public float BloomIntensity = 1.5f;
        [Range(0.01f, 3.0f)]
        public float BloomSoftness = 0.5f;
    }
   
}
