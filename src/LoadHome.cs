/*
 * Loading screen that loads the home scene through SceneLoader while a dog animation and then a
 * title animation play with timed sounds. Load starts the loading, runs LoadingBar alongside, and
 * then waits in turn: first for the dog to pass the joinTime share of its animation, then for both
 * animations to end, and then for the bar to fill. On Android it then polls a Java method until it
 * returns nonzero. Only after all that does it set allowSceneActivation.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
using UnityEngine.UI;

public class LoadHome : MonoBehaviour
{
    public UnityArmatureComponent dbDog;
    public UnityArmatureComponent dbTittle;
    public Image bar;

    public string home;

    public float joinTime = 0.8f;
    public float barGrowSpeed = 0.01f;

    /// <summary>
    /// Set by LoadingBar once the bar is full; Load waits on it before letting the scene activate.
    /// </summary>
    private bool isSceneReady = false;
    IEnumerator Load()
    {
        AsyncOperation asyncOperation = SceneLoader.LoadSceneAsync(home, false);
        StartCoroutine(LoadingBar(asyncOperation));

        dbDog.gameObject.SetActive(true);

        AudioPlayer.GetInstance().PlayAudio(this, Resources.Load<AudioClip>("JYLY/Audios/Load/TakeOut"), startTime: 2.2f);
        AudioPlayer.GetInstance().PlayAudio(this, Resources.Load<AudioClip>("JYLY/Audios/Dog/Dog_Sound_heihei"), startTime: 3.5f);
        AudioPlayer.GetInstance().PlayAudio(this, Resources.Load<AudioClip>("JYLY/Audios/Load/ThrowOut"), startTime: 4.5f);
        AudioPlayer.GetInstance().PlayAudio(this, Resources.Load<AudioClip>("JYLY/Audios/Load/CrystalBreak"), startTime: 5f);
        AudioPlayer.GetInstance().PlayAudio(this, Resources.Load<AudioClip>("JYLY/Audios/Load/TittleAppear"), startTime: 5.2f);
        AudioPlayer.GetInstance().PlayAudio(this, Resources.Load<AudioClip>("JYLY/Audios/Load/Tittle"), startTime: 5.2f);
       

        dbDog.animation.Play("dog", 1);
       
        yield return null;
        // With joinTime 0.8 the title starts once the dog animation's current time reaches 80% of
        // its total time.
        while (dbDog.animation.lastAnimationState.currentTime / dbDog.animation.lastAnimationState.totalTime < joinTime)
        {   
            yield return null;
        }
        
        dbTittle.gameObject.SetActive(true);
        dbTittle.animation.Play("text", 1);

        while (dbDog.animation.isPlaying)
        {
            yield return null;
        }
        dbDog.gameObject.SetActive(false);

        while (dbTittle.animation.isPlaying)
        {
            yield return null;
        }

        // Also waiting for the bar means activation follows whichever is slower, the animations or
        // the bar.
        while (!isSceneReady)
        {
            yield return null;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass agent = new AndroidJavaClass(Const.Instance.JAVA_CLASS);
            int iReadmeTag;
            // Polls the Java side once per frame until it reports a nonzero tag; off Android this
            // wait is skipped.
            do
            {
                 iReadmeTag = agent.CallStatic<int>("jni_GetReadmeTag");
                 if (iReadmeTag == 0)
                 {
                     yield return null;
                 }
             } while (iReadmeTag == 0);
        }
        
        asyncOperation.allowSceneActivation = true;
    }

    IEnumerator LoadingBar(AsyncOperation asyncOperation)
    {  
        // An async load's progress stops at 0.9 while scene activation is held back, so this first
        // phase ends there.
        while (asyncOperation.progress < 0.9f)
        {
            // The bar grows by barGrowSpeed per second only while it is below the load progress;
            // at the default 0.01 per second, filling from 0 to 1 takes 100 seconds.
            bar.fillAmount = asyncOperation.progress > bar.fillAmount ? bar.fillAmount + barGrowSpeed*Time.deltaTime : bar.fillAmount;
            yield return null;
        }

        // After loading, the bar keeps growing at the same rate until it is full.
        while (bar.fillAmount < 1f)
        {
            bar.fillAmount +=  barGrowSpeed * Time.deltaTime;
            yield return null;
        }
        isSceneReady = true;
    }

    void Start()
    {   
        StartCoroutine(Load());
    }

    /// <summary>
    /// Asks the Java class to open the privacy policy; does nothing off Android.
    /// </summary>
    public void onClickReadMe()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass agent = new AndroidJavaClass(Const.Instance.JAVA_CLASS);
            agent.CallStatic("jniOpenPrivaPolicy");
        }
    }
}
