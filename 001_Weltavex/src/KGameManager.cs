/*
 * Holds the game's current and previous status as static state and, on every real change, fires a
 * shared action list so subscribers can react by reading CurrStatus and LastStatus.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Weltavex
{
    public class KGameManager
    {
        public static int GameActionID;

        public enum GameStatusEnum
        {
            None,
            Loading,
            MainUI,
            GameLoading,
            Game,
            Pause,
            Transition,
            GameWin,
            GameLose,
            GameEndClean
        }

        static GameStatusEnum _CurrStatus;
        static GameStatusEnum _LastStatus;

        [ShowInInspector]
        public static GameStatusEnum CurrStatus { get { return _CurrStatus; } }
        public static GameStatusEnum LastStatus { get { return _LastStatus; } }

        public static void ChangeStatus(GameStatusEnum status)
        {
            // Setting the status it already has is ignored, so listeners never see LastStatus
            // equal to CurrStatus.
            if(_CurrStatus != status)
            {
                _LastStatus = _CurrStatus;
                _CurrStatus = status;

                KActionManager.InvokeAction(GameActionID);
            }
        }


        [RuntimeInitializeOnLoadMethod]
        static void Init()
        {
            GameActionID = KActionManager.RegisterAction();
        }
    }
}
