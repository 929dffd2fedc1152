/*
 * Lays out a straight vertical LineRenderer once in Start, then animates only its width each
 * frame. The width is built from fractal Perlin noise along the line, swelled and shrunk over time
 * by a sine.
 */
using UnityEngine;

namespace Weltavex
{
    [RequireComponent(typeof(LineRenderer))]
    public class FlowLine : MonoBehaviour
    {
        public float halfLength = 10;//半长度
        public float lengthPreSection = 0.1f;     //每小段长度
        public float width = 7f;
        public int keyCount = 40;
        public int fractalLevel = 3;
        public float speed = 0.3f;
        public float smooth = 1f;
        public float scale = 0.5f;
        public float baseWidth = 0.5f;
        public float punchSpeed = 1.5f;
        public float punchRange = 0.3f;


        LineRenderer _line;
        float _smooth;

        void Start()
        {
            _line = GetComponent<LineRenderer>();

            // Evenly spaced points from +halfLength down to -halfLength. With halfLength 1 and
            // lengthPreSection 0.5 that is 2 / 0.5 + 1 = 5 points, at y 1, 0.5, 0, -0.5 and -1.
            int count = (int)(halfLength * 2 / lengthPreSection) + 1;
            _line.positionCount = count;
            Vector3[] positions = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                positions[i] = new Vector3(0, halfLength - i * lengthPreSection, transform.position.z);
            }
            _line.SetPositions(positions);

            _line.widthMultiplier = width;
        }

        void Update()
        {
            // Dividing by keyCount spreads a total noise offset of smooth across the whole curve.
            _smooth = smooth / keyCount;

            AnimationCurve ac = new AnimationCurve();
            for (int i = 0; i < keyCount; i++)
            {
                Keyframe k = new Keyframe();
                // With punchRange 0.3 the sine factor swings between 0.7 and 1.3. baseWidth is
                // added afterwards, so it is never scaled by the pulse.
                k.value = Perlin.Fbm(Time.time * speed + i * _smooth, fractalLevel) * scale * (Mathf.Sin(Time.time * punchSpeed) * punchRange + 1) + baseWidth;
                // Keys run from 0 to (keyCount - 1) / keyCount, so with 40 keys the last one sits
                // at 0.975.
                k.time = 1f / keyCount * i;
                ac.AddKey(k);
            }

            _line.widthCurve = ac ;
        }
    }
}
