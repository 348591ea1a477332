/*
 * Sets up the portability factory, then exercises objects it creates: a tree map, a string
 * builder, a SHA-256 digest and a zip writer and reader, each printing one line. The zip part
 * writes an archive into memory and reads it back, so the writer is closed before its bytes are
 * copied for the reader.
 */
using System;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Crypto;
using Intuit.Spc.Foundations.Portability.Io.Zip;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;

/// <summary>
/// Initializes the library and uses a few of the objects it creates through SpcfFactory.Instance.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Called before SpcfFactory.Instance is read; every object below comes from that instance.
        SpcfFactoryImpl.Initialize();
        SpcfFactory factory = SpcfFactory.Instance;

        // The keys go in unsorted, so the printed list shows the order the map itself keeps.
        SpcfTreeMap<string, int> map = factory.CreateTreeMap<string, int>();
        map.Add("pear", 3);
        map.Add("apple", 1);
        map.Add("fig", 2);
        Console.WriteLine("tree map keys: " + string.Join(", ", map.KeyList));

        SpcfStringBuilder text = factory.CreateStringBuilder("portable");
        // The calls can chain because the builder's changing members return the builder itself.
        text.Insert(0, "hello ").Append('!').ToUpperCase();
        Console.WriteLine("string builder: " + text);

        SpcfMessageDigest digest = factory.CreateMessageDigest(SpcfHashAlgorithmEnum.SHA256);
        byte[] hash = digest.ComputeDigest(System.Text.Encoding.UTF8.GetBytes("abc"));
        Console.WriteLine("sha-256 of abc: " + Convert.ToHexString(hash).ToLowerInvariant());

        MemoryStream bytes = new MemoryStream();
        SpcfZipWriter writer = factory.CreateZipWriter(new SpcfStreamImpl(bytes));
        writer.PutNextEntry(factory.CreateZipEntry("notes/hello.txt"));
        byte[] content = System.Text.Encoding.UTF8.GetBytes("zipped text");
        writer.Write(content, 0, content.Length);
        writer.CloseEntry();
        writer.Close();

        // A new stream over a copy of the bytes starts at position zero, while the first stream
        // stands at its end after the writes.
        SpcfZipReader reader = factory.CreateZipReader(new SpcfStreamImpl(new MemoryStream(bytes.ToArray())));
        SpcfZipEntry entry = reader.GetNextEntry();
        byte[] buffer = new byte[100];
        // Only the count actually read is decoded below, so the unused tail of the 100-byte buffer
        // is left out of the text.
        int read = reader.Read(buffer, 0, buffer.Length);
        Console.WriteLine("zip entry " + entry.Name + ": " + System.Text.Encoding.UTF8.GetString(buffer, 0, read));
        reader.Close();
    }
}
