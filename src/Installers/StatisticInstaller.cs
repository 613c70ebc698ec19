/*
 * Declares the statistics signals and binds the statistics and observer managers as singletons.
 */
using Statistics;
using Statistics.Signals;
using UnityEngine;
using Zenject;

namespace Installers
{
    public class StatisticInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<StatisticsInc>();
            Container.DeclareSignal<StatisticsAdd>();
            Container.DeclareSignal<StatisticEvent>();

            // NonLazy builds the statistics manager at install, before anything injects it; the
            // observer manager waits for first use.
            Container.BindInterfacesAndSelfTo<StatisticsManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Observer.ObserverManager>().AsSingle();
        }
    }
}
