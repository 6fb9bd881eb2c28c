/*
 * A pickup that, when the player touches it, switches the player to its control mode, records fly
 * pickups for missions, plays a sound and then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class JetTrigger : MonoBehaviour
{

	public CtrlMode mode ;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;

		other.SendMessage("SetCtrlMode", mode);

		if (mode == CtrlMode.fly)
			MissionManager.p.AddPickItem00();
		Sound();
		Destroy(gameObject);
	}

	public void Sound()
	{
		if (mode == CtrlMode.superMan && GameManager.p.characterName == GameManager.p.babayiName)
			SoundManager.p.PlayOther(0);
		else
			SoundManager.p.PlayPick();
	}
}
