using UnityEngine;

//声音管理  背景音乐循环播放  音效叠加播放
public class AudioManager : Singleton<AudioManager>
{
    private AudioSource bgSource;
    private AudioSource effectSource;

    private void CheckSources()
    {
        if (bgSource != null)
        {
            return;
        }
        GameObject go = new GameObject("AudioManager");
        GameObject.DontDestroyOnLoad(go);
        bgSource = go.AddComponent<AudioSource>();
        bgSource.loop = true;
        effectSource = go.AddComponent<AudioSource>();
    }

    public void PlayBGMusic(AudioClip clip)
    {
        CheckSources();
        //同一首正在播放就不重新开始
        if (bgSource.clip == clip && bgSource.isPlaying)
        {
            return;
        }
        bgSource.clip = clip;
        bgSource.Play();
    }

    public void PlayEffect(AudioClip clip)
    {
        CheckSources();
        effectSource.PlayOneShot(clip);
    }
}
