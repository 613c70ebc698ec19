/*
 * StatisticsInc adds one to a uid's total, StatisticsAdd adds a given amount, and StatisticEvent
 * carries the updated entry of a listened uid.
 */
using Statistics.Models;
using Zenject;

namespace Statistics.Signals
{
    public class StatisticsInc : Signal<StatisticsInc, string> { }
    public class StatisticsAdd : Signal<StatisticsAdd, string, double> { }
    public class StatisticEvent : Signal<StatisticEvent, string, StatisticEntry> { }
}
