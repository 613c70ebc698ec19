using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using Survival.Ai.Raft;
using Survival.Controllers;
using Survival.Models;
using Survival.Views;
using SharkManager = Survival.Ai.Shark.SharkManager;

namespace Survival.Controllers
{
}
