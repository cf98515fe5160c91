/*
 * Maps an Android content or document URI to a local file path, choosing the method by the URI's
 * provider authority. Document URIs from external storage, downloads, media and Google Drive each
 * have their own branch. Downloads and media are resolved by querying the _data column through
 * getDataColumn. Drive files are copied into the app's downloads directory. Plain content URIs are
 * queried the same way, file URIs return their path, and any case not handled gives null.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using System;
using System.IO;
using Uri = Android.Net.Uri;

namespace ZalsaTra
{
    public class UtilioAndroid
    {
        public static string GetPath(Context context, Uri uri)
        {
            // Document URIs exist only from API 19 on; older devices go straight to the scheme
            // checks in the else branch.
            bool isKitKat = (int)Android.OS.Build.VERSION.SdkInt >= 19;

            if (isKitKat && DocumentsContract.IsDocumentUri(context, uri))
            {
                // A document id like "primary:Download/a.pdf" becomes the external storage
                // directory plus "/Download/a.pdf". Non-primary volumes fall through to null.
                if (isExternalStorageDocument(uri))
                {
                    string docId = DocumentsContract.GetDocumentId(uri);
                    string[] split = docId.Split(':');
                    string type = split[0];

                    if ("primary".Equals(type, StringComparison.OrdinalIgnoreCase))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                }
                else if (isDownloadsDocument(uri))
                {
                    String id = DocumentsContract.GetDocumentId(uri);
                    // The downloads document id is parsed as a numeric row id. A "raw:" id carries
                    // the path itself; any other non-numeric id yields null.
                    if (id.StartsWith("raw:", StringComparison.Ordinal))
                    {
                        return id.Substring(4);
                    }
                    long downloadId;
                    if (!long.TryParse(id, out downloadId))
                    {
                        return null;
                    }
                    Uri contentUri = ContentUris.WithAppendedId(
                    Uri.Parse("content://downloads/public_downloads"), downloadId);
                    return getDataColumn(context, contentUri, null, null);
                }
                else if (isMediaDocument(uri))
                {
                    // An id like "image:42" selects the Images collection and queries _id=42.
                    // Types other than image, video and audio give null.
                    string docId = DocumentsContract.GetDocumentId(uri);
                    string[] split = docId.Split(':');
                    string type = split[0];

                    Uri contentUri = null;
                    if ("image".Equals(type))
                    {
                        contentUri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = MediaStore.Audio.Media.ExternalContentUri;
                    }

                    if (contentUri == null)
                    {
                        return null;
                    }

                    string selection = "_id=?";
                    string[] selectionArgs = new string[]{
                        split[1]
                };
                    return getDataColumn(context, contentUri, selection, selectionArgs);
                }
                else if (isGoogleDriveDocument(uri))
                {
                    // Drive files have no local path, so the content is copied into
                    // DiretorioDownloads under its display name, and the copy's path is returned.
                    String docId = DocumentsContract.GetDocumentId(uri);
                    ICursor cursor = context.ContentResolver.Query(uri, null, null, null, null);
                    int nameIndex = cursor.GetColumnIndex(OpenableColumns.DisplayName);
                    cursor.MoveToFirst();
                    // Path.GetFileName removes any directory part from the display name, so the
                    // copy stays inside the downloads directory.
                    string name = Path.GetFileName(cursor.GetString(nameIndex));
                    string destinationPath = Path.Combine(UtilDiretorioAndroid.DiretorioDownloads, name);

                    // Perform the nested copy into our own internal storage
                    Stream inputStream = context.ContentResolver.OpenInputStream(uri);
                    // FileMode.Create overwrites an existing file of the same name.
                    using (var outputStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write))
                    {
                        inputStream.CopyTo(outputStream);
                    }
                    // Continue with path
                    return destinationPath;
                }
            }
            else
            {
                // For non-document URIs, content is resolved through _data, file gives its own
                // path, and any other scheme gives null.
                if ("content".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    return getDataColumn(context, uri, null, null);
                }
                else if ("file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    return uri.Path;
                }
            }
            return null;
        }
        public static Boolean isGoogleDriveDocument(Android.Net.Uri uri)
        {
            return "com.google.android.apps.docs.storage".Equals(uri.Authority);
        }

        public static Boolean isExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }


        public static Boolean isDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        /// <summary>
        /// Only the _data column of the first row is read. The result is null when the query gives
        /// no cursor or no rows. GetColumnIndexOrThrow throws when the provider lacks that column,
        /// and the cursor is closed in every case.
        /// </summary>
        public static string getDataColumn(Context context, Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }


        /**
        * @param uri The Uri to check.
        * @return Whether the Uri authority is MediaProvider.
        */
        public static Boolean isMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }
    }
}
