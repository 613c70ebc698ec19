/*
 * Keeps a running total per uid, fed by the StatisticsInc and StatisticsAdd signals it subscribes
 * to in its constructor; an Inc counts as adding 1. After each add, if Listen marked the uid, it
 * fires StatisticEvent with the updated entry. Listening twice has no extra effect, because the
 * set holds each uid once.
 */
using System.Collections.Generic;
using Statistics.Models;
using Statistics.Signals;

namespace Statistics
{
    /// <summary>
    /// Счётчики игровой статистики.
    /// </summary>
    public class StatisticsManager
    {
        private readonly StatisticEvent _onEvent;
        private readonly Dictionary<string, StatisticEntry> _entries = new();
        private readonly HashSet<string> _listened = new();

        public StatisticsManager(StatisticsInc onInc, StatisticsAdd onAdd, StatisticEvent onEvent)
        {
            _onEvent = onEvent;
            onInc.Listen(uid => Add(uid, 1));
            onAdd.Listen(Add);
        }

        public StatisticEntry GetEntry(string uid)
        {
            return _entries.TryGetValue(uid, out var entry) ? entry : null;
        }

        public StatisticEntry GetLocalEntry(string uid)
        {
            return GetEntry(uid);
        }

        public void Listen(string uid)
        {
            _listened.Add(uid);
        }

        public void Unlisten(string uid)
        {
            _listened.Remove(uid);
        }

        private void Add(string uid, double value)
        {
            if (!_entries.TryGetValue(uid, out var entry))
            {
                // A total starts only on the first add, so GetEntry returns null for a uid that
                // was never added; the chained assignment both creates the entry and stores it.
                entry = _entries[uid] = new StatisticEntry();
            }
            entry.Total += value;
            if (_listened.Contains(uid))
            {
                _onEvent.Fire(uid, entry);
            }
        }
    }
}
