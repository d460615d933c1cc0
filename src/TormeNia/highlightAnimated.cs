/*
 * Sets a "_Highlighted" float on this object's own material to 1 while the mouse is over its
 * collider and back to 0 when it leaves.
 */
using UnityEngine;

namespace TormeNia
{
    public class highlightAnimated : MonoBehaviour
    {
        Material mat;

        // Start is called before the first frame update
        void Start()
        {
            // Reading .material gives this renderer its own material instance, so the highlight
            // only affects this object.
            mat = GetComponent<Renderer>().material;
        }

        /// <summary>
        /// Unity calls the mouse callbacks only for objects that have a collider.
        /// </summary>
        private void OnMouseEnter()
        {
            switchhighlighted(true);
        }

        private void OnMouseExit()
        {
            switchhighlighted(false);
        }

        private void switchhighlighted(bool highlighted)
        {
            if (highlighted == true)
            {
                mat.SetFloat("_Highlighted", 1);
            }
            else
                mat.SetFloat("_Highlighted", 0);
        }
    }
}
