/*
 * Switches the player's look in and out of time control: one call sets the flag, shows or hides
 * the effect object and swaps the renderer material, so the three change together.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameObject fxInTimeControl;
    public Renderer playerRenderer;
    public Material matOriginal;
    public Material matInTimeControl;

    public bool isPlayerOutOfTimeControl = true;

    public void SetIsOutOfTimeControl(bool is_out_of_time)
    {
        isPlayerOutOfTimeControl = is_out_of_time;

        // The effect is shown only while inside time control, the inverse of the flag.
        fxInTimeControl.SetActive(!is_out_of_time);
        if (isPlayerOutOfTimeControl)
        {
            playerRenderer.material = matOriginal;
        }
        else
        {
            playerRenderer.material = matInTimeControl;
        }


    }

}
