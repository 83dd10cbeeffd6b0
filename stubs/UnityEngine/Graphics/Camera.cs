// Stands in for Unity's Camera, Screen, Ray and RectTransformUtility. Nothing is rendered: the camera
// is an orthographic mapping between screen pixels (origin bottom left) and world units around its
// transform position (rotation ignored): the view is 2*orthographicSize high and aspect times as wide.
// Screen.width/height are 1080x1920.
namespace UnityEngine {
    public static class Screen {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
    }

    public struct Ray {
        Vector3 m_Origin;

        public Ray(Vector3 origin, Vector3 direction) {
            m_Origin = origin;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
    }

    public class Camera : Behaviour {
        /// Kept as set; the mapping is orthographic either way.
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        /// Normalized viewport rect on the screen.
        public Rect rect = new Rect(0, 0, 1, 1);

        /// The first live, enabled camera tagged "MainCamera", or null.
        public static Camera main {
            get {
                foreach (var c in FindObjectsOfType<Camera>()) {
                    if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") {
                        return c;
                    }
                }
                return null;
            }
        }

        public Rect pixelRect {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        float ViewHeight { get { return 2f * orthographicSize; } }
        float ViewWidth { get { return ViewHeight * aspect; } }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            var c = transform.position;
            return new Vector3((position.x - c.x) / ViewWidth + 0.5f, (position.y - c.y) / ViewHeight + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            var c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * ViewWidth, c.y + (position.y - 0.5f) * ViewHeight, c.z + position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) {
            var pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) {
            var pr = pixelRect;
            return new Vector3((position.x - pr.x) / pr.width, (position.y - pr.y) / pr.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// A ray from the near plane at that screen point, looking along +z.
        public Ray ScreenPointToRay(Vector3 position) {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
        }
    }

    public static class RectTransformUtility {
        /// Screen point of a world point; with no camera the screen point is the world xy (overlay canvas).
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
            if (cam == null) {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            return cam.WorldToScreenPoint(worldPoint);
        }

        /// The point of rect's plane under screenPoint, in rect's local space; true when the plane is hit.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = Vector2.zero;
            if (rect == null) {
                return false;
            }
            float z = rect.position.z;
            Vector3 world;
            if (cam == null) {
                world = new Vector3(screenPoint.x, screenPoint.y, z);
            } else {
                world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
                world.z = z;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
