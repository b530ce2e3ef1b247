/*
 * Empty event arguments, where the event's own type is the whole signal.
 */
using System;
namespace BlitzFramework.Media {
    public class CloseFileEventArgs : EventArgs {
        public CloseFileEventArgs() : base() { }
    }
}
