using UnityEngine;

public class ExitApplication : MonoBehaviour
{
    public ExitApplication() { }

    /// <summary>
    /// Quit Application
    /// </summary>
    void OnMouseDown()
    {
        Application.Quit();
    }
}
