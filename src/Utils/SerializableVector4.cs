using System;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// 可序列化的四维向量
    /// </summary>
    [System.Serializable]
    public class SerializableVector4
    {
        /// <summary>
        /// A mutable class mirror of Vector4 that can be marked Serializable. Implicit conversions
        /// let either type stand in for the other. Each conversion allocates a new instance.
        /// </summary>
        public float x;
        public float y;
        public float z;
        public float w;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SerializableVector4"/> class.
        /// </summary>
        /// <param name="rX">The x component.</param>
        /// <param name="rY">The y component.</param>
        /// <param name="rZ">The z component.</param>
        /// <param name="rW">The w component.</param>
        public SerializableVector4(float rX, float rY, float rZ, float rW)
        {
            x = rX;
            y = rY;
            z = rZ;
            w = rW;
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="T:SerializableVector4"/>.
        /// </summary>
        public override String ToString()
        {
            // Uses the current culture, so the decimal separator may be a comma.
            return String.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
        }

        /// <summary>
        /// Gets a Vector4 version of this object.
        /// </summary>
        /// <param name="rValue">The <see cref="T:SerializableVector4"/> to convert into a <see cref="Vector4"/>.</param>
        public static implicit operator Vector4(SerializableVector4 rValue)
        {
            // A null rValue throws here.
            return new Vector4(rValue.x, rValue.y, rValue.z, rValue.w);
        }

        /// <summary>
        /// Gets an instance of this class that's equal to the Vector4 provided.
        /// </summary>
        /// <param name="rValue">The <see cref="T:UnityEngine.Vector4"/> to convert into a <see cref="T:SerializableVector4"/>.</param>
        public static implicit operator SerializableVector4(Vector4 rValue)
        {
            return new SerializableVector4(rValue.x, rValue.y, rValue.z, rValue.w);
        }
    }
}
