using UnityEngine;

public class ExitApplication : MonoBehaviour
{
    /// <summary>
    /// Quit Application
    /// </summary>
    void OnMouseDown()
    {
        Application.Quit();
    }
}
