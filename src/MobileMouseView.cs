/*
 * Turns touch drags inside a configurable screen rectangle, or mouse drags in the Windows editor,
 * into look rotation: yaw on this transform and pitch on cameraPivot. It does nothing while the
 * RoomMultiplayerMenu found by the "Network" tag reports isPaused, or when IsMobileStatic.isMobile
 * is false. Rotation accumulates in rotationX and rotationY, and the view eases toward it each
 * frame.
 */
using UnityEngine;

public class MobileMouseView : MonoBehaviour
{
    public Transform cameraPivot;
    public bool drawRectangle;
    /// <summary>
    /// The finger that began inside the rect; it is set to -1 when that finger lifts.
    /// </summary>
    private int rightFingerID;  // Finger ID for the right (drag orientation) area
    private Vector2 rightFingerInput;
    public Vector3 lastPos = new Vector3(0, 0, 0);
    private Rect rect;
    private float speed = 4;
    public float minimumY = -20F;
    public float maximumY = 20F;
    private float rotationX;
    private float rotationY;
    /// <summary>
    /// Starting yaw, so horizontal rotation is applied as an offset from it.
    /// </summary>
    private float originalRotation;
    public float TouchPosX;
    public float TouchPosY;
    public float TouchPosScaleX;
    public float TouchPosScaleY;
    public RoomMultiplayerMenu networkas;
    void Start()
    {
        originalRotation = transform.rotation.eulerAngles.y;
        // Needs an object tagged "Network" that has a RoomMultiplayerMenu in the scene; without
        // one, this line throws.
        networkas = GameObject.FindWithTag("Network").GetComponent<RoomMultiplayerMenu>();
    }

    void Update()
    {
        if (!networkas.isPaused)
        {
            // The rect is rebuilt each frame from the screen size divided by the four settings.
            // Example: on a 1920-wide screen, TouchPosX 2 puts the left edge at 960 and
            // TouchPosScaleX 2 makes it 960 wide, covering the right half.
            rect = new Rect(Screen.width / TouchPosX, Screen.height / TouchPosY, Screen.width / TouchPosScaleX, Screen.height / TouchPosScaleY);
            if (IsMobileStatic.isMobile)
            {
                // Input is zeroed each frame, so the view turns only on frames where the tracked
                // finger moves.
                rightFingerInput = new Vector2(0, 0);
                if (Application.platform == RuntimePlatform.Android)
                {
                    foreach (Touch th in Input.touches)
                    {
                        // A touch that starts inside the rect becomes the tracked finger. Its
                        // moves count only while it stays inside, and lifting or cancelling it
                        // clears the tracking.
                        if (th.phase == TouchPhase.Began)
                        {
                            if (rect.Contains(th.position))
                            {
                                rightFingerID = th.fingerId;
                            }
                        }
                        else if (th.phase == TouchPhase.Moved)
                        {
                            if (rect.Contains(th.position) && rightFingerID == th.fingerId)
                            {
                                // Scaling by smoothDeltaTime and then by 25 turns pixel deltas
                                // into the degrees added to the rotation.
                                rightFingerInput = th.deltaPosition * Time.smoothDeltaTime;
                            }
                        }
                        else if ((th.phase == TouchPhase.Canceled) || (th.phase == TouchPhase.Ended))
                        {
                            if (th.fingerId == rightFingerID)
                            {
                                rightFingerID = -1;
                                rightFingerInput = new Vector2(0, 0);
                            }
                        }
                    }
                    rotationX += rightFingerInput.x * 25;
                    rotationY += rightFingerInput.y * 25;
                    // Pitch is clamped to minimumY..maximumY while yaw is unbounded. Slerp at 0.1
                    // covers a tenth of the remaining turn each frame, and pitch is negated so
                    // that dragging up looks up.
                    rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, originalRotation + rotationX, 0), 0.1f);//Horizontal rotation
                    cameraPivot.localRotation = Quaternion.Slerp(cameraPivot.localRotation, Quaternion.Euler(-rotationY, 0, 0), 0.1f);//Vertical rotation
                }
                else if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    // Mouse emulation of one finger: a press captures it, holding supplies the
                    // movement since the last frame, and a release clears it.
                    if (Input.GetMouseButtonDown(0))
                    {
                        lastPos = Input.mousePosition;
                        if (rect.Contains(Input.mousePosition))
                        {
                            rightFingerID = 1;
                        }
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        if (rect.Contains(Input.mousePosition))
                        {
                            rightFingerInput = (Input.mousePosition - lastPos) * Time.smoothDeltaTime;
                        }
                        // lastPos updates even outside the rect, so re-entering the rect causes no
                        // jump from a stale position.
                        lastPos = Input.mousePosition;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                            rightFingerID = -1;
                            rightFingerInput = new Vector2(0, 0);
                    }
                    rotationX += rightFingerInput.x * 25;
                    rotationY += rightFingerInput.y * 25;
                    rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, originalRotation + rotationX, 0), 0.1f);//Horizontal rotation
                    cameraPivot.localRotation = Quaternion.Slerp(cameraPivot.localRotation, Quaternion.Euler(-rotationY, 0, 0), 0.1f);//Vertical rotation
                }
            }
        }
    }
    void OnGUI()
    {
        if (drawRectangle)
        {
            GUI.Box(rect, string.Empty);
        }
    }
}
