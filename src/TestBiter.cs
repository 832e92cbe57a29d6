/*
 * A test panel for BufferBite. OnGUI draws editable key, input and output fields. "Bite!" turns
 * the UTF-8 input into base64 output using the UTF-8 key, and "DeBite!" runs the reverse from the
 * base64 output back into the input field.
 */
using UnityEngine;
using System.Security;
using System.Security.Cryptography;
using System;


public class TestBiter : MonoBehaviour
{
    private string Key = "the key";
    private string Input = "plain text";
    private string Output = "Cqti5CHjBd+sZ5X+Ki4KPQ==";

    private void OnGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        // TextField returns the edited text each frame; assigning it back to the field is what
        // keeps the edits between OnGUI calls.
        GUILayout.Label("KEY:"); Key = GUILayout.TextField(Key);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Input:"); Input = GUILayout.TextField(Input);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Output:"); Output = GUILayout.TextField(Output);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Bite!"))
        {
            byte[] keyBuffer = RecordHelper.GetUTF8Bytes(Key);

            // Logs the key's bytes in hex along with its byte length, so the key actually used can
            // be checked.
            Debug.Log(BitConverter.ToString(keyBuffer) + ",L:" + keyBuffer.Length);
            byte[] inputBuffer = RecordHelper.GetUTF8Bytes(Input);
            Debug.Log(BitConverter.ToString(inputBuffer));

            byte[] bytes = BufferBite.BiteBuffer(inputBuffer, keyBuffer);
            Debug.Log(BitConverter.ToString(bytes));

            Output = System.Convert.ToBase64String(bytes);
        }
        if (GUILayout.Button("DeBite!"))
        {
            byte[] keyBuffer = RecordHelper.GetUTF8Bytes(Key);
            // Throws FormatException when Output is not valid base64.
            byte[] bytes = System.Convert.FromBase64String(Output);
            byte[] resultBuffer = BufferBite.DebiteBuffer(bytes, keyBuffer);
            Input = RecordHelper.GetUTF8String(resultBuffer);
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }
}
