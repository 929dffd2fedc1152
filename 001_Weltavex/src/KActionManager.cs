/*
 * Keeps static, per-ID ordered lists of parameterless callbacks that subscribers add, remove and
 * fire together. RegisterAction hands out a fresh ID. AddAction appends a callback, optionally
 * naming a preMethod it must follow, then reorders the list so that callback comes after its
 * preMethod once both are present. InvokeAction runs the list in that order, and RemoveAction
 * drops a callback and unlinks entries that depended on it. All state is static and shared across
 * the program.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weltavex
{
    public class KActionManager
    {
        /// <summary>
        /// Last ID handed out; RegisterAction increments it before returning, so the first ID is 1
        /// and IDs are never reused.
        /// </summary>
        static int _IDIndex;
        /// <summary>
        /// Lists are created lazily by AddAction, so a registered ID with nothing added has no
        /// entry here and InvokeAction on it does nothing.
        /// </summary>
        static Dictionary<int, KActionList> _ActionDic = new Dictionary<int, KActionList>();

        public class KActionList
        {
            public List<KAction> list = new List<KAction>();
        }

        public class KAction
        {
            public Action method;
            /// <summary>
            /// The callback this one should run after; it only affects ordering while preExistFlag
            /// is set.
            /// </summary>
            public Action preMethod;
            public bool preExistFlag; //If its preMethod is already added to this action's ActionList, set preExistFlag to true

            public KAction(Action method, Action preMethod)
            {
                this.method = method;
                this.preMethod = preMethod;
            }
        }

        public static void AddAction(int id, Action method, Action preMethod = null)
        {
            KActionList actionList = null;
            if (_ActionDic.ContainsKey(id))
            {
                actionList = _ActionDic[id];
            }
            else
            {
                actionList = new KActionList();
                _ActionDic.Add(id, actionList);
            }

            KAction action = new KAction(method, preMethod);

            // One pass rejects a duplicate method and links the new entry with existing ones in
            // both directions: the new entry is flagged if its preMethod is already present, and
            // existing entries waiting for the new method become flagged.
            for (int i = 0; i < actionList.list.Count; i++)
            {
                if (actionList.list[i].method == method)
                {
                    Debug.LogError("Method " + method.Method.Name + "already added to ActionList " + id);
                    return;
                }
                if (preMethod != null && actionList.list[i].method == preMethod)
                {
                    action.preExistFlag = true;
                }
                if (actionList.list[i].preMethod != null && actionList.list[i].preMethod == action.method)
                {
                    actionList.list[i].preExistFlag = true;
                }
            }

            actionList.list.Add(action);
            // Example: adding T1 with preMethod T to an empty list gives [T1] with no flag; adding
            // T then sets T1's flag and appends, giving [T1, T], and the sort moves T1 after T,
            // giving [T, T1].
            ActionListSort(ref actionList.list);
        }

        public static void InvokeAction(int id)
        {
            if (_ActionDic.ContainsKey(id))
            {
                // A copy, so the next callback still runs when one removes itself.
                KAction[] actions = _ActionDic[id].list.ToArray();
                for (int i = 0; i < actions.Length; i++)
                {
                    try
                    {
                        actions[i].method.Invoke();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Invoke: " + actions[i].method.Method.Name + " in ActionList with ID " + id + " with Exception:");
                        Debug.LogError(e.StackTrace);
                        // Rethrowing stops the remaining callbacks of this list from running.
                        throw e;
                    }
                }
            }
        }

        public static int RegisterAction()
        {
            _IDIndex++;

            return _IDIndex;
        }

        public static void RemoveAction(int id, Action method)
        {
            if (_ActionDic.ContainsKey(id))
            {
                KActionList actionList = _ActionDic[id];
                bool flag = false;
                // Every entry with this method is removed, with i stepped back after each RemoveAt
                // so the shifted element is not skipped; entries naming it as preMethod lose their
                // flag, so sorting no longer looks for it.
                for (int i = 0; i < actionList.list.Count; i++)
                {
                    if (actionList.list[i].method == method)
                    {
                        actionList.list.RemoveAt(i);
                        i--;
                        flag = true;
                        continue;
                    }

                    if (actionList.list[i].preMethod == method && actionList.list[i].preExistFlag)
                    {
                        actionList.list[i].preExistFlag = false;
                    }
                }
                if (!flag)
                {
                    Debug.LogError(method.Method.Name + " isn't in ActionList with ID " + id);
                }
            }
            else
            {
                Debug.LogError("There is no ActionList with ID " + id);
            }
        }

        static void ActionListSort(ref List<KAction> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].preMethod != null && list[i].preExistFlag)
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        // An entry only moves when its preMethod sits later; it is reinserted
                        // right after it, and i steps back so the element shifted into slot i is
                        // checked too.
                        if (list[j].method == list[i].preMethod && j > i)
                        {
                            list.Insert(j + 1, list[i]);
                            list.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
            }
        }

        #region test
        static void T()
        {
            Debug.Log("T");
        }

        static void T1()
        {
            Debug.Log("T1");
        }

        static void T2()
        {
            Debug.Log("T2");
        }

        static void T3()
        {
            Debug.Log("T3");
        }

        static void TT()
        {
            Debug.Log("TT");
        }

        static void TT1()
        {
            Debug.Log("TT1");
        }

        static void TT2()
        {
            List<int> test = new List<int>();
            Debug.Log("TT2: " + test[1]);
        }

        static void TT3()
        {
            Debug.Log("TT3");
        }

        /// <summary>
        /// Exercises duplicates, preMethod chains, removal, and an exception thrown from TT2 during
        /// the second invoke.
        /// </summary>
        public static void Test()
        {
            AddAction(0, T1, T);
            AddAction(0, T1);
            AddAction(0, T);
            AddAction(0, T3, T2);
            AddAction(0, T2, T1);
            InvokeAction(0);

            AddAction(1, TT1, TT);
            AddAction(1, T3, TT3);
            AddAction(1, TT3);
            AddAction(1, TT2, TT1);
            AddAction(1, TT);
            AddAction(1, T2, TT3);
            RemoveAction(1, TT1);

            InvokeAction(1);
        }
        #endregion
    }
}
