/*
 * Share takes flags and a title; the payload text, link and image are optional and default to
 * null.
 */
using System;

using Splat;

namespace MelnoVia.Core.Services
{
    public interface IZenritixSharingService
    {
        void Share(ZenritixShareFlags howToShare,
            string shareMessageTitle,
            string sharePayload = null, Uri urlToShare = null, IBitmap imageToShare = null);
    }
}
