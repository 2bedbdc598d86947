/*
 * Turns off the attached particle emitter's emission once delay seconds have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class StopEmittingAfterDelay : MonoBehaviour
{
	public float delay = 0.1f;

	// Use this for initialization
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		GetComponent<ParticleEmitter>().emit = false;
	}
}
