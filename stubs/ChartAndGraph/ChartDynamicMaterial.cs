// Stand-in for Chart And Graph's ChartDynamicMaterial (ChartAndGraph): the material a chart category is drawn with.
using System;
using UnityEngine;

namespace ChartAndGraph
{
    [Serializable]
    public class ChartDynamicMaterial
    {
        public Material normal;

        public ChartDynamicMaterial()
        {
        }

        public ChartDynamicMaterial(Material normal)
        {
            this.normal = normal;
        }
    }
}
