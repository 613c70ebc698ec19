using UnityEngine;
using Zenject;

namespace Survival.Views
{
    /// <summary>
    /// Игрок. Сообщает, когда уходит под воду и выходит из неё.
    /// </summary>
    public class Movement : MonoBehaviour
    {
        [Inject] private Signals.Swimming _onSwimming;

        private bool _isSwim;

        private void Update()
        {
            var isSwim = transform.position.y < 0;
            if (isSwim == _isSwim) return;
            _isSwim = isSwim;
            _onSwimming.Fire(isSwim);
        }
    }
}
