/*
 * Starts loading scene 1 in the background after a short delay and slides LoadingBar along x as it
 * progresses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadGame : MonoBehaviour {
    public AsyncOperation async;
    public Transform LoadingBar;

    public virtual IEnumerator Start() {
        yield return new WaitForSeconds(0.1f);
        async = Application.LoadLevelAsync(1);
        async.priority = 4;
        yield return async;
    }
    
    public virtual void Update() {
        // async stays null during the initial 0.1 second wait.
        if(async==null)return;
        // Progress from 0 to 1 maps to x from 0 to 10, so 0.5 puts the bar at x 5.
        float s=async.progress*10;
        Vector3 u=LoadingBar.position;
        u.x=s;
        LoadingBar.position=u;
    }
}
