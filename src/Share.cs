/*
 * Captures the screen as a PNG, saves it in the app's persistent data folder and, outside the
 * Unity editor, offers it through Android's share sheet with an ACTION_SEND intent built from JNI
 * wrapper calls. ShareScreenshot is a coroutine, so it must be run with StartCoroutine. It raises
 * isProcessing while it works and finally re-enables the GUITexture on the same GameObject.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class Share : MonoBehaviour
{
    bool isProcessing = false;

    public Texture2D icon;

    void Update()
    {
    }

    public IEnumerator ShareScreenshot()
    {
        // Raised before the first yield, so the flag is already true while the coroutine waits for
        // the frame to finish.
        isProcessing = true;
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // create the texture
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // put buffer into texture
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        // convert texture to PNG
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        // save our test image (could be loaded anywhere)
        string destination = Path.Combine(Application.persistentDataPath,
            System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        // The file name has one-second resolution, so two captures in the same second write the
        // same path and the later one replaces the earlier.
        File.WriteAllBytes(destination, dataToSave);

        // Every non-editor build takes this branch. The intent carries the saved file as
        // EXTRA_STREAM plus a fixed text and subject, and it is started from Unity's current
        // activity.
        if (!Application.isEditor)
        {
            // block to open the file and share it ------------START
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);
            // block to open the file and share it ------------END
        }

        isProcessing = false;

        GetComponent<GUITexture>().enabled = true;
    }
}
