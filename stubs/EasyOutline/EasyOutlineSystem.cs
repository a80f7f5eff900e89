// Stand-in for the Easy Outline image effect: plain data on the camera (the renderers to outline and the colour); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class EasyOutlineSystem : MonoBehaviour
{
    public List<Renderer> rendererList = new List<Renderer>();
    public Color outlineColor = Color.white;
}
