using Survival.Ai.Shark;
using UnityEngine;
using Xunit;
using Scene = Example.Scene;

namespace Survival.Tests
{
    public class SharkTests
    {
        [Fact]
        public void SharkPatrolsTowardItsNextWaypoint()
        {
            var shark = Game.Open().Container.Resolve<Shark>();
            Scene.Play(0.1f);
            var target = shark.GetComponentInChildren<Other.SharkWaypoints>().GetPoint(shark.CurrentWaypoint);
            var start = shark.transform.position;

            Scene.Play(5f);

            Assert.True(Vector3.Distance(shark.transform.position, target) < Vector3.Distance(start, target) - 2f);
        }
    }
}
