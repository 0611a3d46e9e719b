// Stand-in for the native share sheet plug-in (SocialWorker): prints what would be shared.
using System;
using System.IO;
using UnityEngine;

namespace SWorker
{
    public static class SocialWorker
    {
        public static void CreateChooser(string message, string imagePath, Action<string> callback)
        {
            long size = File.Exists(imagePath) ? new FileInfo(imagePath).Length : 0;
            Debug.Log("SocialWorker.CreateChooser: " + message + " | " + imagePath + " (" + size + " bytes)");
        }
    }
}
