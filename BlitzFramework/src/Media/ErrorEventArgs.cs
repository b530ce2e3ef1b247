/*
 * Event arguments holding an integer error number that is fixed at construction.
 */
using System;

namespace BlitzFramework.Media {
    public class ErrorEventArgs : EventArgs {
        public readonly int ErrNum;
        public ErrorEventArgs(int Err) : base() {
            ErrNum = Err;
        }
    }
}
