/*
 * Registers itself as the shared instance and, on each frame Escape goes down, runs the back
 * action last set.
 */
using UnityEngine;

public class AndroidButtonManager : TalteBex.CacheBehaviour
{

    private System.Action backButtonAction;

    void Awake()
    {
        TalteBex.Singleton<AndroidButtonManager>.Instance = this;
        enabled = true;
    }

    public void SetBackButton(System.Action action)
    {
        // Replaces the previous action; null makes Escape do nothing.
        backButtonAction = action;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(backButtonAction != null)
            {
                backButtonAction.Invoke();
            }
        }
    }

}
