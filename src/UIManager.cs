/*
 * Keeps at most one menu panel visible and tracks it in currentMenu. Each public Open method
 * toggles one panel: it closes that panel if it is already the open one, otherwise hides whichever
 * panel is open and shows the requested one. OpenMenuDecoration first asks the ChangeFlask
 * component on the object named "Flask" for its biome and toggles the panel matching that string.
 * The flask is looked up in Start, so Start must have run before OpenMenuDecoration is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIManager : MonoBehaviour
{
    public GameObject menuBg;
    public GameObject menuFlasks;
    public GameObject menuBiome;
    public GameObject menuGrass;
    public GameObject menuWater;
    public GameObject menuGarden;


    /// <summary>
    /// The one panel currently shown, or null when none is; every Open method keeps it equal to the
    /// panel it last activated.
    /// </summary>
    GameObject currentMenu;

    /// <summary>
    /// Set by name lookup in Start and read only by OpenMenuDecoration.
    /// </summary>
    GameObject flask;

    void Start() {  
        currentMenu = null;     
        flask = GameObject.Find("Flask");
    }

    void Update()
    {
        
    }


    /// <summary>
    /// Calling this twice in a row shows menuBg and then hides it again; calling it while
    /// menuFlasks is open hides menuFlasks and shows menuBg.
    /// </summary>
    public void OpenMenuBg()
    {
        if(currentMenu != null){
            if(menuBg == currentMenu){
                menuBg.SetActive(false);
                currentMenu = null;
            }else{
                currentMenu.SetActive(false);
                menuBg.SetActive(true);
                currentMenu = menuBg;
            }
        }else{
            menuBg.SetActive(true);
            currentMenu = menuBg;
        }
    }

    public void OpenMenuFlasks(){
        if(currentMenu != null){
            if(menuFlasks == currentMenu){
                menuFlasks.SetActive(false);
                currentMenu = null;
            }else{
                currentMenu.SetActive(false);
                menuFlasks.SetActive(true);
                currentMenu = menuFlasks;
            }
        }else{
            menuFlasks.SetActive(true);
            currentMenu = menuFlasks;
        }
    }

    public void OpenMenuBiome(){
        if(currentMenu != null){
            if(menuBiome == currentMenu){
                menuBiome.SetActive(false);
                currentMenu = null;
            }else{
                currentMenu.SetActive(false);
                menuBiome.SetActive(true);
                currentMenu = menuBiome;
            }
        }else{
            menuBiome.SetActive(true);
            currentMenu = menuBiome;
        }
    }

    public void OpenMenuDecoration(){
        // The comparisons are exact and case-sensitive, so a biome string other than "Grass",
        // "Water" or "Garden" matches no branch and leaves the open panel as it was.
        string f = flask.GetComponent<ChangeFlask>().GetBiome();
        if(f == "Grass"){
            if(currentMenu != null){
                // If the biome changed while another biome's panel was open, this check fails, so
                // that panel is swapped for menuGrass rather than closed.
                if(menuGrass == currentMenu){
                    menuGrass.SetActive(false);
                    currentMenu = null;
                }else{
                    currentMenu.SetActive(false);
                    menuGrass.SetActive(true);
                    currentMenu = menuGrass;
                }
            }else{
                menuGrass.SetActive(true);
                currentMenu = menuGrass;
            }
        }else if(f == "Water"){
            if(currentMenu != null){
                if(menuWater == currentMenu){
                    menuWater.SetActive(false);
                    currentMenu = null;
                }else{
                    currentMenu.SetActive(false);
                    menuWater.SetActive(true);
                    currentMenu = menuWater;
                }
            }else{
                menuWater.SetActive(true);
                currentMenu = menuWater;
            }
        }else if(f == "Garden"){
            if(currentMenu != null){
                if(menuGarden == currentMenu){
                    menuGarden.SetActive(false);
                    currentMenu = null;
                }else{
                    currentMenu.SetActive(false);
                    menuGarden.SetActive(true);
                    currentMenu = menuGarden;
                }
            }else{
                menuGarden.SetActive(true);
                currentMenu = menuGarden;
            }
        }
    }
}
