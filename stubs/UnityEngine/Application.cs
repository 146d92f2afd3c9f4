// Stand-in for Unity's UnityEngine.Application as a player build (isEditor false). persistentDataPath comes from the
// setting GAME_DATA_PATH (read at each use; default ~/.local/share/game), created if missing. OpenURL prints the
// address; CaptureScreenshot writes a blank PNG of the screen's size. systemLanguage is the language of the process's
// UI culture (Unknown where SystemLanguage has no such name). Also the blank-PNG encoder the texture
// stand-in uses.
using System;
using System.IO;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static string version => "1.0";

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                if (!culture.IsNeutralCulture) culture = culture.Parent;
                SystemLanguage language;
                return Enum.TryParse(new string(culture.EnglishName.Where(char.IsLetter).ToArray()), out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        // A relative file name is taken under persistentDataPath, as on a device.
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            int scale = Math.Max(1, superSize);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Png.Blank(Screen.width * scale, Screen.height * scale));
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    // A valid PNG of the given size, every pixel transparent black.
    internal static class Png
    {
        public static byte[] Blank(int w, int h)
        {
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[w * 4 + 1];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)w);
            WriteBigEndian(header, 4, (uint)h);
            header[8] = 8; // bits per channel
            header[9] = 6; // RGBA
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            var number = new byte[4];
            WriteBigEndian(number, 0, (uint)data.Length);
            s.Write(number, 0, 4);
            s.Write(body, 0, body.Length);
            WriteBigEndian(number, 0, Crc(body));
            s.Write(number, 0, 4);
        }

        static uint Crc(byte[] bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        static void WriteBigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }
    }
}
