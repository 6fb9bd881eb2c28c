/*
 * Keeps one copy of the app running: Start lists all processes, looks for another with the same
 * name as this one and, if it finds one, shows that process's main window and quits this one.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Linq;
using System.Diagnostics;
using System.Log;

public class CheckLaunched : MonoBehaviour
{
    private HandlingExpection handling;

    public CheckLaunched()
    {
        handling = HandlingExpection.Instance;
    }

    void Awake()
    {
        handling = HandlingExpection.Instance;
    }

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);

    // Use this for initialization
    void Start ()
    {
        Process currentProcess = Process.GetCurrentProcess();

        Process[] processes = Process.GetProcesses();
        // Matching uses the exact ordinal process name and leaves out this process by its Id; only
        // the first match is used.
        Process existingProcess = processes.Where(process => process.Id != currentProcess.Id && process.ProcessName.Equals(currentProcess.ProcessName, System.StringComparison.Ordinal)).FirstOrDefault();

        if (existingProcess != null)
        {
            print(existingProcess.ToString());

            ShowWindow(existingProcess.MainWindowHandle, 1); // SW_SHOWNORMAL
            Application.Quit(); // if already started, then quit

        }

        // Each Process object obtained here is disposed once the check is done.
        foreach (Process process in processes) process.Dispose();
        currentProcess.Dispose();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
