using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// The characters inside, driver first; the driver's faction decides friend or enemy.
    /// </summary>
    public class Vehicle : MonoBehaviour
    {
        public List<GameObject> characters = new List<GameObject>();
    }
}
