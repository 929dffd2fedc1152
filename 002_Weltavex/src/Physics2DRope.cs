/*
 * Builds a rope as a chain of generated section objects that hang below the rope's own body. Each
 * section has a rigidbody, a collider, a pooled mesh and a joint to the section before it.
 * SetSections builds the chain; SetEndJoint then trims the last section's joints and applies
 * endJointList to it, so the sections must be built first. Init and RelatedInit call them in that
 * order. Inspector edits call the same methods through OdinInspector's OnValueChanged, and in edit
 * mode the old chain is removed before rebuilding.
 */
using System.Collections.Generic;
using DG.Tweening;
using Weltavex;
using Sirenix.OdinInspector;
using UnityEngine;

public class Physics2DRope : Physics2DObject
{
    [OnValueChanged("SetEndJoint", true)]
    public List<JointData> endJointList;

    /// <summary>
    /// Rigidbody of the last section, set by SetSections and used by SetEndJoint.
    /// </summary>
    private Rigidbody2D _endRig2D;

    [OnValueChanged("SetSections")]
    public int sectionCount = 2;
    [OnValueChanged("SetSections", true)]
    public JointData sectionJointData = new JointData();

    /// <summary>
    /// Generated sections in chain order; index i-1 holds section i.
    /// </summary>
    public List<GameObject> _sectionList = new List<GameObject>();

    public override void Clean()
    {
        // Sections are removed before the base cleanup runs.
        CleanSections();
        base.Clean();
    }

    public override void Init(Physics2DLevel l)
    {
        base.Init(l);
        SetSections();
    }

    public override void RelatedInit()
    {
        base.RelatedInit();
        SetEndJoint();
    }

    public override void SetMesh()
    {
        base.SetMesh();
        if (!Application.isPlaying)
        {
            SetSections();            
        }
    }

    public void SetSections()
    {
        if (!KUtils.IsPrefab(this))
        {
            KUtils.EditorDelayCall(() =>
            {
                if (sectionCount < 2)
                {
                    Debug.LogError("Rope section count can't less than 2");
                    return;
                }

                // Edit mode rebuilds from scratch by clearing the earlier sections.
                if (!Application.isPlaying)
                {
                    CleanSections();
                }

                for (int i = 1; i < sectionCount; i++)
                {
                    GameObject section = KTransform.InstantiateGO("Rope" + id + "_" + i);
                    // Section i is placed i steps along the rope's rotated down axis, where one
                    // step is localScale.y. For example, with no rotation, scale 0.5 and position
                    // (0,0), the sections land at (0,-0.5) and (0,-1).
                    var offsetPos = Quaternion.AngleAxis(transform.eulerAngles.z, Vector3.forward) * Vector3.down *
                                    transform.localScale.y *
                                    i + transform.localPosition;
                    KTransform.ChangeTransform(section.transform, offsetPos,
                        transform.localEulerAngles, transform.localScale, level.ropeSectionParent);
                    Rigidbody2D currRig2D = section.AddComponent<Rigidbody2D>();
                    currRig2D.useAutoMass = true;
                    SetCollider(shape, section, density, currRig2D, GetScaleByMesh());
                    
                    KSpawnPool.SpawnByPrefab(meshPrefab, section.transform);

                    // Section 1 joins the rope body; each later section joins the previous one,
                    // stored at _sectionList[i-2].
                    var lastRig2D = this.rig2D;
                    if (i > 1)
                    {
                        lastRig2D = _sectionList[i - 2].GetComponent<Rigidbody2D>();
                    }

                    SetJointStatic(sectionJointData, currRig2D, lastRig2D);

                    _sectionList.Add(section);
                    
                    if (i == sectionCount - 1)
                    {
                        _endRig2D = currRig2D;
                    }
                }
            });
        }
    }

    public void CleanSections()
    {
        if (_sectionList != null)
        {
            for (int i = _sectionList.Count - 1; i >= 0; i--)
            {
                // The first child is the mesh spawned from the pool, and it goes back to the pool
                // before the section is destroyed.
                if (_sectionList[i].transform.childCount > 0)
                {
                    KSpawnPool.Despawn(_sectionList[i].transform.GetChild(0));
                }
                KTransform.SafeDestroy(_sectionList[i]);
            }    
        }

        _sectionList = new List<GameObject>();
    }

    private void SetEndJoint()
    {
        if (!KUtils.IsPrefab(this))
        {
            KUtils.EditorDelayCall(() =>
            {
                var endJoints = _sectionList[_sectionList.Count - 1].GetComponents<Joint2D>();
                var targetRig = this.rig2D;
                // The joint to keep is the one to the predecessor: the rope body when there is
                // only one section (sectionCount 2), otherwise the second-to-last section.
                if (sectionCount > 2)
                {
                    targetRig = _sectionList[_sectionList.Count - 2].GetComponent<Rigidbody2D>();
                }

                foreach (var joint2D in endJoints)
                {
                    if (joint2D.connectedBody != targetRig)
                    {
                        KTransform.SafeDestroy(joint2D);
                    }
                }

                SetJointListStatic(endJointList, _endRig2D, density, level);
            });
        }
    }
}
