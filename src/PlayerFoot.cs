/*
 * Spawns a landing effect and a footstep sound when this foot's trigger touches an object whose
 * name contains Ground or Platformer, but only while the game is playing.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerFoot : MonoBehaviour
{
    public GameObject collisionParticleEffect;

    private float lastSoundTime;
    public float baseFootAudioVolume = 1f;
    public float soundEffectPitchRandomness = 0.05f;

    void OnTriggerEnter(Collider other)
    {
        if (!GameController.Instance.isPlaying)
        {
            return;
        }

        string objName = other.gameObject.name;
        if (objName.Contains("Ground") || objName.Contains("Platformer"))
        {
            if (collisionParticleEffect)
            {
                Instantiate(collisionParticleEffect, transform.position, transform.rotation);
            }

            // A touch within 0.3 s of the last sound still spawns the effect, but plays no sound
            // and does not move lastSoundTime.
            if ((Time.time - lastSoundTime) < 0.3f)
            {
                return;
            }

            SoundController.Instance.PlaySound(ESoundFX.sound_walk);
            lastSoundTime = Time.time;
        }
    }

    /// <summary>
    /// Reset runs when the component is added in the editor; it makes the required Rigidbody
    /// kinematic and the collider a trigger so OnTriggerEnter fires.
    /// </summary>
    void Reset()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().isTrigger = true;
    }
}
