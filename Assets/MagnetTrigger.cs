/*
 * A pickup that sends GiveMagnet to the touching player, plays the pick sound and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class MagnetTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
			return;

		other.SendMessage("GiveMagnet");

		SoundManager.p.PlayPick();
		Destroy(gameObject);
	}
}
