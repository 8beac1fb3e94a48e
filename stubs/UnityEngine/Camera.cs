// Stand-in for the Unity engine's camera: an orthographic camera without rotation, only doing the
// sums between world, viewport and screen points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // Normalized viewport rectangle on the screen.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Behaviour behaviour in Engine.behaviours)
                {
                    if (behaviour is Camera camera && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            this.ToViewport(position, out double x, out double y);
            return new Vector3((float)x, (float)y, position.z - this.transform.position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return this.FromViewport(position.x, position.y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect r = this.rect;
            this.ToViewport(position, out double x, out double y);
            return new Vector3(
                (float)(((double)r.x + x * r.width) * Screen.width),
                (float)(((double)r.y + y * r.height) * Screen.height),
                position.z - this.transform.position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = this.rect;
            double x = ((double)position.x / Screen.width - r.x) / r.width;
            double y = ((double)position.y / Screen.height - r.y) / r.height;
            return this.FromViewport(x, y, position.z);
        }

        // The sums are done in double so that round numbers come out round.
        private void ToViewport(Vector3 position, out double x, out double y)
        {
            Vector3 centre = this.transform.position;
            double height = 2.0 * this.orthographicSize;
            x = (position.x - (double)centre.x) / (height * this.Aspect()) + 0.5;
            y = (position.y - (double)centre.y) / height + 0.5;
        }

        private Vector3 FromViewport(double x, double y, float z)
        {
            Vector3 centre = this.transform.position;
            double height = 2.0 * this.orthographicSize;
            return new Vector3(
                (float)((x - 0.5) * height * this.Aspect() + centre.x),
                (float)((y - 0.5) * height + centre.y),
                z + centre.z);
        }

        // Width over height of the camera's part of the screen, in pixels.
        private double Aspect()
        {
            Rect r = this.rect;
            return (double)r.width * Screen.width / ((double)r.height * Screen.height);
        }
    }
}
