/*
 * Picks several photos asynchronously and also raises OnMediaPicked with each MediaFile, so
 * callers can await the list or subscribe.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.Models;

namespace TalroNor.Interfaces
{
    public interface IMultiMediaPickerService
    {
        event EventHandler<MediaFile> OnMediaPicked;
        Task<IList<MediaFile>> PickPhotosAsync();
    }
}
