/*
 * Event arguments carrying a picked media file's path and stream, and whether its source should be
 * deleted.
 */
using System;
using System.IO;

namespace Galdetec.App.Interfaces
{
    public class MediaPickerArgs : EventArgs
    {
        public string FileResultPath { set; get; }

        public Stream FileResultStream { set; get; }

        public bool DeleteSource { set; get; }
    }
}
