/*
 * Switches which container object is shown and which named terrain child inside it is active,
 * clearing placed objects when the choice really changes. Each container method hides the current
 * container and shows its own. It then activates the child with the remembered terrain name inside
 * the new container, so the terrain choice carries over. Each terrain method hides the current
 * terrain child, shows the child with its own name under the current container and records that
 * name for GetBiome and later container swaps. Placed objects are the children of the scene object
 * named "ObjectHolder".
 */
using UnityEngine;

public class ChangeFlask : MonoBehaviour
{
    public GameObject Petri;
    public GameObject Vial;
    public GameObject Bottle;
    public GameObject Dome;
    public GameObject Cube;
    /// <summary>
    /// Starts as Petri in Start, and every switch calls SetActive on it, so Petri must be assigned
    /// before any switch method runs.
    /// </summary>
    GameObject currentFlask;
    /// <summary>
    /// Null until a terrain method runs. While null, the container methods skip the terrain swap
    /// and the terrain methods skip destroying objects.
    /// </summary>
    GameObject currentBiome;
    /// <summary>
    /// The child name looked up under each container. If Transform.Find returns null, the following
    /// .gameObject access throws, so every container needs direct children named Grass, Water and
    /// Garden.
    /// </summary>
    string currentBiomeName;
    GameObject objHolder;
    // Start is called before the first frame update
    void Start()
    {
        currentFlask = Petri;
        currentBiome = null;
        // GameObject.Find matches by name and only returns active objects. If it returns null, the
        // destroy loops throw.
        objHolder = GameObject.Find("ObjectHolder");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public string GetBiome()
    {
        // Returns null until one of the terrain methods has been called.
        return currentBiomeName;
    }

    public void ChangePetri()
    {
        //Destroyed all the placed objects into current flask
        if(currentFlask != Petri)
        {
            // Runs only when moving to a different container, so selecting Petri again keeps the
            // placed objects. Destroy takes effect later in the frame, so the foreach still visits
            // every child.
            foreach (Transform obj in objHolder.transform)
            {
                Destroy(obj.gameObject);
            }
        }
        // When Petri is already current, this hides Petri and then shows it again in the same
        // call.
        currentFlask.SetActive(false);
        Petri.SetActive(true);
        currentFlask = Petri;

        //Swap the correct biome when to flask
        if(currentBiome != null)
        {
            // currentBiome still points at the terrain child of the old container. It is hidden
            // first, and then the child with the same name is found under the new container.
            currentBiome.SetActive(false);
            GameObject tempBiome = currentFlask.transform.Find(currentBiomeName).gameObject;
            tempBiome.SetActive(true);
            currentBiome = tempBiome;
        }
        
    }

    /// <summary>
    /// Same steps as ChangePetri, with Vial as the target container.
    /// </summary>
    public void ChangeVial()
    {
        //Destroyed all the placed objects into current flask
        if (currentFlask != Vial)
        {
            foreach (Transform obj in objHolder.transform)
            {
                Destroy(obj.gameObject);
            }
        }

        currentFlask.SetActive(false);
        Vial.SetActive(true);
        currentFlask = Vial;

        //Swap the correct biome when to flask
        if (currentBiome != null)
        {
            currentBiome.SetActive(false);
            GameObject tempBiome = currentFlask.transform.Find(currentBiomeName).gameObject;
            tempBiome.SetActive(true);
            currentBiome = tempBiome;
        }
    }

    /// <summary>
    /// Same steps as ChangePetri, with Cube as the target container.
    /// </summary>
    public void ChangeCube()
    {
        //Destroyed all the placed objects into current flask
        if (currentFlask != Cube)
        {
            foreach (Transform obj in objHolder.transform)
            {
                Destroy(obj.gameObject);
            }
        }
        currentFlask.SetActive(false);
        Cube.SetActive(true);
        currentFlask = Cube;
        //Swap the correct biome when to flask
        if (currentBiome != null)
        {
            currentBiome.SetActive(false);
            GameObject tempBiome = currentFlask.transform.Find(currentBiomeName).gameObject;
            tempBiome.SetActive(true);
            currentBiome = tempBiome;
        }
    }

    /// <summary>
    /// Same steps as ChangePetri, with Bottle as the target container.
    /// </summary>
    public void ChangeBottle()
    {
        //Destroyed all the placed objects into current flask
        if (currentFlask != Bottle)
        {
            foreach (Transform obj in objHolder.transform)
            {
                Destroy(obj.gameObject);
            }
        }

        currentFlask.SetActive(false);
        Bottle.SetActive(true);
        currentFlask = Bottle;
        //Swap the correct biome when to flask
        if (currentBiome != null)
        {
            currentBiome.SetActive(false);
            GameObject tempBiome = currentFlask.transform.Find(currentBiomeName).gameObject;
            tempBiome.SetActive(true);
            currentBiome = tempBiome;
        }
    }

    /// <summary>
    /// Same steps as ChangePetri, with Dome as the target container.
    /// </summary>
    public void ChangeDome()
    {
        //Destroyed all the placed objects into current flask
        if (currentFlask != Dome)
        {
            foreach (Transform obj in objHolder.transform)
            {
                Destroy(obj.gameObject);
            }
        }
        currentFlask.SetActive(false);
        Dome.SetActive(true);
        currentFlask = Dome;
        //Swap the correct biome when to flask
        if (currentBiome != null)
        {
            currentBiome.SetActive(false);
            GameObject tempBiome = currentFlask.transform.Find(currentBiomeName).gameObject;
            tempBiome.SetActive(true);
            currentBiome = tempBiome;
        }
    }

    public void ChangeGrass()
    {
        //Destory all the previous placed objects
        if(currentBiome != null)
        {
            // The old terrain is always hidden. Placed objects are destroyed only when the
            // previous name differs, so choosing Grass twice keeps them. On the very first terrain
            // choice nothing is destroyed.
            currentBiome.SetActive(false);
            if (currentBiomeName != "Grass")
            {
                foreach (Transform obj in objHolder.transform)
                {
                    Destroy(obj.gameObject);
                }
            }
            
        }

        // Looks under the current container, so after a container switch this finds that
        // container's own Grass child.
        GameObject tempBiome = currentFlask.transform.Find("Grass").gameObject;
        tempBiome.SetActive(true);
        currentBiome = tempBiome;
        currentBiomeName = "Grass";
    }

    /// <summary>
    /// Same pattern as ChangeGrass, using the name "Water".
    /// </summary>
    public void ChangeWater()
    {
        //Destory all the previous placed objects
        if (currentBiome != null)
        {
            currentBiome.SetActive(false);
            if (currentBiomeName != "Water")
            {
                foreach (Transform obj in objHolder.transform)
                {
                    Destroy(obj.gameObject);
                }
            }
            
        }

        GameObject tempBiome = currentFlask.transform.Find("Water").gameObject;
        tempBiome.SetActive(true);
        currentBiome = tempBiome;
        currentBiomeName = "Water";
    }

    /// <summary>
    /// Same pattern as ChangeGrass, using the name "Garden".
    /// </summary>
    public void ChangeGarden()
    {
        //Destory all the previous placed objects
        if (currentBiome != null)
        {
            currentBiome.SetActive(false);
            if (currentBiomeName != "Garden")
            {
                foreach (Transform obj in objHolder.transform)
                {
                    Destroy(obj.gameObject);
                }
            }
            
        }

        GameObject tempBiome = currentFlask.transform.Find("Garden").gameObject;
        tempBiome.SetActive(true);
        currentBiome = tempBiome;
        currentBiomeName = "Garden";
    }
}
