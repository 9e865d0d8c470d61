/*
 * Plays sound effects, stage and result music, and a looping wave sound, through three
 * AudioSources that Awake adds to this object. Start finds the general component on the object
 * named main_controler and then applies the saved volumes, so volume_init and bgm_play need Start
 * to have run first. Clips load from Resources under sound/, named by a lowercased se_name or by a
 * built string.
 */
using UnityEngine;

// 効果音、BGM、波の音
public class sound : MonoBehaviour
{
    general general1;

    AudioSource se_source;      // 効果音
    AudioSource bgm_source;     // BGM
    AudioSource wave_source;    // 波の音（ループ）

    void Awake()
    {
        se_source = gameObject.AddComponent<AudioSource>();
        bgm_source = gameObject.AddComponent<AudioSource>();
        wave_source = gameObject.AddComponent<AudioSource>();
        wave_source.loop = true;
    }

    void Start()
    {
        general1 = GameObject.Find("main_controler").GetComponent<general>();
        volume_init();
    }

    AudioClip clip(string clip_name)
    {
        return Resources.Load<AudioClip>("sound/" + clip_name);
    }

    // 効果音
    public void PlaySound(se_name se)
    {
        PlaySound(se, 1.0f);
    }

    public void PlaySound(se_name se, float volume_scale)
    {
        se_source.PlayOneShot(clip(se.ToString().ToLower()), volume_scale);
    }

    // 設定のボリューム　0..3　0は無音
    public void volume_init()
    {
        // Saved volumes run 0..3, so 2 gives 2 / 3.0 ≈ 0.67; the wave loop follows the effect
        // setting, not the BGM one.
        se_source.volume = general1.save1.volume_se / 3.0f;
        wave_source.volume = general1.save1.volume_se / 3.0f;
        bgm_source.volume = general1.save1.volume_bgm / 3.0f;
    }

    // BGMのボリューム設定時に新しいボリュームで聞かせる
    public void music_setting_play()
    {
        play_bgm(clip(se_name.SETTIG_MUSIC.ToString().ToLower()), false);
    }

    // ステージのBGM
    public void bgm_play()
    {
        // The stage number picks the clip: stage 2 loads sound/bgm_2.
        play_bgm(clip("bgm_" + general1.pdata.stage), true);
    }

    public void bgm_stop()
    {
        bgm_source.Stop();
    }

    // ポーズ中は止めておく
    public void bgm_mute(bool mute)
    {
        // Pause rather than Stop, so UnPause resumes from the same point.
        if (mute) bgm_source.Pause();
        else bgm_source.UnPause();
    }

    // リザルトのBGM
    public void bgm_end_play()
    {
        play_bgm(clip("bgm_result"), false);
    }

    void play_bgm(AudioClip music, bool loop)
    {
        bgm_source.clip = music;
        bgm_source.loop = loop;
        bgm_source.Play();
    }

    public void wave_sound_play()
    {
        wave_source.clip = clip("wave_loop");
        wave_source.Play();
    }

    public void wave_sound_stop()
    {
        wave_source.Stop();
    }
}
