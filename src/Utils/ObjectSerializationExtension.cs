/*
 * Extension methods that turn an object into a byte array with BinaryFormatter and back, returning
 * null for null input in both directions.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utils
{
    public static class ObjectSerializationExtension
    {
        /// <summary>
        /// The object's type must be marked serializable, or Serialize throws.
        /// </summary>
        public static byte[] SerializeToByteArray(this object obj)
        {
            if (obj == null)
                return null;
            var bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                return ms.ToArray();
            }
        }
        public static T Deserialize<T>(this byte[] byteArray) where T : class
        {
            if (byteArray == null)
                return null;
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                // Writing the bytes leaves the position at the end, so the seek back to the start
                // is needed before reading.
                memStream.Write(byteArray, 0, byteArray.Length);
                memStream.Seek(0, SeekOrigin.Begin);

                // The as-cast yields null, not an exception, when the stored object is not a T.
                var obj = binForm.Deserialize(memStream) as T;
                return obj;
            }
        }
    }
}
