using UnityEngine;

[System.Serializable]
public class SimpleGPUInstancingComponent
{
    public Renderer ObjectRenderer;
    public Color ObjectColor;
}

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public SimpleGPUInstancingComponent[] Objects;

    // Use this for initialization
	void Start ()
    {
        //LOOP THROUGH EVERY ITEM SENT TO THIS SCRIPT AND SET ITS COLOUR 
        //USING MATERIAL PROPERTY BLOCK
        MaterialPropertyBlock props = new MaterialPropertyBlock();
        // An unassigned or empty array leaves every renderer with its material's own colour.
        if (Objects != null && Objects.Length > 0)
        {
            for (int i = 0; i < Objects.Length; i++)
            {
                props.SetColor("_Color", Objects[i].ObjectColor);
                // Property blocks leave the shared material untouched, so per-object colours
                // create no material copies.
                Objects[i].ObjectRenderer.SetPropertyBlock(props);
            }
        }
    }
}
