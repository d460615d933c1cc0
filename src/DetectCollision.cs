/*
 * Tracks whether this object is touching another collider and tints its material while it is, so
 * CreateObject can refuse to drop an overlapping object. The collision callbacks change the flag
 * and the material only while the component is active and enabled.
 */
using UnityEngine;

public class DetectCollision : MonoBehaviour
{
    /// <summary>
    /// When the component is disabled, the callbacks skip their work, so this flag keeps whatever
    /// value it last had.
    /// </summary>
    bool colliding;
    // Start is called before the first frame update
    void Start()
    {
        colliding = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool isColliding()
    {
        return colliding;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Unity sends collision messages even to disabled scripts, so this check is the only thing
        // that keeps a placed object from reacting.
        if(isActiveAndEnabled)
        {
            colliding = true;
            Renderer rend = GetComponent<Renderer>();
            // Reading .material gives this renderer its own material instance, so only this object
            // turns red.
            rend.material.SetColor("_Color", Color.red);
            rend.material.SetFloat("_Amount", 0.5f);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (isActiveAndEnabled)
        {
            colliding = true;
            Renderer rend = GetComponent<Renderer>();
            rend.material.SetColor("_Color", Color.red);
            rend.material.SetFloat("_Amount", 0.5f);
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (isActiveAndEnabled)
        {
            colliding = false;
            Renderer rend = GetComponent<Renderer>();
            // Only _Amount is cleared here; _Color keeps the red set on contact.
            rend.material.SetFloat("_Amount", 0f);
        }
    }
}
