// Stand-in for Plugin.Media (not served): the phone's camera. Taking a photo stores the image file the
// Device was given under the options' directory and name in the app's folder; without one, the camera
// is not available.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public class Media
    {
        readonly string _cameraImage;

        public Media(string cameraImage)
        {
            _cameraImage = cameraImage;
        }

        public bool IsCameraAvailable => _cameraImage != null && File.Exists(_cameraImage);

        public bool IsTakePhotoSupported => IsCameraAvailable;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!IsCameraAvailable)
                throw new NotSupportedException("No camera available.");
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), options.Directory ?? "");
            Directory.CreateDirectory(folder);
            var name = Path.HasExtension(options.Name) ? options.Name : options.Name + Path.GetExtension(_cameraImage);
            var path = Path.Combine(folder, name);
            File.Copy(_cameraImage, path, true);
            return Task.FromResult(new MediaFile(path));
        }
    }

    public static class CrossMedia
    {
        public static Media Current { get; set; } = new Media(null);
    }
}
