/*
 * Event arguments carrying a file name, which is set once by the constructor and read through a
 * read-only field.
 */
using System;
namespace BlitzFramework.Media {
    public class OpenFileEventArgs : EventArgs {
        public readonly string FileName;

        public OpenFileEventArgs(string filename)
            : base() {
            FileName = filename;
        }
    }
}
