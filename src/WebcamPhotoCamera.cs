using UnityEngine;
using System.IO; // For FileStream and stuff

public class WebcamPhotoCamera : MonoBehaviour {

    WebCamTexture webCamTexture;

    // Use this for initialization
    void Start()
    {
        webCamTexture = new WebCamTexture();

        GetComponent<Renderer>().material.mainTexture = webCamTexture;

        webCamTexture.Play();
    }

    // Take a "photo" and save it as a PNG
    public void TakePhoto(string name)
    {
        // NOTE: This seems weird, but Texture2D.EncodeToPNG only works on textures
        // that are in ARGB32, and web cam textures are often in another
        // format, so a conversion is necessary here.
        Texture2D photo = new Texture2D(webCamTexture.width, webCamTexture.height);
        photo.SetPixels(webCamTexture.GetPixels());
        photo.Apply();

        //Encode to a PNG
        byte[] bytes = photo.EncodeToPNG();
        Destroy(photo);
        //Write out the PNG
        File.WriteAllBytes(name, bytes);
    }

}
