using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using BranoTor.Helpers.Interfaces;
using BranoTor.Models.Data;

namespace BranoTor.Helpers.Implementations
{
    /// <summary>
    /// Takes a photo with the phone's camera; an unavailable camera gives a result marked not
    /// supported, with no file.
    /// </summary>
    public class CameraHelper : ICameraHelper
    {
        public async Task<CameraResult> CapturePhotoAsync(StoreCameraMediaOptions storeCameraMediaOptions)
        {
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return new CameraResult { IsSupported = false };
            }

            var file = await CrossMedia.Current.TakePhotoAsync(storeCameraMediaOptions);
            return new CameraResult { File = file, Path = file?.Path, IsSupported = true };
        }
    }
}
