// Stand-in for the game's server: asset routes (bundles as a few bytes, sound bundles as a short silent WAV, tutorial movies, terms page).
using System.IO;
using System.Text;

namespace GameServer
{
    public static class Assets
    {
        public static byte[] Get(string path, out string type)
        {
            type = "application/octet-stream";
            if (path.StartsWith("/resource/AssetBundle/Android/sound/")) { type = "audio/wav"; return Wav(); }
            if (path.StartsWith("/resource/AssetBundle/Android/") || path.StartsWith("/resource/tutorial/")) return Encoding.ASCII.GetBytes("BUNDLE " + path);
            if (path == "/webview/term.php") { type = "text/html; charset=utf-8"; return Encoding.UTF8.GetBytes("<html><body><h1>利用規約</h1><p>Terms of service.</p></body></html>"); }
            return null;
        }

        // 0.5 s of silence: RIFF/WAVE, PCM, mono, 16-bit, 8000 Hz.
        public static byte[] Wav()
        {
            int n = 8000;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write("RIFF"u8); w.Write(36 + n); w.Write("WAVE"u8);
            w.Write("fmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            w.Write("data"u8); w.Write(n); w.Write(new byte[n]);
            return ms.ToArray();
        }
    }
}
