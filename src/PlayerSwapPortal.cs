/*
 * Swaps the active character when either player enters this portal's trigger, then shakes the
 * camera and plays sounds. A one-second lockout makes one entry cause only one swap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSwapPortal : MonoBehaviour
{
    private SwitchPlayers switchPlayer;
    public Vector3 currentTransform;
    private bool playerAlreadySwitched;

    private CinemachineShake cineMachineShake;

    //sound
    private AudioManager audioManager;

    private void Awake()
    {
        switchPlayer = FindObjectOfType<SwitchPlayers>();
        currentTransform = this.transform.position;
        cineMachineShake = FindObjectOfType<CinemachineShake>();

        audioManager = FindObjectOfType<AudioManager>();
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player1") || collision.CompareTag("Player2"))
        {
                // The flag belongs to this portal instance and SwitchCoolDown clears it after one
                // second; entries during that time are ignored.
                if(!playerAlreadySwitched)
                {
                    switchPlayer.SwitchCharacter();
                    playerAlreadySwitched = true;
                    StartCoroutine(SwitchCoolDown());
                    StartCoroutine(StartShake());

                    audioManager.Play("PortalTeleport");
                }
        }
    }

    IEnumerator SwitchCoolDown()
    {
        yield return new WaitForSeconds(1f);
        playerAlreadySwitched = false;
    }

    IEnumerator StartShake()
    {
        // The shake and landing sound follow the swap by one second, the same delay as the
        // cooldown.
        yield return new WaitForSeconds(1f);
        cineMachineShake.ShakeCamera(5f,1f);

        audioManager.Play("PlayerLandPortal");
    }
}
