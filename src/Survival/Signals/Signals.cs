/*
 * Declares the game's signal types. Each is a Zenject Signal whose generic arguments after the
 * first give the payload that Fire takes and listeners receive. For example, AddItem carries an
 * item uid and a count, and Swimming carries whether the player is below y = 0.
 */
using DefaultNamespace.Survival.Ai.Enemy;
using Survival.Components;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Damage and DamageOnZombieRaft share the same string and int payload. DamageWithPosition adds
    /// a Vector3.
    /// </summary>
    public class Damage : Signal<Damage, string, int> { }
    public class DamageOnZombieRaft : Signal<DamageOnZombieRaft, string, int> { }
    public class DamageWithPosition : Signal<DamageWithPosition, string, int, Vector3> { }
    public class Pause : Signal<Pause, bool> { }
    public class EventMessage : Signal<EventMessage, string, EventMessageType> { }
    public class EnemyCreate : Signal<EnemyCreate, BaseEnemyManager> { }
    public class EnemyDestroy : Signal<EnemyDestroy, BaseEnemyManager> { }
    public class EnemyActionDone : Signal<EnemyActionDone, int, TypeEndAction> { }
    public class PlayerLookAt : Signal<PlayerLookAt, Vector3> { }
    public class Swimming : Signal<Swimming, bool> { }
    public class HideBeltBar : Signal<HideBeltBar, bool> { }
    public class AddItem : Signal<AddItem, string, int> { }
    /// <summary>
    /// Takes a ThingType, while AddItem takes the plain string uid.
    /// </summary>
    public class AddItemMessage : Signal<AddItemMessage, ThingType, int> { }
    public class AddExpirience : Signal<AddExpirience, int> { }
    public class AddSpecialItem : Signal<AddSpecialItem, string> { }
    public class OpenStation : Signal<OpenStation, UIStationComponent> { }
}
