/*
 * Central audio player, reached through the static instance that Awake sets, driving two
 * AudioSources: sFX for short effects and music for the background track. Most effects use
 * PlayOneShot, so they can overlap without replacing the clip assigned to sFX. StartSoundSystem
 * needs GameManager's saved data to be available. It enables or disables each source from the
 * saved sfx and music flags, plays an intro one-shot on the music source, and starts the music
 * source's assigned clip 3.7 seconds later. PlayFind and PlayInGame instead assign sFX.clip and
 * call Play, and StopInGame calls Stop on the same source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{

    public static SoundController instance;

    /// <summary>
    /// Carries every effect; turning it off in StartSoundSystem is how saved settings mute effects.
    /// </summary>
    public AudioSource sFX;
    public AudioSource music;

    public AudioClip activePanel;
    public AudioClip closePanel;
    public AudioClip bounce;
    public AudioClip inGame;

    public AudioClip effectOnActiveTactic;

    public AudioClip coin;
    public AudioClip pop;

    public AudioClip posClick;

    public AudioClip finishTime;
    public AudioClip levelup;
    public AudioClip cash;

    public AudioClip coin2;
    public AudioClip vs;
    public AudioClip score;

    public AudioClip spell;
    public AudioClip onSpell;

    public AudioClip cardUse;

    public AudioClip win;
    public AudioClip lose;
    public AudioClip findSound;

    public AudioClip startgame;
    public AudioClip found1vs1Ding;

    public AudioClip vsSound;

    public AudioClip weWin;
    public AudioClip opWin;

    public AudioClip epicWin;

    /// <summary>
    /// StartSoundSystem overwrites this with whatever clip the music source held at start, so an
    /// inspector value here does not last.
    /// </summary>
    public AudioClip orginalMusic;

    public AudioClip yeah;

    public AudioClip outOff;
    public AudioClip drinkMale;

    public AudioClip claimItems;
    public AudioClip afterMatch;

    public AudioClip cardFlip;
    public AudioClip crowdApplause;
    public AudioClip cardSwipe;

    public AudioClip moneyFly;
    public AudioClip moneyCame;
    public AudioClip rankSwipe;

    public AudioClip drums;

    public AudioClip changed;
    public AudioClip changedPI;

    public AudioClip army;

    public AudioClip begin;

    public AudioClip play;

    public void PlayChangedPowerItem()
    {
        sFX.PlayOneShot(changedPI);
    }

    /// <summary>
    /// Plays the weWin clip, not a clip named for starting a game.
    /// </summary>
    public void PlayStartGameActualGame()
    {
        sFX.PlayOneShot(weWin);
    }

    public void PlayPlay()
    {
        sFX.PlayOneShot(play);
    }

    public void PlayChangedTactic()
    {
        sFX.PlayOneShot(changed);
    }

    public void PlayDrums()
    {
        sFX.PlayOneShot(drums);
    }

    public void PlayRankSwipe()
    {
        sFX.PlayOneShot(rankSwipe);
    }

    public void PlayMoneyFly()
    {
        sFX.PlayOneShot(moneyFly);

    }

    public void PlayMoneyCame()
    {
        sFX.PlayOneShot(moneyCame);

    }

    public void PlayGoldCome()
    {
        
    }

    public void PlayCardSwipe()
    {
        sFX.PlayOneShot(cardSwipe);
    }

    public void PlayApplause()
    {
        sFX.PlayOneShot(crowdApplause);
    }

    public void PlayAfterMatch()
    {
        sFX.PlayOneShot(afterMatch);
    }

    public void PlayClaimItems()
    {
        sFX.PlayOneShot(claimItems);
    }

    public void PlayDrink()
    {
        sFX.PlayOneShot(drinkMale);
    }

    public void PlayEpicWin()
    {

    }

    public void PlayOutOff()
    {

    }

    public void PlayEpicLose()
    {
        
    }

    public void DeactiveMusic()
    {
        StartCoroutine(DeactiveMusicCO());
    }

    IEnumerator DeactiveMusicCO()
    {
        yield break;
    }

    public void PlayMeWin()
    {

    }

    public void PlayOpWin()
    {

    }

    public void PlaySoundVS()
    {

    }

    public void PlayFound1()
    {
        sFX.PlayOneShot(found1vs1Ding);
    }


    public void PlayStartGame()
    {

    }


    public void PlayFind()
    {
        // Assigning the clip replaces whatever sFX held, so this and PlayInGame cannot both be
        // heard at once.
        sFX.clip = findSound;
        sFX.Play();

    }

    public void JoinedAClub()
    {
        PlayFinishTime();

        // Turning the object off and then on restarts it before the Finish animation state is
        // played.
        GameManager.instance.joinedAClub.gameObject.SetActive(false);
        GameManager.instance.joinedAClub.gameObject.SetActive(true);
        GameManager.instance.joinedAClub.GetComponent<Animator>().Play("Finish");
    }

    public void PlayFinishTime()
    {
        sFX.PlayOneShot(finishTime, 0.8f);
        // Invoke finds the method by its name string, so renaming PlayArmy breaks this call
        // without a compile error.
        Invoke("PlayArmy", 0.5f);
    }

    public void PlayArmy()
    {
        sFX.PlayOneShot(army);
    }

    public void PlayCardUse()
    {
            
    }

    public void PlayOnSpell()
    {
        sFX.PlayOneShot(onSpell);
    }

    public void PlaySpell()
    {
        sFX.PlayOneShot(spell);
    }

    public void PlayVS()
    {
        
    }

    public void PlayScore()
    {
       
    }

    public void PlayCoin2()
    {
        // Plays the score clip, not the coin2 clip.
        sFX.PlayOneShot(score);
    }

    public void PlayCash()
    {

    }

    public void PlayWithdrawCard()
    {
        sFX.PlayOneShot(cardFlip);
    }

    public void PlayOpWithdrawCard()
    {
        // Same clip as PlayWithdrawCard but at 0.4 volume, so the opponent's draw sounds quieter.
        sFX.PlayOneShot(cardFlip,0.4f);
    }

    public void PlayLevelUp()
    {
        sFX.PlayOneShot(levelup);
    }

    public void PlayCoin()
    {
        sFX.PlayOneShot(coin, 1f);
    }

    public void PlayItemPop()
    {
        sFX.PlayOneShot(pop, 1f);
    }

    public void Awake()
    {
        instance = this;
    }

    public void StartSoundSystem()
    {
        
        // Saves the music source's current clip before anything else touches that source.
        orginalMusic = music.clip;
        // Clears any leftover clip, so a later sFX.Play sounds only after PlayFind or PlayInGame
        // assigns one.
        sFX.clip = null;

        if(GameManager.instance.gameData.sfx)
        {
            sFX.enabled = true;
        }
        else
        {
            sFX.enabled = false;
        }

        if(GameManager.instance.gameData.music)
        {
            music.enabled = true;
        }
        else
        {
            music.enabled = false;
        }

        // The intro goes out as a one-shot, leaving the source's assigned music clip in place for
        // MusicPlay.
        music.PlayOneShot(begin);
        // The 3.7 second delay lets the intro play before the main track starts, and this also
        // depends on the MusicPlay name string.
        Invoke("MusicPlay", 3.7f);

    }

    public void MusicPlay()
    {
        music.Play();
    }

    public void PlayActivePanel()
    {
    }

    public void PlayEffectOnActive()
    {
        sFX.PlayOneShot(effectOnActiveTactic);
    }

    public void PlayPos()
    {
        sFX.PlayOneShot(posClick);
    }

    public void PlayBounce()
    {
      
    }


    public void PlayLose()
    {
        PlayEpicLose();
       sFX.PlayOneShot(lose);
    }

    public void PlayWin()
    {
       PlayEpicWin();
       sFX.PlayOneShot(win);
    }



    public void PlayInGame()
    {
        sFX.clip = inGame;
        sFX.Play();
    }

    public void StopInGame()
    {
        // Stops the source that PlayInGame started with Play.
        sFX.Stop();
    }

    public void PlayClosePanel()
    {
    }

}
