// Build tool: writes CS_Part_to_part_fitting_Net_j003.resources, the dialog's resources that the first
// commit does not hold. Every image list gets as many plain grey placeholder images as the dialog's
// InitializeComponent names keys for, the two pictures a grey image, the form a grey icon. The keys
// are the dialog's own hidden-string ids, so they are looked up the same way the dialog does.
// Usage (run under Mono by CSParttopartfitting.csproj): mono DialogResources.exe <output.resources>
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using pelnovel;

internal static class DialogResources
{
    // Image list resource id -> number of images (the dialog's SetKeyName calls).
    private static readonly int[,] ImageLists =
    {
        { 7704, 2 }, { 6267, 8 }, { 5330, 4 }, { 5802, 2 }, { 5636, 2 }, { 5728, 6 }, { 4286, 27 }, { 4656, 2 },
        { 5018, 6 }, { 4934, 2 }, { 3246, 6 }, { 3178, 4 }, { 3552, 2 }, { 3400, 2 }, { 3728, 2 },
    };

    private static readonly int[] Pictures = { 6200, 4636 };

    private const int IconId = 3796;

    private static void Main(string[] args)
    {
        using (ResourceWriter writer = new ResourceWriter(args[0]))
        {
            for (int i = 0; i < ImageLists.GetLength(0); i++)
            {
                writer.AddResourceData(StringTable.aju(ImageLists[i, 0]), typeof(ImageListStreamer).AssemblyQualifiedName, ImageStream(ImageLists[i, 1], 16));
            }
            foreach (int id in Pictures)
            {
                writer.AddResource(StringTable.aju(id), Plain(64));
            }
            writer.AddResource(StringTable.aju(IconId), Icon.FromHandle(Plain(32).GetHicon()));
        }
    }

    private static Bitmap Plain(int size)
    {
        Bitmap bitmap = new Bitmap(size, size);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(Color.LightGray);
        }
        return bitmap;
    }

    /// <summary>
    /// The serialized form of an ImageListStreamer holding count grey images. Mono cannot serialize
    /// an ImageListStreamer itself, so its "Data" (an "MSFt" mark, then run-length pairs of the
    /// image-list header and one bitmap with the images four to a row) is written here directly.
    /// </summary>
    private static byte[] ImageStream(int count, int size)
    {
        int columns = 4;
        int width = columns * size;
        int height = (count + columns - 1) / columns * size;
        int stride = (width * 3 + 3) / 4 * 4;

        MemoryStream plain = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(plain);
        writer.Write(new byte[] { (byte)'I', (byte)'L', 1, 1 });
        writer.Write((ushort)count);
        writer.Write((ushort)count);
        writer.Write((ushort)columns);
        writer.Write((ushort)size);
        writer.Write((ushort)size);
        writer.Write(uint.MaxValue);
        writer.Write((ushort)0);
        for (int i = 0; i < 4; i++)
        {
            writer.Write((short)-1);
        }
        writer.Write(new byte[] { (byte)'B', (byte)'M' });
        writer.Write(54);
        writer.Write(0);
        writer.Write(54);
        writer.Write(40);
        writer.Write(width);
        writer.Write(height);
        writer.Write((short)1);
        writer.Write((short)24);
        writer.Write(0);
        writer.Write(stride * height);
        writer.Write(new byte[16]);
        for (int i = 0; i < stride * height; i++)
        {
            writer.Write((byte)0xC0);
        }
        writer.Flush();

        byte[] bytes = plain.ToArray();
        MemoryStream packed = new MemoryStream();
        packed.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
        for (int i = 0; i < bytes.Length;)
        {
            int run = 1;
            while (i + run < bytes.Length && run < 255 && bytes[i + run] == bytes[i])
            {
                run++;
            }
            packed.WriteByte((byte)run);
            packed.WriteByte(bytes[i]);
            i += run;
        }

        MemoryStream serialized = new MemoryStream();
        new BinaryFormatter().Serialize(serialized, new StreamData(packed.ToArray()));
        return serialized.ToArray();
    }

    [Serializable]
    private class StreamData : ISerializable
    {
        private readonly byte[] data;

        public StreamData(byte[] data)
        {
            this.data = data;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.SetType(typeof(ImageListStreamer));
            info.AddValue("Data", data);
        }
    }
}
