// Stand-in for the rest of Mono.Android that ZalsaTra names: Manifest, Android.Media (EXIF), Android.Webkit
// (MIME types), Android.Provider (documents, media store), Android.Icu.Text.
using System.Collections.Generic;
using System.IO;
using Android.Content;
using SkiaSharp;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string ReadMediaVideo = "android.permission.READ_MEDIA_VIDEO";
            public const string ReadMediaAudio = "android.permission.READ_MEDIA_AUDIO";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string Camera = "android.permission.CAMERA";
            public const string BatteryStats = "android.permission.BATTERY_STATS";
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string ScheduleExactAlarm = "android.permission.SCHEDULE_EXACT_ALARM";
        }
    }
}

namespace Android.Media
{
    public enum Orientation
    {
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8
    }

    /// <summary>Reads the picture's EXIF orientation (SkiaSharp's codec reports the same numbers).</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        readonly string Arquivo;

        public ExifInterface(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException(filename);
            Arquivo = filename;
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            if (tag != TagOrientation)
                return defaultValue;
            using (var codec = SKCodec.Create(Arquivo))
                return codec == null ? defaultValue : (int)codec.EncodedOrigin;
        }
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        static readonly Dictionary<string, string> Tipos = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif",
            ["bmp"] = "image/bmp", ["webp"] = "image/webp", ["txt"] = "text/plain", ["csv"] = "text/csv", ["html"] = "text/html",
            ["xml"] = "text/xml", ["json"] = "application/json", ["zip"] = "application/zip", ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ["ppt"] = "application/vnd.ms-powerpoint",
            ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation", ["mp3"] = "audio/mpeg",
            ["mp4"] = "video/mp4", ["3gp"] = "video/3gpp", ["wav"] = "audio/x-wav", ["db3"] = "application/octet-stream"
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension of the url's last segment, without query or fragment; "" when none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "";
            var fim = url.IndexOfAny(new[] { '?', '#' });
            var nome = (fim < 0 ? url : url.Substring(0, fim));
            nome = nome.Substring(nome.LastIndexOf('/') + 1);
            var ponto = nome.LastIndexOf('.');
            return ponto < 0 ? "" : nome.Substring(ponto + 1);
        }

        public string GetMimeTypeFromExtension(string extension) => extension != null && Tipos.TryGetValue(extension.ToLowerInvariant(), out var tipo) ? tipo : null;
    }
}

namespace Android.Provider
{
    /// <summary>No document provider is installed here: no uri is a document uri.</summary>
    public static class DocumentsContract
    {
        public static bool IsDocumentUri(Context context, Net.Uri uri) => false;

        public static string GetDocumentId(Net.Uri documentUri)
        {
            var caminho = documentUri.Path ?? "";
            var i = caminho.IndexOf("/document/");
            if (i < 0)
                throw new System.ArgumentException("Invalid URI: " + documentUri);
            return caminho.Substring(i + "/document/".Length);
        }
    }

    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
    }

    public static class MediaStore
    {
        public static class Audio
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/audio/media");
            }
        }

        public static class Images
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/images/media");
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/video/media");
            }
        }
    }
}

namespace Android.Icu.Text
{
    public sealed class IDNA
    {
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string LanguageModelFreeForm = "free_form";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraResults = "android.speech.extra.RESULTS";
    }
}

namespace Android.Locations
{
    public class Address : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string FeatureName { get; set; }
        internal string Linha { get; set; }

        public string GetAddressLine(int index) => index == 0 ? Linha : null;
    }

    /// <summary>No geocoding backend is installed on this machine: IsPresent is false and lookups fail as on such a phone.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }

        public static bool IsPresent => false;

        public System.Threading.Tasks.Task<IList<Address>> GetFromLocationNameAsync(string locationName, int maxResults) => throw new Java.IO.IOException("Service not Available");

        public System.Threading.Tasks.Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults) => throw new Java.IO.IOException("Service not Available");
    }
}
