/*
 * Chooses a High, Mid or Low quality level, keeps it in PlayerPrefs, and tells listeners through
 * QualityChangeEvent. Awake stores the component as Instance, and Start calls Init after that, so
 * QualityInit can read this component's thresholds. Init first looks for a saved level. Only when
 * none is saved does it judge the device's memory, CPU frequency and shader level.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Weltavex
{
    [ExecuteInEditMode]
    public class KQuality : MonoBehaviour
    {
        /// <summary>
        /// Compared with SystemInfo.systemMemorySize, which Unity reports in megabytes. The high
        /// threshold must be strictly exceeded.
        /// </summary>
        public int androidHighMemory;

        public int androidLowMemory;

        public int androidHighFrequency;

        public int androidLowFrequency;

        /// <summary>
        /// Compared with SystemInfo.graphicsShaderLevel: a device reaches High at 30 or more, and
        /// may fall to Low at 20 or less.
        /// </summary>
        public int androidHighShaderLevel = 30;

        public int androidLowShaderLevel = 20;

        public static KQuality Instance;

        public enum QualityEnum
        {
            /// <summary>
            /// The numbers are what gets saved in PlayerPrefs, so Mid is stored as 2 even though it
            /// ranks between High and Low.
            /// </summary>
            UnKnown = -1,
            High = 0,
            Low = 1,
            Mid = 2
        }

        public static event Action<QualityEnum> QualityChangeEvent;
        static QualityEnum _Quality = QualityEnum.UnKnown;
        public static QualityEnum Quality
        {
            get
            {
                return _Quality;
            }
            set
            {
                // Setting the level it already has does nothing: no event fires and nothing is
                // written.
                if (_Quality != value)
                {
                    _Quality = value;
                    if (QualityChangeEvent != null)
                    {
                        QualityChangeEvent(_Quality);
                    }
                    // The save comes after the event, so listeners see the new level before it is
                    // stored.
                    PlayerPrefs.SetInt("Quality_www", (int)_Quality);
                }
            }
        }

        void Awake()
        {
            // QualityInit reads its thresholds from Instance, so it fails if Init runs before any
            // KQuality has woken.
            Instance = this;
        }

        void OnEnable()
        {
            InitIOSList();
        }

        void Start()
        {
            Init();
        }

        /// <summary>
        /// 画质初始化
        /// </summary>
        public static void Init()
        {
            // The backing field is set directly, so loading a saved level does not save it again.
            // A missing key gives -1, which is UnKnown.
            _Quality = (QualityEnum)PlayerPrefs.GetInt("Quality_www", -1);
            if (_Quality == QualityEnum.UnKnown)
            {
                QualityInit();
            }
            else
            {
                // A saved level is announced only in play mode. A freshly measured level is set
                // through Quality, which raises the event even in the editor.
                if (QualityChangeEvent != null && Application.isPlaying)
                {
                    QualityChangeEvent(_Quality);
                }
            }
        }

        static void InitIOSList()
        {
        }

        /// <summary>
        /// 画质策略
        /// </summary>
        static void QualityInit()
        {
            // High needs all three tests to pass. For example, with androidHighMemory 3000, a 4000
            // MB device must also beat the frequency threshold and reach shader level 30.
            if (SystemInfo.systemMemorySize > Instance.androidHighMemory
                && SystemInfo.processorFrequency > Instance.androidHighFrequency
                && SystemInfo.graphicsShaderLevel >= Instance.androidHighShaderLevel)
            {
                Quality = QualityEnum.High;
            }
            else if (SystemInfo.processorFrequency < Instance.androidLowFrequency
                && SystemInfo.systemMemorySize < Instance.androidLowMemory
                && SystemInfo.graphicsShaderLevel <= Instance.androidLowShaderLevel)
            {
                // Low likewise needs all three tests. One value at or above its low threshold is
                // enough to make the device Mid.
                Quality = QualityEnum.Low;
            }
            else
            {
                Quality = QualityEnum.Mid;
            }
        }
    }
}
