using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject canvas;
    public GameObject flask;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       if(Input.GetMouseButtonDown(0))
        {
            canvas.SetActive(true);
            flask.SetActive(true);
            // Disabling itself stops Update, so the start click is handled only once.
            gameObject.SetActive(false);
        }
    }
}
