/*
 * Grabs a square region of the screen at the end of a frame, shows it as a sprite on the game-over
 * page and writes it as a PNG into persistent storage. TakeScreenshot starts the coroutine chain,
 * and Screenshot holds the reused texture.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class CaptureScreenshot : MonoBehaviour
{

    public Texture2D Screenshot { get; private set; }
    private void Start() {
        Screenshot = new Texture2D(Screen.width / 2, Screen.height / 2);
    }

    public void TakeScreenshot()
    {
        StartCoroutine(ScreenshotRoutine());
    }

    IEnumerator ScreenshotRoutine() {
        CaptureIOS();

        yield return new WaitForSeconds(0.01f);
    }

    private void CaptureIOS() {
        // The square has sides of screen width and starts a quarter of the way up; a 1080×1920
        // screen gives (0, 480, 1080, 1080).
        StartCoroutine(CaptureIOS(new Rect(0, Screen.height / 4, Screen.width, Screen.width), 0, 0));//重新計算截圖範圍
    }

    IEnumerator CaptureIOS(Rect source, int destX, int destY) {
        // Waiting for the frame end lets ReadPixels see the fully rendered frame.
        yield return new WaitForEndOfFrame();

        int texWidth = destX + Mathf.RoundToInt(source.width);
        int texHeight = destY + Mathf.RoundToInt(source.height);
        if (Screenshot == null) {
            Screenshot = new Texture2D(texWidth, texHeight, TextureFormat.RGB565, false);
        } else if (Screenshot.width != texWidth || Screenshot.height != texHeight) {
            Screenshot.Resize(texWidth, texHeight);
        }

        yield return new WaitForEndOfFrame();

        Screenshot.ReadPixels(source, destX, destY, false);
        Screenshot.Apply();
        Rect rect = new Rect(0, 0, Screenshot.width, Screenshot.height);        //截圖放進 image
        Sprite captureSprite = Sprite.Create(Screenshot, rect, Vector2.zero);
        SingletonBehaviour<IngameUIManager>.Instance.GameOverPage.SetScreenshot(captureSprite);

        //截圖存到 persistentDataPath
        byte[] _imageBytes = Screenshot.EncodeToPNG();
        string _img_name = "Screenshot.png";
        string _destination_path = Application.persistentDataPath + "/" + _img_name;
        // The file name is the same every time, so each capture overwrites the previous one.
        File.WriteAllBytes(_destination_path, _imageBytes);
        
    }
}
