/*
 * Keeps the player's coins, audio and guide flags, unlocked characters and per-array save points
 * in static fields. Awake loads them from ES3 with AES settings, and each change is written back
 * at once under its own key. Awake must run before the static members are used, because the lists
 * and _Settings are only assigned there. In _SavePointList, -1 marks a locked level array, 0 an
 * unlocked one with no saved level, and a higher value the furthest saved level.
 */
using System.Collections.Generic;

using UnityEngine;

using Sirenix.OdinInspector;

namespace Weltavex
{
    public class DataSaver : MonoBehaviour
    {
        #region Field
        const string _CharacterKey = "Character";
        const string _CoinKey = "Coin";
        const string _MusicKey = "Music";
        const string _SPLKey = "SavePointList";
        const string _CurrCharacterKey = "CurrCharacter";
        const string _SFXKey = "SFX";
        const string _ControlGuideKey = "ControlGuide";


        /// <summary>
        /// Set first in Awake because LoadLevelData reads the editor flags through it.
        /// </summary>
        static DataSaver _Inc;

        static List<bool> _CharacterList;

        static int _Coin;
        static int _CurrUnlockedLevelArray;
        static bool _ControlGuide;
        static bool _Music;
        static List<int> _SavePointList;
        static int _CurrCharacter;
        static bool _SFX;

        static ES3Settings _Settings;
        #endregion

        public bool openAllLevel;
        public bool resetLevel;

        #region Property
        public static List<bool> CharacterList { get { return _CharacterList; } }
        public static int Coin { get { return _Coin; } }
        /// <summary>
        /// Saves on every set, even when the value is unchanged.
        /// </summary>
        public static bool ControlGuide { get { return _ControlGuide; }
            set
            { 
                _ControlGuide = value;
                ES3.Save(_ControlGuideKey, _ControlGuide, _Settings);
            }
        }
        public static int CurrUnlockedLevelArray { get { return _CurrUnlockedLevelArray; } }
        /// <summary>
        /// Music and SFX save and notify AudioController only when the value actually changes.
        /// </summary>
        public static bool Music { get { return _Music; } set { if (value != _Music) { _Music = value; ES3.Save(_MusicKey, _Music, _Settings); AudioController.EnableMusic(_Music); } }  }
        public static List<int> SavePointList { get { return _SavePointList; } }
        public static int CurrCharacter { get { return _CurrCharacter; } }
        public static bool SFX { get { return _SFX; } set { if (value!=_SFX) { _SFX = value;ES3.Save(_SFXKey, _SFX, _Settings); AudioController.EnableAmbienceSound(_SFX); } } }
        #endregion

        #region Method
        public static void CleanLevel(int array)
        {
            // A locked array (-1) stays locked; an unlocked one drops back to 0 and is saved.
            if (_SavePointList[array]>-1)
            {
                _SavePointList[array] = 0;
                ES3.Save(_SPLKey, _SavePointList, _Settings);
            }
        }
        public static void UpdateCoin(int count=1)
        { 
            // Zero returns without a save. A negative count subtracts, with no floor here, so
            // callers check the balance first.
            if (count == 0)
            {
                return;
            }

            _Coin+=count;
            ES3.Save(_CoinKey, _Coin, _Settings);
        }
        
        public static void SaveLevel(int array,int level,bool useCoin=false)
        {
            //此段保存的level必須大于已经保存的level;
            if (_SavePointList[array]<level)
            {
                if (useCoin)
                {
                    // With 3 coins and a price of 5, 3 - 5 < 0, so nothing is paid or saved.
                    if (_Coin-Physics2DManager.Settings.savePointPrice<0)
                        return;
                    UpdateCoin(-Physics2DManager.Settings.savePointPrice);
                }                
                // Saving into a locked array unlocks it and makes it the current unlocked array.
                if (_SavePointList[array]==-1)
                {
                    _CurrUnlockedLevelArray=array;
                }
                _SavePointList[array]=level;

                ES3.Save(_SPLKey, _SavePointList, _Settings);
            }         
        }
        
        public static void SelectCharacter(int index)
        { 
            // Only the range and a repeat choice are checked here.
            if(index < 0 || index >= _CharacterList.Count || _CurrCharacter == index)
                return;

            _CurrCharacter = index;
            ES3.Save(_CurrCharacterKey, _CurrCharacter, _Settings);
        }

        public static void UnlockCharacter(int index,int coin=0)
        { 
            // Fails on a bad index, too few coins or a character that is already unlocked.
            // Otherwise it pays, unlocks, saves and then selects the character.
            if(index < 0 || index >= _CharacterList.Count || _Coin - coin < 0 || _CharacterList[index])
                return;
            
            UpdateCoin(-coin);
            _CharacterList[index] = true;
            ES3.Save(_CharacterKey, _CharacterList, _Settings);
            SelectCharacter(index);
        }

        public static void CollectionTriggerHandler()
        {
            DataSaver.UpdateCoin();
        }
        
        static void LoadCharacterData ()
        {
            var flag	=false;

            _CurrCharacter 	= ES3.Load(_CurrCharacterKey, 0, _Settings);

            _CharacterList		=ES3.Load(_CharacterKey  , new List<bool>() , _Settings);

            // Pads the stored list up to the configured character count: the first entry is
            // unlocked and the rest are locked. Extra stored entries are kept, and a save happens
            // only if padding occurred.
            for (var i = 0; i < Physics2DManager.Settings.characterList.Count; i++)
            {
                if (i >= _CharacterList.Count)
                {
                    if (i == 0)
                        _CharacterList.Add(true);
                    else
                        _CharacterList.Add(false);

                    flag	= true;
                }
            }

            if (flag)
            {
                ES3.Save(_CharacterKey, _CharacterList, _Settings);
            }
        }
        
        static void LoadLevelData ()
        {
            // In the editor, resetLevel discards the stored save points before they are loaded.
            if (Application.isEditor && _Inc.resetLevel)
            {
                ES3.DeleteKey(_SPLKey, _Settings);
            }

            _SavePointList 				= ES3.Load(_SPLKey, new List<int>(), _Settings);

            var flag = false;

            // Pads the list to the number of level arrays and sets _CurrUnlockedLevelArray to the
            // last configured index that is not -1.
            for (var i = 0; i < Physics2DManager.Instance.levelData.levelListList.Count; i++)
            {
                if (i >= _SavePointList.Count)
                {
                    if (i == 0)
                        _SavePointList.Add(0);
                    else
                        _SavePointList.Add(-1);//第一个是0
                    flag = true;
                }
                if (_SavePointList[i] > -1)
                {
                    _CurrUnlockedLevelArray = i;
                }
            }

            // Editor-only openAllLevel turns each -1 into 0 and makes the last array current.
            if (Application.isEditor && _Inc.openAllLevel)
            {
                for (var i = 0; i < _SavePointList.Count; i++)
                {
                    if (_SavePointList[i] == -1)
                    {
                        _SavePointList[i] = 0;
                        _CurrUnlockedLevelArray = _SavePointList.Count - 1;
                        flag = true;
                    }
                }
            }

            if (flag)
            {
                ES3.Save(_SPLKey, _SavePointList, _Settings);
            }
        }
        #endregion


        #region Mono
        void Awake()
        {
            _Inc = this;

            _Settings = new ES3Settings(ES3.EncryptionType.AES, "YOUR_SAVE_ENCRYPTION_PASSWORD");

            // Defaults when a key is absent: 0 coins, the guide off, music and SFX on.
            _Coin		                = ES3.Load(_CoinKey  , 0, _Settings);

            _ControlGuide               = ES3.Load(_ControlGuideKey  , false, _Settings);

            _Music                      = ES3.Load(_MusicKey , true , _Settings);

            _SFX                        = ES3.Load(_SFXKey   , true , _Settings);

            LoadCharacterData();
            LoadLevelData();
        }

        void Start()
        { 
            // Each collection trigger action then adds one coin.
            KActionManager.AddAction(Physics2DCollectionTrigger.TriggerActionID , CollectionTriggerHandler);
        }

		#endregion
    }
}
