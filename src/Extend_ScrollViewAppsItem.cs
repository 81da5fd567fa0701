/*
 * One entry in a list of apps. Init stores the Extend_App, shows either the download or the
 * downloaded badge from its isInstalled flag, and starts loading the icon. The icon file name is
 * cut from the app's icon string and loaded as a texture from Extend_AppsConfig.iconPrefabPath,
 * then wrapped in a centred sprite for imageIcon. Pressing the entry plays a click and then either
 * opens the app or calls GetFromStore, and the badges are rechecked on every focus change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SocialPlatforms;
using UnityEngine.Networking;
using System.IO;

public class Extend_ScrollViewAppsItem : MonoBehaviour
{
    public Extend_App app;
    public Image imageIcon;
    public Image imageDownload;
    public Image imageDownloaded;

    public AudioClip audioClick;

    public void Init(ref Extend_App app)
    {
        Debug.Log("------------Init1-------");
        this.app = app;
        CheckIsDownloadAndSetImage();
        Debug.Log("------------Init2-------");
        StartCoroutine(LoadIcon());
        Debug.Log("------------Init3-------");
    }

    public void CheckIsDownloadAndSetImage()
    {
        if (app.isInstalled == true)
        {
            imageDownload.enabled = false;
            imageDownloaded.enabled = true;
        }
        else
        {
            imageDownload.enabled = true;
            imageDownloaded.enabled = false;
        }
    }

    IEnumerator LoadIcon()
    {
       
        Debug.Log("-------enter LoadIcon----");
       
        // Keeps only the text after the last '/'; with no '/' LastIndexOf gives -1 and the whole
        // string is used.
        string iconName = app.icon.Substring(app.icon.LastIndexOf('/') + 1);
        
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(Extend_AppsConfig.iconPrefabPath + "/" + iconName);
   
        Debug.Log("-----------" + request.url + "------------");
        yield return request.Send();
        
        Texture2D textureLoaded = DownloadHandlerTexture.GetContent(request);
        
        Sprite newSprite = Sprite.Create(textureLoaded, new Rect(0, 0, textureLoaded.width, textureLoaded.height), new Vector2(0.5f, 0.5f));

       imageIcon.sprite = newSprite;
        this.gameObject.SetActive(true);

        if (newSprite != null)
        {
            Debug.Log("-----------create icon newSprite success ------------");
        }
    }

    public void OnButtonDown()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
       
        if (app.isInstalled == true)
        {
            app.Open();
        }
        else
        {
            app.GetFromStore();
        }
    }

    /// <summary>
    /// Rechecks the badges on each focus change, since installing the app happens outside this
    /// application.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        CheckIsDownloadAndSetImage();
    }
}
