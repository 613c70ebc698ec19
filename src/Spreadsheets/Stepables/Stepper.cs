using System.Collections.Generic;
using Zenject;

namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Каждый кадр шагает все не поставленные на паузу IStepable.
    /// </summary>
    public class Stepper : ITickable
    {
        private readonly List<IStepable> _stepables;

        public Stepper(List<IStepable> stepables)
        {
            _stepables = stepables;
        }

        public void Tick()
        {
            foreach (var stepable in _stepables)
            {
                if (!stepable.IsPaused) stepable.Step();
            }
        }
    }
}
