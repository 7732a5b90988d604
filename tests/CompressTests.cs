using System;
using System.IO;
using Xunit;

// The scripts share static singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CompressTests
{
    [Fact]
    public void StringAndBytesComeBackWhole()
    {
        string text = "Pedang api — ключ 火 ✓ " + new string('a', 500);
        Assert.Equal(text, Compress.DecompressString(Compress.CompressString(text)));

        byte[] data = new byte[3000];
        new Random(1).NextBytes(data);
        Assert.Equal(data, Compress.DecompressBytes(Compress.CompressBytes(data)));
    }

    [Fact]
    public void ShortInputAndNegativeLengthAreRefused()
    {
        Assert.ThrowsAny<ArgumentException>(() => Compress.DecompressString(Convert.ToBase64String(new byte[] { 1, 2, 3 })));

        byte[] negative = Convert.FromBase64String(Compress.CompressString("abc"));
        BitConverter.GetBytes(-1).CopyTo(negative, 0);
        Assert.Throws<InvalidDataException>(() => Compress.DecompressString(Convert.ToBase64String(negative)));
    }
}
