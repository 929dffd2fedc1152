/*
 * A camera-range object that adds a Physics2DCameraRangeTrigger with its own id and builds no
 * mesh.
 */
using UnityEngine;

public class Physics2DCameraRange : Physics2DObject
{
    public override void SetTrigger()
    {
        Physics2DCameraRangeTrigger c = this.gameObject.AddComponent<Physics2DCameraRangeTrigger>();
        c.id = id;
    }

    public override void SetMesh()
    {
    }
}
