/*
 * In Awake, moves go under this object into B's sibling slot and loads a 10-byte buffer into an
 * empty texture. The class also holds a countdown coroutine that deactivates this object, plus
 * helpers that read a file into bytes and wrap bytes in a memory stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class stop : MonoBehaviour
{
    public Text textBox1;
    IEnumerator i;
    public GameObject go;
    public int _int = 10;

    // Start is called before the first frame update
    void Awake()
    {
        // A and B must be children of this transform; otherwise Find returns null and the
        // gameObject access throws.
        GameObject A = transform.Find("A").gameObject;
        GameObject B = transform.Find("B").gameObject;

        go.transform.SetParent(this.transform);
        // Reparenting first puts go last, then B's index moves it into B's slot and shifts B one
        // place later.
        go.transform.SetSiblingIndex(B.transform.GetSiblingIndex());
        Byte[] bytes = new Byte[10];
        Texture2D texture = new Texture2D(0, 0);
        texture.LoadImage(bytes);
    }

    // Update is called once per frame
    void Update()
    {

    }
    private IEnumerator HideAfterCountdown()
    {
        Debug.Log("enter");
        // Counts down in 2-second steps. From 10 it waits five times, about 10 seconds, then
        // resets to 10 and deactivates this object.
        while (_int > 0)
        {
            yield return new WaitForSeconds(2);

            _int -= 2;
        }
        _int = 10;
        gameObject.SetActive(false);
        Debug.Log("false");
    }

    public byte[] SaveImage(string path)
    {
        System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);

        // Reads the whole file in one call. Closing the reader also closes the file stream.
        Byte[] result = binaryReader.ReadBytes((int)fileStream.Length);
        binaryReader.Close();

        return result;

    }

    public void ShowImgByByte(byte[] imgBytesIn)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream(imgBytesIn);
    }
}
