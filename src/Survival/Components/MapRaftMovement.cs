/*
 * Bobs an object endlessly. Whenever no sequence is running, Update starts one that eases up to
 * _height and back, and its completion clears the flag.
 */
using DG.Tweening;
using UnityEngine;

namespace Survival.Components
{
    public class MapRaftMovement : MonoBehaviour
    {
        [SerializeField] private float _duration;
        private bool _playing;
        private Sequence _move;
        [SerializeField] private float _height;

        private void Update()
        {
            if (_playing)
                return;
            _playing = true;
            _move = DOTween.Sequence()
                .Append(transform.DOMove(new Vector3(0, _height, 0), _duration).SetEase(Ease.InCubic))
                .Append(transform.DOMove(new Vector3(0, 0, 0), _duration).SetEase(Ease.OutCubic))
                .OnComplete(Reset);
        }

        public void Reset()
        {
            _playing = false;
        }
    }
}
