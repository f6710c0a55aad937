/*
 * Keeps a running average of frame time and writes it, with the matching frame rate, into a UI
 * text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    public Text fpsT;

    void Update()
    {
        // Each frame pulls the average 10% toward the unscaled delta.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        fpsT.text=text;
    }
}
