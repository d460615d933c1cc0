/*
 * Saves screenshots named with the current local time, either straight away on the O key or,
 * through Capture, with the canvas hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{
    public GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown("o"))
        {
            // The name has a resolution of one second, so two captures within the same second get
            // the same file name.
            Application.CaptureScreenshot(string.Format("Screenshot_{0}.png", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
        }
    }

    public void Capture()
    {
        StartCoroutine(CaptureWithoutCanvas());
    }

    IEnumerator CaptureWithoutCanvas()
    {
        canvas.SetActive(false);
        Application.CaptureScreenshot(string.Format("Screenshot_{0}.png", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
        // The canvas stays hidden for half a second, so the capture, which is taken at the end of
        // the frame, leaves it out.
        yield return new WaitForSeconds(0.5f);
        canvas.SetActive(true);
    }
}
