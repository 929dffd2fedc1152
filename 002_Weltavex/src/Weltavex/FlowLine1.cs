/*
 * Rebuilds a line from startPos to endPos every frame, so edits to either end show up at once.
 * Points are spaced about lengthPreSection apart, and each point is pushed sideways by
 * time-varying fractal Perlin noise.
 */
using UnityEngine;

namespace Weltavex
{
    [RequireComponent(typeof(LineRenderer))]
    public class FlowLine1 : MonoBehaviour
    {
        public Vector2 startPos;
        public Vector2 endPos;
        public float lengthPreSection = 0.1f;     //每小段长度
        public int fractalLevel = 1;
        public float speed = 0.5f;
        public float smooth = 0.05f;
        public float scale = 0.2f;

        LineRenderer _line;

        void Start()
        {
            _line = GetComponent<LineRenderer>();
        }

        void Update()
        {
            float length = Vector2.Distance(startPos, endPos);
            // With a length of 1 and lengthPreSection 0.25 this gives 5 points and 4 sections.
            int count = (int)(length / lengthPreSection) + 1;
            // At least 1, so a zero-length line yields a single point without dividing by zero.
            int sections = Mathf.Max(count - 1, 1);
            float x_Dis = (endPos.x - startPos.x) / sections;
            float y_Dis = (endPos.y - startPos.y) / sections;

            // When startPos equals endPos the direction is zero, so the sideways offset vanishes.
            Vector2 dir = (endPos - startPos).normalized;
            _line.positionCount = count;
            Vector3[] positions = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                // The offset goes across the line, along its direction turned by 90 degrees.
                float offset = Perlin.Fbm(Time.time * speed + i * smooth, fractalLevel) * scale;
                positions[i] = new Vector3(startPos.x + x_Dis * i - dir.y * offset, startPos.y + y_Dis* i+ dir.x * offset, transform.position.z);
            }
            _line.SetPositions(positions);
        }
    }
}
