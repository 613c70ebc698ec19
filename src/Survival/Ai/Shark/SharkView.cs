/*
 * Shark view that adds nothing to BaseDamageableView.
 */
using Survival.Ai.Enemy;
using UnityEngine;

namespace Survival.Ai.Shark {
    public class SharkView: BaseDamageableView
    {

    }
}
