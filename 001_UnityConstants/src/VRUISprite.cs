/*
 * Swaps the target Image's sprite among three assigned sprites, one public method per state.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRUISprite : TalteBex.CacheBehaviour
{
    public Image target;

    public Sprite Exit;
    public Sprite Look;
    public Sprite Select;

    public void OnLook()
    {
        target.sprite = Look;
    }

    public void OnExit()
    {
        target.sprite = Exit;
    }
	
    public void OnSelect()
    {
        target.sprite = Select;
    }
}
