/*
 * Checks small library helpers directly, without starting the host: byte serialization of vectors
 * and of null, string values of scene enums, ten-digit timestamps, null-tolerant Hashtable readers
 * and list helpers, and the OBJ loader's triangulation. Each test builds its inputs in place and
 * asserts on the returned values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Paca.Utils;
using Utils;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void SerializationEnumNamesAndVectorsConvert()
        {
            SerializableVector4 v = new Vector4(1, 2, 3, 4);
            // A round trip through bytes; the conversions between Vector4 and SerializableVector4
            // let the result be compared with a plain Vector4.
            var back = v.SerializeToByteArray().Deserialize<SerializableVector4>();
            Assert.Equal("[1, 2, 3, 4]", back.ToString());
            Assert.Equal(new Vector4(1, 2, 3, 4), (Vector4)back);
            // Null goes both ways without an exception: serializing null gives null bytes, and
            // null bytes deserialize to null.
            Assert.Null(((object)null).SerializeToByteArray());
            Assert.Null(((byte[])null).Deserialize<Hashtable>());
            Assert.Equal(new[] { "Loading", "BoxTest", "WeldadexAR" }, new[] { MScene.Loading, MScene.BoxTest, MScene.WeldadexAR }.Select(s => StringEnum.GetStringValue(s)));
            // An enum member that maps to no string yields null rather than its member name.
            Assert.Null(StringEnum.GetStringValue(ProductItemType.Normal));
        }

        [Fact]
        public void DateTimesAndHashtableReaders()
        {
            // Ten-digit times: seconds from 1970 UTC, read back as this machine's local time, so a local time comes back as it went in.
            Assert.Equal(1515984391, WeldadexDateTime.GetTime(new DateTime(2018, 1, 15, 2, 46, 31, DateTimeKind.Utc)));
            Assert.Equal(new DateTime(2018, 1, 15, 2, 46, 31), WeldadexDateTime.GetTime(1515984391).ToUniversalTime());
            Assert.Equal(new DateTime(2018, 7, 15, 10, 46, 31), WeldadexDateTime.GetTime(WeldadexDateTime.GetTime(new DateTime(2018, 7, 15, 10, 46, 31))));
            var inner = new Hashtable { { "a", 1 } };
            var list = new ArrayList { 1 };
            var t = new Hashtable { { "n", "12" }, { "d", 3.0 }, { "s", "x" }, { "nul", "null" }, { "e", "" }, { "h", inner }, { "l", list } };
            Assert.Same(inner, t.GetHashtable("h"));
            Assert.Null(t.GetHashtable("missing"));
            Assert.Null(((Hashtable)null).GetHashtable("h"));
            // Numbers come back as ints: "12" reads as 12 and 3.0 as 3, while the text "null", an
            // empty string and a missing key all read as 0.
            Assert.Equal(new[] { 12, 3, 0, 0, 0 }, new[] { "n", "d", "nul", "e", "missing" }.Select(k => t.GetHashtableValue(k)));
            Assert.Equal(new[] { "x", "", "" }, new[] { "s", "nul", "missing" }.Select(k => t.GetHashtableStringValue(k)));
            Assert.Same(list, t.GetHashtableArray("l"));
            Assert.Null(t.GetHashtableArray("missing"));
            // AddUnique on a null list starts a new one and skips the repeated "a", so the joined
            // result is "a,b".
            Assert.Equal("a,b", ((List<string>)null).AddUnique("a").AddUnique("b").AddUnique("a").Tostring());
            // A copy keeps null values and gets lists of its own.
            var copy = new Hashtable { { "nul", null }, { "l", list } }.CopyHashtable();
            Assert.True(copy.ContainsKey("nul") && copy["nul"] == null);
            Assert.NotSame(list, copy["l"]);
        }

        [Fact]
        public void ObjLoaderSplitsAQuadInTwoTriangles()
        {
            GameObject loaded = null;
            // The quad face becomes two triangles; in the second face the negative indices count
            // back from the last vertex, so -4, -2 and -1 are vertices 1, 3 and 4.
            new GameObject("loader").AddComponent<OBJLoader>().LoadOBJUtil(
                "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nf 1/1 2/2 3/3 4/4\nf -4 -2 -1\n", g => loaded = g);
            Mesh mesh = loaded.GetComponentInChildren<MeshFilter>().mesh;
            // Nine indices make three triangles: two from the quad and one from the negative-index
            // face.
            Assert.Equal(9, mesh.triangles.Length);
            Assert.Equal(7, mesh.vertexCount);
        }
    }
}
