/*
 * Keeps reusable copies of prefabs so that spawning avoids Instantiate wherever a copy is free.
 * Two static dictionaries are shared by every KSpawnPool component. One maps each source object to
 * a container holding its copies in use and its parked copies; the other maps each copy back to
 * its container along with an in-use flag. Spawn takes a parked copy or instantiates a new one,
 * and records it as in use. Despawn deactivates and parks only copies the pool knows and marks in
 * use. Start warms the pool with one parked copy per prespawn entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weltavex
{
    public class KSpawnPool : MonoBehaviour
    {
        /// <summary>
        /// 使用时缓存时实例数目
        /// </summary>
        public List<GameObject> prespawnList;

        /// <summary>
        /// 测试用
        /// </summary>
        public GameObject[] prefabArr;

        /// <summary>
        /// Keyed by the object passed to Spawn, so passing a prefab and passing a scene object give
        /// separate containers.
        /// </summary>
        static Dictionary<GameObject, PrefabContainer> _ContainerDic = new Dictionary<GameObject, PrefabContainer>();
        /// <summary>
        /// Holds every copy the pool has created, whether in use or parked, until it is found
        /// destroyed at the top of a stack.
        /// </summary>
        static Dictionary<GameObject, InstanceInfo> _InstanceDic = new Dictionary<GameObject, InstanceInfo>();

        /// <summary>
        /// 容器
        /// </summary>
        class PrefabContainer
        {
            /// <summary>
            /// Copies handed out and not yet despawned. Removing from this list scans it, so the
            /// cost grows with the number of live copies.
            /// </summary>
            public List<GameObject> activeList = new List<GameObject>();
            public Stack<GameObject> inactiveStack = new Stack<GameObject>();
        }

        /// <summary>
        /// 实例记录
        /// </summary>
        class InstanceInfo
        {
            /// <summary>
            /// Prevents double parking: a second Despawn of the same copy finds this false and is
            /// ignored.
            /// </summary>
            public bool useFlag;
            public PrefabContainer container;

            public InstanceInfo(PrefabContainer pc)
            {
                useFlag = true;
                container = pc;
            }
        }

        /// <summary>
        /// 销毁接口
        /// </summary>
        /// <param name="go"></param>
        public static void Despawn(GameObject go)
        {
            // Goes through the Transform overload, so T becomes Transform.
            if (!KUtils.IsNull(go))
            {
                Despawn(go.transform);
            }
        }

        /// <summary>
        /// 销毁接口
        /// </summary>
        /// <param name="com"></param>
        public static void Despawn<T>(T com) where T : Component
        {
            if (KUtils.IsNull(com)) return;
            InstanceInfo ii;
            // Objects not created by the pool are left untouched here, not destroyed.
            if (_InstanceDic.TryGetValue(com.gameObject, out ii))
            {
                if (ii.useFlag)
                {
                    PrefabContainer pc = _InstanceDic[com.gameObject].container;
                    // Each parked copy is made inactive, detached from its parent and hidden in
                    // the hierarchy. A later Spawn undoes all three.
                    com.gameObject.SetActive(false);
                    com.transform.SetParent(null);
                    com.gameObject.hideFlags = HideFlags.HideInHierarchy;
                    pc.activeList.Remove(com.gameObject);
                    pc.inactiveStack.Push(com.gameObject);
                    ii.useFlag = false;
                }
            }
        }

        /// <summary>
        /// 获取对象池
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static GameObject Spawn(GameObject go, Vector3 pos, Vector3 rot, Vector3 scale, Transform parent = null, bool linked = true)
        {
            if (!KUtils.IsNull(go))
            {
                return Spawn(go.transform, pos, rot, scale, parent, linked).gameObject;
            }

            return null;
        }

        /// <summary>
        /// 获取对象池
        /// </summary>
        /// <param name="com"></param>
        /// <returns></returns>
        public static T Spawn<T>(T com, Vector3 pos, Vector3 rot, Vector3 scale, Transform parent = null, bool linked = true) where T : Component
        {
            if (!KUtils.IsNull(com))
            {
                // The container is created on first use, so even a spawn that has to instantiate
                // registers the source.
                PrefabContainer pc = GetContainer(com.gameObject);
                GameObject go = null;
                // Copies destroyed while pooled, for example with their scene, are dropped first.
                while (pc.inactiveStack.Count > 0 && KUtils.IsNull(pc.inactiveStack.Peek()))
                {
                    // Only the top of the stack is checked, so a destroyed copy lower down stays
                    // until it reaches the top.
                    _InstanceDic.Remove(pc.inactiveStack.Pop());
                }
                //对象池有可利用的资源，循环利用
                if (pc.inactiveStack.Count > 0)
                {
                    go = pc.inactiveStack.Pop();
                    go.SetActive(true);
                    // Placement happens after activation and before the copy is unhidden. The
                    // position, rotation and scale handling is left to KTransform.
                    KTransform.ChangeTransform(go.transform, pos, rot, scale, parent, linked);
                    go.hideFlags = HideFlags.None;
                    _InstanceDic[go].useFlag = true;
                }
                //对象池没有可利用的资源，需instantiate
                else
                {
                    go = KTransform.InstantiateByGiven(com.gameObject, pos, rot, scale, parent, linked);
                    // A new copy starts with useFlag true from the InstanceInfo constructor.
                    _InstanceDic.Add(go, new InstanceInfo(pc));
                }

                pc.activeList.Add(go);

                // For a GameObject call this returns the copy's Transform, whose gameObject the
                // caller unwraps.
                return go.GetComponent<T>();
            }
            else return null;
        }

        /// <summary>
        /// 默认位置生成
        /// </summary>
        /// <param name="go"></param>
        /// <param name="parent"></param>
        /// <param name="linked"></param>
        /// <returns></returns>
        public static GameObject SpawnByDefault(GameObject go, Transform parent = null, bool linked = true)
        {
            if (KUtils.IsNull(go))
                return null;
            return SpawnByDefault(go.transform, parent, linked).gameObject;
        }

        /// <summary>
        /// 默认位置生成
        /// </summary>
        /// <param name="com"></param>
        /// <param name="parent"></param>
        /// <param name="linked"></param>
        /// <returns></returns>
        public static T SpawnByDefault<T>(T com, Transform parent = null, bool linked = true) where T : Component
        {
            // Places the copy at the origin with no rotation and unit scale.
            return Spawn(com, Vector3.zero, Vector3.zero, Vector3.one, parent, linked);
        }

        /// <summary>
        /// 使用预制保存的数据生成
        /// </summary>
        /// <param name="go"></param>
        /// <param name="parent"></param>
        /// <param name="linked"></param>
        /// <returns></returns>
        public static GameObject SpawnByPrefab(GameObject go, Transform parent = null, bool linked = true)
        {
            if (KUtils.IsNull(go))
                return null;
            return SpawnByPrefab(go.transform, parent, linked).gameObject;
        }

        /// <summary>
        /// 使用预制保存的数据生成
        /// </summary>
        /// <param name="com"></param>
        /// <param name="parent"></param>
        /// <param name="linked"></param>
        /// <returns></returns>
        public static T SpawnByPrefab<T>(T com, Transform parent = null, bool linked = true) where T : Component
        {
            // Reuses the source's own local position, rotation and scale, read from the object
            // passed in and not from the copy.
            return Spawn(com, com.transform.localPosition, com.transform.localEulerAngles, com.transform.localScale, parent, linked);
        }

        /// <summary>
        /// 得到资源的容器
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        static PrefabContainer GetContainer(GameObject go)
        {
            PrefabContainer pc;
            if (!_ContainerDic.TryGetValue(go, out pc))
            {
                pc = new PrefabContainer();
                _ContainerDic.Add(go, pc);
            }
            return pc;
        }

        /// <summary>
        /// 预加载
        /// </summary>
        void PreSpawn()
        {
            // Each entry is spawned at (9999, 9999, 9999) and despawned at once, leaving one
            // parked copy. A duplicate entry pops that same copy and parks it again, so it still
            // yields one copy.
            if (prespawnList.Count > 0)
            {
                for (int i = 0; i < prespawnList.Count; i++)
                {
                    Despawn(Spawn(prespawnList[i], Vector3.one * 9999, Vector3.zero, Vector3.one));
                }
            }
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        void Clean()
        {
            // Only the records are dropped: copies that already exist stay in the scene, and
            // parked ones stay hidden with nothing tracking them.
            _ContainerDic = new Dictionary<GameObject, PrefabContainer>();
            _InstanceDic = new Dictionary<GameObject, InstanceInfo>();
        }

        // Use this for initialization
        void Start()
        {
            PreSpawn();
        }

        /// <summary>
        /// Traced on a fresh pool: the logs show 1, then "True True", then "0 1" and False. The
        /// three prefab spawns reuse the parked copy and then instantiate two more, so the next
        /// logs are "3 0" and True.
        /// </summary>
        void BaseTest()
        {
            GameObject temp1 = SpawnByDefault(prefabArr[0]);
            PrefabContainer tempPc;
            if (_ContainerDic.TryGetValue(prefabArr[0], out tempPc))
            {
                Debug.Log(_ContainerDic[prefabArr[0]].activeList.Count);
            }
            InstanceInfo tempInfo;
            if (_InstanceDic.TryGetValue(temp1, out tempInfo))
            {
                Debug.Log(tempInfo.useFlag + " " + (tempInfo.container == tempPc));
            }
            Despawn(temp1.transform);
            Debug.Log(tempPc.activeList.Count + " " + tempPc.inactiveStack.Count);
            Debug.Log(tempInfo.useFlag);
            SpawnByPrefab(prefabArr[0].transform, Camera.main.transform);
            SpawnByPrefab(prefabArr[0].transform, Camera.main.transform);
            SpawnByPrefab(prefabArr[0].transform, Camera.main.transform);
            Debug.Log(tempPc.activeList.Count + " " + tempPc.inactiveStack.Count);
            Debug.Log(tempInfo.useFlag);
        }
        /// <summary>
        /// Each pair of spawn and despawn reuses the copy parked by the first pair, so every source
        /// ends with one parked copy before the counts are logged.
        /// </summary>
        void MultiTest()
        {
            Debug.Log("PrefabArr length is " + prefabArr.Length);
            for (int i = 0; i < prefabArr.Length; i++)
            {
                Despawn(SpawnByPrefab(prefabArr[i]));
                Despawn(SpawnByPrefab(prefabArr[i].transform));
            }
            Debug.Log(_ContainerDic.Count + " " + _InstanceDic.Count);

            int spawnSum = 0;
            // WTimerManager is given 2, this callback and this component. The callback adds 2 to
            // 10 copies per source, because Random.Range with ints excludes 11, and sums them into
            // the captured spawnSum.
            WTimerManager.AddTimer(2, () =>
            {
                for (int i = 0; i < prefabArr.Length; i++)
                {
                    int ran = Random.Range(2, 11);
                    spawnSum += ran;
                    for (int j = 0; j < ran; j++)
                    {
                        SpawnByDefault(prefabArr[i]);
                    }
                }
                Debug.Log(spawnSum);
                Debug.Log(_ContainerDic.Count + " " + _InstanceDic.Count);
            }, this);
        }
    }
}
