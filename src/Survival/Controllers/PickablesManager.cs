/*
 * Wraps the Pickables database bound by SurvivalInstaller and returns the entry for a uid by
 * delegating to Pickables.Get.
 */
using Survival.Models;

namespace Survival.Controllers
{
    public class PickablesManager
    {
        private readonly Pickables _pickables;

        public PickablesManager(Pickables pickables)
        {
            _pickables = pickables;
        }

        public Pickables.Pickable Get(string uid)
        {
            return _pickables.Get(uid);
        }
    }
}
