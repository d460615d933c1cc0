/*
 * Holds seven fixed opaque colours and, when ChangeColor is called with an index, paints the
 * attached camera's background with the matching one.
 */
using UnityEngine;

public class ChangeBackground : MonoBehaviour
{
    Color32 yellow, pink, purple, blue, green, pastelpink, pastelblue;
    Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        // The Camera is looked up on this same GameObject, so the object needs a Camera component,
        // and ChangeColor only works once Start has run.
        cam = GetComponent<Camera>();
        yellow = new Color32(212, 170, 81, 255);
        pink = new Color32(218, 86, 105, 255);
        purple = new Color32(77, 29, 84, 255);
        blue = new Color32(22, 173, 212, 255);
        green = new Color32(55, 225, 204, 255);
        pastelpink = new Color32(246, 193, 238, 255);
        pastelblue = new Color32(180, 203, 204, 255);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeColor(int i)
    {
        // The index picks a colour in field order, so 0 gives yellow, 3 gives blue and 6 gives
        // pastelblue. Any value outside 0 to 6 matches no case and leaves the background as it is.
        switch (i)
        {
            case (0):
                cam.backgroundColor = yellow;
                break;
            case (1):
                cam.backgroundColor = pink;
                break;
            case (2):
                cam.backgroundColor = purple;
                break;
            case (3):
                cam.backgroundColor = blue;
                break;
            case (4):
                cam.backgroundColor = green;
                break;
            case (5):
                cam.backgroundColor = pastelpink;
                break;
            case (6):
                cam.backgroundColor = pastelblue;
                break;
        }
    }
}
