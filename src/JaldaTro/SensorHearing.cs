/*
 * Tracks the SoundEmitter components on objects inside this object's trigger. They are added on
 * enter, removed on exit, and destroyed ones are dropped in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using SensorToolkit;

namespace JaldaTro
{
    public class SensorHearing : MonoBehaviour
    {
        public List<SoundEmitter> sounds = new List<SoundEmitter>();

        public void OnTriggerEnter(Collider co)
        {
            SoundEmitter sound = co.gameObject.GetComponent<SoundEmitter>();
            if(sound != null)
            {
                // An emitter that enters twice without exiting is listed twice; each exit removes
                // one copy.
                sounds.Add(sound);
            }
        }

        public void OnTriggerExit(Collider co)
        {
            SoundEmitter sound = co.gameObject.GetComponent<SoundEmitter>();
            if (sound != null)
            {
                sounds.Remove(sound);
            }
        }

        public void Update()
        {
            for (int i = 0; i < sounds.Count; i++)
            {
                // Unity's == null is true for destroyed emitters, which never raise an exit.
                if(sounds[i] == null)
                {
                    sounds.Remove(sounds[i]);
                }
            }
        }
    }
}
