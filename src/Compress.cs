/*
 * Converts strings and byte arrays to and from compressed form. The string pair gzips the UTF-8
 * text, puts a 4-byte uncompressed length in front, and Base64-encodes the result.
 * DecompressString reverses those steps and uses that length to cap how much it reads. The byte
 * pair uses raw Deflate with no length prefix and no Base64, so output from one pair cannot be
 * read by the other. All methods are static and share no state.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

public class Compress : MonoBehaviour
{
    // Compress/Decompress full strings
    public static string CompressString(string text)
    {
        byte[] uncompressedBytes = Encoding.UTF8.GetBytes(text);
        MemoryStream outputStream = new MemoryStream();

        // leaveOpen is true, so disposing gzip flushes the final block and trailer but keeps
        // outputStream readable.
        using (var gzip = new GZipStream(outputStream, CompressionMode.Compress, true))
        {
            gzip.Write(uncompressedBytes, 0, uncompressedBytes.Length);
        }

        // Writing left Position at the end, so the stream is rewound before it is read back.
        outputStream.Position = 0;
        byte[] compressedBytes = new byte[outputStream.Length];
        outputStream.Read(compressedBytes, 0, compressedBytes.Length);

        // Bytes 0 to 3 hold the uncompressed UTF-8 byte count in BitConverter's platform byte
        // order, and the gzip data follows; for example "héllo" is 6 bytes, so the header holds 6.
        byte[] result = new byte[compressedBytes.Length + 4];
        Buffer.BlockCopy(compressedBytes, 0, result, 4, compressedBytes.Length);
        Buffer.BlockCopy(BitConverter.GetBytes(uncompressedBytes.Length), 0, result, 0, 4);

        return Convert.ToBase64String(result);
    }

    public static string DecompressString(string compressedText)
    {
        byte[] compressedBytes = Convert.FromBase64String(compressedText);

        using (MemoryStream inputStream = new MemoryStream())
        {
            // Reads back the byte count that CompressString wrote into the header.
            int length = BitConverter.ToInt32(compressedBytes, 0);
            if (length < 0)
            {
                throw new InvalidDataException("Invalid decompressed length.");
            }

            // Skips the 4-byte header so the gzip stream sees only compressed data.
            inputStream.Write(compressedBytes, 4, compressedBytes.Length - 4);
            inputStream.Position = 0;

            using (var outputStream = new MemoryStream())
            {
                using (var gzip = new GZipStream(inputStream, CompressionMode.Decompress))
                {
                    byte[] buffer = new byte[81920];
                    int remaining = length;
                    int read;
                    // Stops after length bytes or at end of stream, so output never exceeds the
                    // header count; a length of 100000 reads 81920 and then 18080.
                    while (remaining > 0 && (read = gzip.Read(buffer, 0, Math.Min(buffer.Length, remaining))) > 0)
                    {
                        outputStream.Write(buffer, 0, read);
                        remaining -= read;
                    }
                }

                return Encoding.UTF8.GetString(outputStream.ToArray());
            }
        }
    }

    // Compress/Decompress raw byte data
    public static byte[] CompressBytes(byte[] data)
    {
        var output = new MemoryStream();

        // Raw Deflate is used here, with no gzip header and no length prefix. Disposing the stream
        // flushes it, and ToArray still works on the closed MemoryStream.
        using (var deflateStream = new DeflateStream(output, System.IO.Compression.CompressionLevel.Optimal))
        {
            deflateStream.Write(data, 0, data.Length);
        }

        return output.ToArray();
    }

    public static byte[] DecompressBytes(byte[] data)
    {
        var input = new MemoryStream(data);
        var output = new MemoryStream();

        using (var deflateStream = new DeflateStream(input, CompressionMode.Decompress))
        {
            // Reads to the end of the data with no size limit.
            deflateStream.CopyTo(output);
        }

        return output.ToArray();
    }
}
