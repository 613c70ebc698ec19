/*
 * Serializable running total for one statistic, which StatisticsManager adds to.
 */
using System;

namespace Statistics.Models
{
    [Serializable]
    public class StatisticEntry
    {
        public double Total;
    }
}
