/*
 * On each enable, clears and restarts every ParticleSystem found on this object and its children.
 * When autoRemoveFx is set, it starts a Timer coroutine for removeTime that releases the object
 * back into the MOP2 pool named fxName, so fxName must match a pool registered in
 * MasterObjectPooler.
 */
using System.Collections.Generic;
using QFSW.MOP2;
using UnityEngine;

namespace JaldaTro
{
    public class FxController : MonoBehaviour
    {
        public bool autoRemoveFx = true;
        public string fxName = "";
        public float removeTime = 3f;

        void OnEnable()
        {
            List<ParticleSystem> particles = new List<ParticleSystem>();
            gameObject.GetComponentsInChildren(particles);
            ParticleSystem p = gameObject.GetComponent<ParticleSystem>();
            if (p != null)
                particles.Add(p);

            foreach (ParticleSystem ps in particles)
            {
                ps.Clear();
                ps.Play();
            }

            if (autoRemoveFx)
            {
                StartCoroutine(Timer.Start(removeTime, false, () =>
                {
                    MasterObjectPooler.Instance.GetPool(fxName).Release(gameObject);
                }));
            }
        }
    }
}
