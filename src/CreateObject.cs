/*
 * Lets the user pick a prefab from one of four lists, carry it under the mouse and drop it into
 * the scene with a left click. A SetObject method instantiates the chosen prefab where a
 * straight-down ray from (0,20,0) hits the Ground or Water layer. Each frame, Update then moves
 * the held object to the point where the mouse ray hits that layer and turns it to face the camera
 * horizontally. A click drops the object under ObjHolder if its DetectCollision reports no
 * overlap, or destroys it if the mouse ray misses the layer. With nothing held, a click on the
 * Objects layer picks up an already placed object again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateObject : MonoBehaviour
{
    bool placingObject;
    /// <summary>
    /// The object currently held. Null means nothing is held, and Update then listens for pickup
    /// clicks instead.
    /// </summary>
    GameObject obj;
    Camera cam;
    public List<GameObject> GrassObjects = new List<GameObject>();
    public List<GameObject> WaterObjects = new List<GameObject>();
    public List<GameObject> GardenObjects = new List<GameObject>();
    public List<GameObject> WaterGroundObjects = new List<GameObject>();
    public Transform ObjHolder;
    /// <summary>
    /// Chooses which layer the held object follows: true means the Water layer, false means the
    /// Ground layer.
    /// </summary>
    bool water;
    // Start is called before the first frame update
    void Start()
    {
        obj = null;
        cam = Camera.main;
        water = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(obj != null)
        {
            //Change Object rotation
            Vector3 pos = cam.transform.position;
            // Copying the object's own height into the target keeps LookAt from tilting it, so it
            // only turns about the vertical axis.
            pos.y = obj.transform.position.y;
            obj.transform.LookAt(pos);
            if(water == true)
            {
                //Set float object position following mouse
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                int layerMask = LayerMask.GetMask("Water");
                // Only hits on the Water layer within 100 units count. A miss leaves the object
                // where it last was.
                if (Physics.Raycast(ray, out hit, 100, layerMask))
                {
                    obj.transform.position = hit.point;
                    // Every held prefab needs a DetectCollision; otherwise GetComponent returns
                    // null and this line throws. Clicking while overlapping does nothing, and the
                    // object stays held.
                    if (Input.GetMouseButtonDown(0) && obj.GetComponent<DetectCollision>().isColliding() == false)
                    {
                        obj.transform.parent = ObjHolder;
                        // Disabling DetectCollision stops its collision callbacks from changing
                        // the flag or tint while the object sits placed.
                        obj.GetComponent<DetectCollision>().enabled = false;
                        obj = null;
                    }
                }
                else
                {
                    // Clicking while the mouse points off the layer discards the held object
                    // instead of placing it.
                    if (Input.GetMouseButtonDown(0))
                    {
                        Destroy(obj);
                        obj = null;
                    }
                
                }
            }
            else
            {
                //Set static object position following mouse
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                
                int layerMask = LayerMask.GetMask("Ground");
                if (Physics.Raycast(ray, out hit, 100, layerMask))
                {
                    obj.transform.position = hit.point;
                    if (Input.GetMouseButtonDown(0) && obj.GetComponent<DetectCollision>().isColliding() == false)
                    {
                        obj.transform.parent = ObjHolder;
                        obj.GetComponent<DetectCollision>().enabled = false;
                        obj = null;
                    }
                }
                else
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        Destroy(obj);
                        obj = null;
                    }
                
                }
            }
            

        }
        else
        {
            // A pickup needs a fresh click on an object in the Objects layer. Because obj is set
            // here, the placement branches only begin on the next frame.
            if(Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                int layerMask = LayerMask.GetMask("Objects");
                if (Physics.Raycast(ray, out hit, 100, layerMask))
                {
                    // hit.transform is the transform of the collider that was hit. Re-enabling its
                    // DetectCollision resumes the overlap checks while it is carried again.
                    obj = hit.transform.gameObject;
                    obj.GetComponent<DetectCollision>().enabled = true;
                    // Objects tagged "Floaty" follow the Water layer; all others follow the Ground
                    // layer.
                    if (obj.tag == "Floaty")
                    {
                        water = true;
                    }
                    else
                        water = false;
                }
            }
        }
    }
    
    /// <summary>
    /// i must be a valid index into GrassObjects, or the list access throws. The ray starts at
    /// height 20 and is 100 long, so it reaches down to -80. If it misses the Ground layer, the
    /// object spawns at the origin.
    /// </summary>
    public void SetObjectGrass(int i)
    {
        //Clone new object spawning on raycast of ground
        Vector3 worldPos = new Vector3(0, 0, 0);
        Ray ray = new Ray(new Vector3(0, 20, 0), new Vector3(0,-1, 0));
        RaycastHit hit;
        int layerMask = LayerMask.GetMask("Ground");
        if (Physics.Raycast(ray, out hit, 100, layerMask))
        {
            worldPos = hit.point;
        }
        // Only one object is held at a time, so an unplaced previous pick is destroyed before the
        // new clone replaces it.
        if (obj != null)
            Destroy(obj);
        obj = Instantiate(GrassObjects[i], worldPos, Quaternion.identity);
        water = false;
    }

    /// <summary>
    /// Same as SetObjectGrass, but it casts against the Water layer and sets water so that Update
    /// keeps the object on the water surface.
    /// </summary>
    public void SetObjectWater(int i)
    {
        //Clone new object spawning on raycast of water
        Vector3 worldPos = new Vector3(0, 0, 0);
        Ray ray = new Ray(new Vector3(0, 20, 0), new Vector3(0, -1, 0));
        RaycastHit hit;
        int layerMask = LayerMask.GetMask("Water");
        if (Physics.Raycast(ray, out hit, 100, layerMask))
        {
            worldPos = hit.point;
        }
        if (obj != null)
            Destroy(obj);
        obj = Instantiate(WaterObjects[i], worldPos, Quaternion.identity);
        water = true;
    }

    /// <summary>
    /// Uses the Ground layer like the grass list, so these prefabs follow the ground rather than
    /// the water surface.
    /// </summary>
    public void SetObjectWaterBottom(int i)
    {
        //Clone new object spawning on raycast of ground
        Vector3 worldPos = new Vector3(0, 0, 0);
        Ray ray = new Ray(new Vector3(0, 20, 0), new Vector3(0, -1, 0));
        RaycastHit hit;
        int layerMask = LayerMask.GetMask("Ground");
        if (Physics.Raycast(ray, out hit, 100, layerMask))
        {
            worldPos = hit.point;
        }
        if (obj != null)
            Destroy(obj);
        obj = Instantiate(WaterGroundObjects[i], worldPos, Quaternion.identity);
        water = false;
    }

    /// <summary>
    /// Same as SetObjectGrass, with prefabs taken from GardenObjects.
    /// </summary>
    public void SetObjectGarden(int i)
    {
        //Clone new object spawning on raycast of ground
        Vector3 worldPos = new Vector3(0, 0, 0);
        Ray ray = new Ray(new Vector3(0, 20, 0), new Vector3(0, -1, 0));
        RaycastHit hit;
        int layerMask = LayerMask.GetMask("Ground");
        if (Physics.Raycast(ray, out hit, 100, layerMask))
        {
            worldPos = hit.point;
        }
        if (obj != null)
            Destroy(obj);
        obj = Instantiate(GardenObjects[i], worldPos, Quaternion.identity);
        water = false;
    }
}
