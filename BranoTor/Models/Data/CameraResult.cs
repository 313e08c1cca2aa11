/*
 * Carries a captured media file, its path and whether capture is supported.
 */
using Plugin.Media.Abstractions;

namespace BranoTor.Models.Data
{
    public class CameraResult
    {
        public MediaFile File { get; set; }
        public string Path { get; set; }
        public bool IsSupported { get; set; }

    }
}
