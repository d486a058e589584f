// Stand-in for Unity's UnityWebRequestTexture and DownloadHandlerTexture: a picture's size read from its PNG header, its pixels blank (nothing is drawn here).
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) =>
            new UnityWebRequest(HttpMethod.Get, new Uri(uri), null) { downloadHandler = new DownloadHandlerTexture() };
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        public Texture2D texture { get; private set; }

        public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;

        /// <summary>A PNG's width and height stand big-endian at bytes 16 and 20 (its IHDR chunk).</summary>
        internal override bool Decode()
        {
            if (data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(PngSignature)) return false;
            int At(int i) => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
            texture = new Texture2D(At(16), At(20));
            return true;
        }
    }
}
