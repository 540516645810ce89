/*
 * Turns this object as one finger drags across the screen. Unless another component drives it,
 * Update first adopts a newly begun touch through FindFingerID. On later frames TouchUpdate
 * converts the finger's pixel movement since the last frame into yaw and pitch, adds them to the
 * stored angles and writes the result as local rotation. The finger is tracked by its id, and its
 * slot in the touch list is found again each frame; when it lifts, tracking ends until a new touch
 * begins. IsActive switches the component and makes the touch methods return early.
 */
using UnityEngine;

public class ControllerLook : TalteBex.CacheBehaviour
{

    /// <summary>
    /// Reverses both drag directions.
    /// </summary>
    public bool IsInvert;

    [SerializeField] private bool isActive = true;
    [SerializeField] private bool useAnotherUpdate = false;
    /// <summary>
    /// Degrees per pixel of drag: 100 pixels at 0.08 adds 8 degrees.
    /// </summary>
    public float sensitivityX = 0.08f;
    public float sensitivityY = 0.08f;

    private Vector3 deltaPoint;
    private Vector3 cachePoint;
    /// <summary>
    /// -1 means no finger is followed; fingerID is the touch id, and touchIndex is its slot in this
    /// frame's touches, which can change between frames.
    /// </summary>
    private int fingerID = -1;
    private int touchIndex = -1;

    /// <summary>
    /// Accumulated yaw (x) and pitch (y) in degrees, added to without limit.
    /// </summary>
    private float xAngle;
    private float yAngle;

    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
            enabled = isActive;
        }
    }

    public bool UseAnotherUpdate
    {
        get
        {
            return useAnotherUpdate;
        }
        set
        {
            useAnotherUpdate = value;
        }
    }

    public int FingerID
    {
        get
        {
            return fingerID;
        }
    }

    void Awake()
    {
        TalteBex.Singleton<ControllerLook>.Instance = this;
    }

    void Start()
    {
        ResetRotation();
    }

    public void TouchActive()
    {
        if (!IsActive)
        {
            return;
        }
        touchIndex = TouchFilter(fingerID);
        if (fingerID > -1)
        {
            // Records the finger's position as the starting point, so the first TouchUpdate
            // measures from here.
            cachePoint = Input.GetTouch(touchIndex).position;
        }
    }

    public void TouchDeactive()
    {
        if (!IsActive)
        {
            return;
        }
        fingerID = -1;
        touchIndex = -1;
    }

    /// <summary>
    /// Adopts the first touch in its Began phase; touches already moving are passed over.
    /// </summary>
    public void FindFingerID()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                fingerID = t.fingerId;
                TouchActive();
                return;
            }
        }
    }

    /// <summary>
    /// Finds the followed finger's slot among this frame's touches, or -1 once it has lifted.
    /// </summary>
    int TouchFilter(int _fingerID)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).fingerId == fingerID)
            {
                return i;
            }
        }
        return -1;
    }

    public void TouchUpdate()
    {
        if (!IsActive)
        {
            return;
        }

        // A lost finger ends the drag, so a new Began touch has to be found next.
        touchIndex = TouchFilter(fingerID);

        if (touchIndex < 0 || touchIndex == -1)
        {
            TouchDeactive();
            return;
        }

        // Pixel movement since the last frame; by default 50 pixels up at 0.08 takes 4 from the
        // pitch, tilting the view up, and a rightward drag turns it right.
        deltaPoint = Input.GetTouch(touchIndex).position;
        deltaPoint -= cachePoint;

        if (IsInvert)
        {
            xAngle -= deltaPoint.x * sensitivityX;
            yAngle += deltaPoint.y * sensitivityY;
        }
        else
        {
            xAngle += deltaPoint.x * sensitivityX;
            yAngle -= deltaPoint.y * sensitivityY;
        }

        transform.localRotation = Quaternion.Euler(yAngle, xAngle, 0);

        // Taken after rotating, so each frame adds only its own movement.
        cachePoint = Input.GetTouch(touchIndex).position;
    }

    /// <summary>
    /// Zeroes both angles and the local rotation; also run at Start.
    /// </summary>
    public void ResetRotation()
    {
        xAngle = 0;
        yAngle = 0;
        transform.localRotation = Quaternion.Euler(yAngle, xAngle, 0);
    }

    void Update()
    {
        if (!IsActive)
        {
            return;
        }

        // When set, some other code has to call FindFingerID and TouchUpdate itself.
        if (useAnotherUpdate)
        {
            return;
        }

        if (fingerID > -1)
        {
            TouchUpdate();
        }
        else if (Input.touchCount > 0)
        {
            FindFingerID();
        }

    }

}
