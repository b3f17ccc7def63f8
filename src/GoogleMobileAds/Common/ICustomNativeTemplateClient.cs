using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The names from GetAvailableAssetNames are the keys passed to GetText, GetImageByteArray and
    /// PerformClick.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the template id;
        string GetTemplateId();

        // Gets a image for a asset key as a byte array
        byte[] GetImageByteArray(string key);

        // Gets the available assets.
        List<string> GetAvailableAssetNames();

        // Gets the value of a text asset.
        string GetText(string key);

        // Call when the user clicks on a certain asset.
        void PerformClick(string assetName);

        // Records the impression.
        void RecordImpression();
    }
}
