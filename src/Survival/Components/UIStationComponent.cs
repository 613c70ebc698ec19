using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// Метка станции (верстак, печь...).
    /// </summary>
    public class UIStationComponent : MonoBehaviour
    {
    }
}
