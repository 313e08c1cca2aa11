/*
 * Declares one awaitable photo capture that takes Media Plugin storage options and returns a
 * CameraResult.
 */
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using BranoTor.Models.Data;

namespace BranoTor.Helpers.Interfaces
{
    public interface ICameraHelper
    {
        Task<CameraResult> CapturePhotoAsync(StoreCameraMediaOptions storeCameraMediaOptions);
    }
}
