/*
 * Title screen. Open starts three loops: a random Spine character plays a one-off animation every
 * few seconds, each light ray sways around its own base angle, and the title shakes in position
 * and rotation without end. Close removes the animation timer and kills the light and title
 * tweens. Init gathers the eligible animation states and spawns the lights spread evenly around a
 * full circle. The start button moves the game to the MainUI status.
 */
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Examples;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using DG.Tweening;
using AnimationState = Spine.AnimationState;

namespace Weltavex
{
    public class IndexWidget : KWidget
    {
        public static IndexWidget Instance;

        public Button startButton;
        public GameObject animParent;
        public Transform lightPrefab;
        public Transform lightParent;
        public int lightCount = 5;
        public float randomAnimIntervalL = 3f;
        public float randomAnimIntervalH = 10f;

        public RectTransform title;

        public float shakePosStrength = 100;
        public float shakeRotStrength = 20;

        public int shakeVibrato = 30;
        public Ease shakeEase = Ease.Linear;

        private List<AnimationState> _states;

        private Transform[] _lights;
        private float[] _lightAngles;
        private WTimerManager.Timer _randomAnimTimer;
        private float _lightAngle;

        public override void Close(float duration = 0.5f)
        {
            base.Close(duration);

            // Removing the timer ends the self-rescheduling RandomAnim chain.
            WTimerManager.RemoveTimer(ref _randomAnimTimer);

            for (int i = 0; i < _lights.Length; i++)
            {
                _lights[i].DOKill();
            }

            title.DOKill();
        }

        public override void Init()
        {
            base.Init();
            startButton.onClick.AddListener(StartButtonClicked);

            // Only skeletons with more than one animation join the pool, since RandomAnim plays
            // both "idle2" and "idle".
            SkeletonGraphic[] temp = animParent.GetComponentsInChildren<SkeletonGraphic>();
            if (temp != null)
            {
                _states = new List<AnimationState>();
                for (var i = 0; i < temp.Length; i++)
                {
                    if (temp[i].SkeletonData.Animations.Count > 1)
                    {
                        _states.Add(temp[i].AnimationState);
                    }
                }
            }

            _lights = new Transform[lightCount];
            _lightAngles = new float[lightCount];

            // 错开的角度
            _lightAngle = 360.0f / lightCount;

            // With lightCount 5 the spacing is 72 degrees, giving base inputs 0, 72, 144, 216 and
            // 288. Each input goes through KUtils.NormalDistribution before it becomes the light's
            // starting rotation.
            for (int i = 0; i < lightCount; i++)
            {
                _lights[i] = KSpawnPool.SpawnByDefault(lightPrefab, lightParent, true);
                _lightAngles[i] = KUtils.NormalDistribution(_lightAngle * i);
                _lights[i].eulerAngles = new Vector3(0, 0, _lightAngles[i]);
            }
        }

        public override void Open(float duration = 0.5f)
        {
            base.Open(duration);
            RandomAnim();
            RandomLight();

            // Position and rotation shakes each last 1 s and loop indefinitely until Close kills
            // them.
            title.DOShakeAnchorPos(1, shakePosStrength, shakeVibrato)
                .SetLoops(-1)
                .SetEase(shakeEase);

            title.DOShakeRotation(1, shakeRotStrength, shakeVibrato)
                .SetLoops(-1)
                .SetEase(shakeEase);
        }

        private void RandomAnim()
        {
            // One random eligible state is chosen, so _states must hold at least one entry.
            var state = _states[Random.Range(0, _states.Count)];
            // Plays "idle2", then "idle", with the second call given a random value from 0 to 2.
            Physics2DObject.PlayAnimStatic(state, "idle2", false, false);
            Physics2DObject.PlayAnimStatic(state, "idle", true, true, Random.Range(0, 2.0f));

            // Reschedules itself after a random wait, 3 to 10 s with the defaults.
            float t = Random.Range(randomAnimIntervalL, randomAnimIntervalH);
            _randomAnimTimer = WTimerManager.AddTimer(t, RandomAnim, this, false);
        }

        private void RandomLight()
        {
            for (int i = 0; i < _lights.Length; i++)
            {
                RandomLight(i);
            }
        }

        private void RandomLight(int i)
        {
            // Targets a random angle within half the spacing on either side of the base. For
            // example, spacing 72 and base 144 give a target between 108 and 180, reached over a
            // random duration. On completion it recurses for the same light, so it sways until
            // Close kills the tween.
            _lights[i].DOLocalRotate(Vector3.forward * (Random.Range(-_lightAngle * 0.5f, _lightAngle * 0.5f) + _lightAngles[i]),
                    Random.Range(randomAnimIntervalL, randomAnimIntervalH),
                    RotateMode.Fast)
                .OnComplete(() =>
                {
                    RandomLight(i);
                });
        }

        private void StartButtonClicked()
        {
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.MainUI);
            SoundManager.PlayButtonClick();
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
