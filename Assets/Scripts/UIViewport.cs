/*
 * Each frame, after all updates have run, the two markers are projected through the source camera
 * into a normalised viewport rectangle for this camera. Its orthographic size is scaled by that
 * rectangle's height, and the camera is switched off while the top-left marker is inactive in the
 * hierarchy.
 */
using UnityEngine;

/// <summary>
/// Restricts this camera's rendering to the part of the screen between two corner transforms,
/// as seen by the source camera, and scales its orthographic size to match.
/// </summary>

[RequireComponent( typeof( Camera ) )]
[AddComponentMenu( "NGUI/UI/Viewport Camera" )]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();

        if ( sourceCamera == null )
        {
            sourceCamera = Camera.main;
        }
    }

    void LateUpdate ()
    {
        if ( topLeft != null && bottomRight != null )
        {
            if ( topLeft.gameObject.activeInHierarchy )
            {
                var tl = sourceCamera.WorldToScreenPoint( topLeft.position );
                var br = sourceCamera.WorldToScreenPoint( bottomRight.position );
                // Viewport rects start at the bottom-left, so y comes from the bottom-right
                // marker; e.g. 1000x800 screen, tl (100,600), br (500,200) gives x 0.1, y 0.25,
                // width 0.4, height 0.5, and orthographicSize fullSize*0.5.
                var rect = new Rect( tl.x / Screen.width, br.y / Screen.height, ( br.x - tl.x ) / Screen.width, ( tl.y - br.y ) / Screen.height );
                var s = fullSize * rect.height;

                if ( rect != mCam.rect ) mCam.rect = rect;

                if ( mCam.orthographicSize != s )
                {
                    mCam.orthographicSize = s;
                }

                mCam.enabled = true;
            }
            else
                mCam.enabled = false;
        }
    }
}
