/*
 * Empty event arguments, where the event's own type is the whole signal.
 */
using System;

namespace BlitzFramework.Media {
    public class PlayFileEventArgs : EventArgs {
        public PlayFileEventArgs() : base() {}
    }
}
