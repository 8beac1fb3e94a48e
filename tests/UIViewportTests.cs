/*
 * Checks that UIViewport sets its camera's rect from the screen positions of two marker
 * transforms, as seen by a source camera. It also checks that the camera turns off once the
 * top-left marker is inactive.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// UIViewport, run by the engine stand-in.
    /// </summary>
    public class UIViewportTests
    {
        [Fact]
        public void ViewportFollowsItsMarkersAndTurnsOffWithTheTopLeftOne()
        {
            Screen.width = 1000;
            Screen.height = 800;
            Camera source = new GameObject("Source").AddComponent<Camera>();
            source.orthographicSize = 4f;
            source.transform.position = new Vector3(0f, 0f, -10f);
            Transform topLeft = new GameObject("TopLeft").transform;
            Transform bottomRight = new GameObject("BottomRight").transform;
            // Depth 10 from a camera at z -10 puts both markers on the z 0 plane, at screen points
            // (100, 600) and (500, 200).
            topLeft.position = source.ScreenToWorldPoint(new Vector3(100f, 600f, 10f));
            bottomRight.position = source.ScreenToWorldPoint(new Vector3(500f, 200f, 10f));
            Camera camera = new GameObject("Viewport").AddComponent<Camera>();
            UIViewport viewport = camera.gameObject.AddComponent<UIViewport>();
            viewport.sourceCamera = source;
            viewport.topLeft = topLeft;
            viewport.bottomRight = bottomRight;
            viewport.fullSize = 3f;

            // A single frame lets UIViewport update its camera before the checks.
            Engine.Frame(0.02f);

            // The rect is in screen fractions: x is 100/1000, y is 200/800 taken from the bottom
            // marker, width is 400/1000 and height is 400/800.
            Assert.Equal(0.1f, camera.rect.x, 4);
            Assert.Equal(0.25f, camera.rect.y, 4);
            Assert.Equal(0.4f, camera.rect.width, 4);
            Assert.Equal(0.5f, camera.rect.height, 4);
            Assert.Equal(1.5f, camera.orthographicSize, 4);
            Assert.True(camera.enabled);

            // Deactivating the top-left marker, followed by one more frame, turns the camera off.
            topLeft.gameObject.SetActive(false);
            Engine.Frame(0.02f);

            Assert.False(camera.enabled);
        }
    }
}
