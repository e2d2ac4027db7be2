/*
 * Fits an orthographic camera to a rectangular field: the camera looks at the field's centre
 * (moved by offset, in world units) and its size lets the whole field, plus the margins given as
 * fractions of the screen on each side, fit both the screen's width and height. The size never
 * goes below minSize, so a small field is not blown up.
 */
using UnityEngine;

namespace CORE
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] private Camera m_Camera;

        public void CalculateForField(Vector3 fieldPosition, Vector2 fieldSize, Vector2 offset, Vector2 margins, int minSize)
        {
            var centre = (Vector2)fieldPosition + fieldSize / 2 + offset;
            m_Camera.transform.position = new Vector3(centre.x, centre.y, m_Camera.transform.position.z);

            var halfHeight = fieldSize.y / 2 / (1 - 2 * margins.y);
            var halfWidth = fieldSize.x / 2 / (1 - 2 * margins.x);
            m_Camera.orthographicSize = Mathf.Max(halfHeight, halfWidth / m_Camera.aspect, minSize);
        }
    }
}
