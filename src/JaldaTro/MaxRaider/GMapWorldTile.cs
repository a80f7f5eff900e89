/*
 * Scene component that links a spawned tile object back to its data.
 */
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    public class GMapWorldTile : MonoBehaviour
    {
        public GMapTileData tileData;
        public MeshRenderer meshRenderer;
    }
}
