/*
 * Zenject signals that each carry one Marker: one to listen to a marker, one to stop listening.
 */
using Markers.Models;
using Zenject;

namespace Markers.Signals
{
    public class ListenMarker : Signal<ListenMarker, Marker> { }
    public class UnlistenMarker : Signal<UnlistenMarker, Marker> { }
}
