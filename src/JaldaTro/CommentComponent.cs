/*
 * Holds a free-text note on a GameObject; it has no behaviour.
 */
using UnityEngine;

namespace JaldaTro
{
    public class CommentComponent : MonoBehaviour
    {
        public string comment = "Write a comment here";
    }
}
