/*
 * An interactable item that raises onCollected whenever OnItemCollected is called.
 */
using System;

public class EntityItem : EntityInteractable
{
    public Action onCollected;

    public virtual void OnItemCollected()
    {
        if (onCollected != null)
            onCollected();
    }
}
