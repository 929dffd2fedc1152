/*
 * Tests for two sets of static rules. The first is how KActionManager orders, refuses, removes and
 * runs callbacks under an id; the callback list is read through reflection to check the waiting
 * flag. The second is how KSpawnPool reuses despawned copies, and how KTransform places objects,
 * parents them and reuses child objects. Both classes share the "static game state" collection, so
 * xUnit runs their tests one after another and never alongside other tests that touch the same
 * static registries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Weltavex;
using Xunit;

[Collection("static game state")]
public class KActionManagerRules
{
    /// <summary>
    /// Call log shared by A, B and C; Run clears it before each invocation, so a result reflects
    /// one InvokeAction only.
    /// </summary>
    static List<string> _Calls = new List<string>();
    static void A() { _Calls.Add("A"); }
    static void B() { _Calls.Add("B"); }
    static void C() { _Calls.Add("C"); }
    static void Throw() { throw new InvalidOperationException("boom"); }

    /// <summary>
    /// Joins the recorded names in call order, for example "C,A,B"; when nothing ran, the result is
    /// "".
    /// </summary>
    static string Run(int id)
    {
        _Calls.Clear();
        KActionManager.InvokeAction(id);
        return string.Join(",", _Calls);
    }

    /// <summary>
    /// Reads the private static _ActionDic by reflection and finds the entry whose delegate equals
    /// method. Delegate equality compares target and method, so a fresh conversion of A matches the
    /// stored one. If no entry matches, List.Find returns null.
    /// </summary>
    static KActionManager.KAction Entry(int id, Action method)
    {
        var dic = (IDictionary)typeof(KActionManager).GetField("_ActionDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return ((KActionManager.KActionList)dic[id]).list.Find(a => a.method == (Delegate)method);
    }

    [Fact]
    public void CallbacksRunAfterTheirPreMethodWhicheverIsAddedFirst()
    {
        // B is added waiting on A before A is in the list. C and then A follow, and the run gives
        // C,A,B, so B is held back until A has run, not run in its own insertion place.
        int id = KActionManager.RegisterAction();
        KActionManager.AddAction(id, B, A);
        KActionManager.AddAction(id, C);
        KActionManager.AddAction(id, A);
        Assert.Equal("C,A,B", Run(id));

        int id2 = KActionManager.RegisterAction();
        KActionManager.AddAction(id2, A);
        KActionManager.AddAction(id2, B, A);
        // A is already present when B is added, so B is marked as having its pre-method in the
        // list.
        Assert.True(Entry(id2, B).preExistFlag);
        Assert.Equal("A,B", Run(id2));
    }

    [Fact]
    public void DuplicateMethodIsRefusedAndUnknownIdsAreHarmless()
    {
        int id = KActionManager.RegisterAction();
        KActionManager.AddAction(id, A);
        // The second add of A is only logged; the list still runs A a single time.
        string log = StaticState.Logged(() => KActionManager.AddAction(id, A));
        Assert.Contains("already added", log);
        Assert.Equal("A", Run(id));

        // An id that is registered but has no callbacks added runs nothing. Removing from it logs
        // that no list exists, so going by these asserts a list appears only once something is
        // added.
        int unknown = KActionManager.RegisterAction();
        Assert.Equal("", Run(unknown));
        Assert.Contains("There is no ActionList with ID " + unknown, StaticState.Logged(() => KActionManager.RemoveAction(unknown, A)));
        Assert.Contains("isn't in ActionList", StaticState.Logged(() => KActionManager.RemoveAction(id, B)));
    }

    [Fact]
    public void RemovingAPreMethodClearsTheWaitingFlag()
    {
        int id = KActionManager.RegisterAction();
        KActionManager.AddAction(id, A);
        KActionManager.AddAction(id, B, A);
        // Removing A clears B's waiting flag, so B then runs on its own.
        KActionManager.RemoveAction(id, A);
        Assert.False(Entry(id, B).preExistFlag);
        Assert.Equal("B", Run(id));
    }

    [Fact]
    public void AThrowingCallbackStopsTheRestOfTheList()
    {
        int id = KActionManager.RegisterAction();
        KActionManager.AddAction(id, Throw);
        KActionManager.AddAction(id, A);
        _Calls.Clear();
        // The exception reaches the caller of InvokeAction. The log names the failing callback,
        // and A, added after it, never runs.
        string log = StaticState.Logged(() => Assert.Throws<InvalidOperationException>(() => KActionManager.InvokeAction(id)));
        Assert.Contains("Invoke: Throw", log);
        Assert.Empty(_Calls);
    }
}

[Collection("static game state")]
public class KSpawnPoolAndKTransformRules
{
    public KSpawnPoolAndKTransformRules()
    {
        // xUnit makes a new instance per test, so the game's static state is loaded again before
        // each one.
        StaticState.Load();
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        UnityHost.MarkAsset(prefab);
        return prefab;
    }

    [Fact]
    public void PoolReusesTheLastDespawnedCopyAndIgnoresOthers()
    {
        var prefab = Prefab("Pooled");
        var a = KSpawnPool.SpawnByDefault(prefab);
        var b = KSpawnPool.SpawnByDefault(prefab);
        // Despawning b twice has no further effect. Spawns then hand back b before a (the last
        // despawned first), and a third spawn makes a new copy.
        KSpawnPool.Despawn(a);
        KSpawnPool.Despawn(b);
        KSpawnPool.Despawn(b);
        Assert.False(b.activeSelf);
        Assert.Same(b, KSpawnPool.SpawnByDefault(prefab));
        Assert.Same(a, KSpawnPool.SpawnByDefault(prefab));
        var fresh = KSpawnPool.SpawnByDefault(prefab);
        Assert.NotSame(a, fresh);
        Assert.NotSame(b, fresh);
        // A pooled copy destroyed meanwhile, as a scene load does, is skipped.
        KSpawnPool.Despawn(fresh);
        UnityEngine.Object.DestroyImmediate(fresh);
        var next = KSpawnPool.SpawnByDefault(prefab);
        Assert.True(next != null && next.activeSelf);

        var parent = new GameObject("Holder").transform;
        var foreign = new GameObject("Foreign");
        foreign.transform.SetParent(parent);
        // An object the pool never spawned is left as it is: still active, with its parent
        // unchanged.
        KSpawnPool.Despawn(foreign);
        Assert.True(foreign.activeSelf);
        Assert.Same(parent, foreign.transform.parent);
    }

    [Fact]
    public void SpawnByPrefabTakesThePrefabsOwnPlacement()
    {
        var prefab = Prefab("Placed");
        prefab.transform.localPosition = new Vector3(1, 2, 0);
        prefab.transform.localEulerAngles = new Vector3(0, 0, 30);
        prefab.transform.localScale = Vector3.one * 2;
        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(10, 0, 0);

        // The copy keeps the prefab's local values under the new parent. Its localPosition stays
        // (1, 2, 0) even though the parent sits at x 10.
        var copy = KSpawnPool.SpawnByPrefab(prefab.transform, parent);
        Assert.Same(parent, copy.parent);
        Assert.Equal(new Vector3(1, 2, 0), copy.localPosition);
        Assert.Equal(30f, copy.localEulerAngles.z, 3);
        Assert.Equal(Vector3.one * 2, copy.localScale);
        Assert.True(copy.gameObject.scene.IsValid());
    }

    [Fact]
    public void ChangeTransformLinkedTakesTheParentsLayerAndUnlinkedKeepsTheWorldPlace()
    {
        var parent = new GameObject("P").transform;
        parent.position = new Vector3(10, 0, 0);
        parent.gameObject.layer = 9;

        var linked = new GameObject("L").transform;
        // Linked: the object is parented and takes layer 9 from the parent. The local offset (1,
        // 0, 0) under a parent at x 10 gives a world x of 11.
        KTransform.ChangeTransform(linked, new Vector3(1, 0, 0), Vector3.zero, Vector3.one, parent, true);
        Assert.Same(parent, linked.parent);
        Assert.Equal(9, linked.gameObject.layer);
        Assert.Equal(new Vector3(11, 0, 0), linked.position);

        var unlinked = new GameObject("U").transform;
        // Unlinked: the object ends with no parent and keeps layer 0, yet its world position is
        // still 11. The position is applied relative to the parent, and the parent link is then
        // dropped while the world place stays.
        KTransform.ChangeTransform(unlinked, new Vector3(1, 0, 0), Vector3.zero, Vector3.one, parent, false);
        Assert.Null(unlinked.parent);
        Assert.Equal(0, unlinked.gameObject.layer);
        Assert.Equal(new Vector3(11, 0, 0), unlinked.position);
    }

    [Fact]
    public void InstantiateComReusesAChildOnlyWithCheck()
    {
        var parent = new GameObject("Owner").transform;
        // With check true, the existing child named Child is returned and no child is added. With
        // check false, a second child is always made.
        var first = KTransform.InstantiateCom<SpriteRenderer>("Child", parent, true, false);
        Assert.Same(first, KTransform.InstantiateCom<SpriteRenderer>("Child", parent, true, true));
        Assert.Equal(1, parent.childCount);
        Assert.NotSame(first, KTransform.InstantiateCom<SpriteRenderer>("Child", parent, true, false));
        Assert.Equal(2, parent.childCount);
    }
}
