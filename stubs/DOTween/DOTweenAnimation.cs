// Stand-in for DOTween Pro's DOTweenAnimation: a component the scene configures, which starts its tween in Start.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    /// <summary>
    /// Only Move exists here; DOTween Pro's animation type offers many more.
    /// </summary>
    public enum DOTweenAnimationType
    {
        Move
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public Component target;
        public DOTweenAnimationType animationType = DOTweenAnimationType.Move;
        public Vector3 endValueV3;
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();
        private Tween tween;

        private void Start()
        {
            if (target == null)
            {
                target = transform;
            }
            tween = target.transform.DOMove(endValueV3, duration).SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType)
                .OnComplete(() => onComplete.Invoke());
            tween.id = id;
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        public void DOPlay()
        {
            tween?.Play();
        }

        public void DOPause()
        {
            tween?.Pause();
        }
    }
}
