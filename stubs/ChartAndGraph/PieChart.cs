// Stand-in for Chart And Graph's PieChart (ChartAndGraph): holds the ring's shape settings and per-category
// materials. Nothing is drawn; InternalGenerateChart only counts the rebuilds asked for.
using System.Collections.Generic;
using UnityEngine;

namespace ChartAndGraph
{
    public class PieChart : MonoBehaviour
    {
        [SerializeField]
        private float angleSpan = 360f;
        [SerializeField]
        private float radius = 3f;
        [SerializeField]
        private float torusRadius;

        private PieData _dataSource;

        public float AngleSpan
        {
            get { return angleSpan; }
            set { angleSpan = value; }
        }

        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public float TorusRadius
        {
            get { return torusRadius; }
            set { torusRadius = value; }
        }

        public PieData DataSource
        {
            get
            {
                if (_dataSource == null)
                {
                    _dataSource = new PieData();
                }
                return _dataSource;
            }
        }

        public int GenerateCount { get; private set; }

        public void InternalGenerateChart()
        {
            GenerateCount++;
        }
    }

    // The pie chart's data source: the material of each category.
    public class PieData
    {
        private readonly Dictionary<string, ChartDynamicMaterial> _materials = new Dictionary<string, ChartDynamicMaterial>();

        public void SetMaterial(string category, ChartDynamicMaterial material)
        {
            _materials[category] = material;
        }

    }
}
