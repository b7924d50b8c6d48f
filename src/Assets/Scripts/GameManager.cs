/*
 * Holds the game's single current state and drives the UI panels, level setup, ads and scene
 * reloads as that state changes. Awake publishes the instance through a static field, finds the
 * ads and level managers by object name and takes the panel and sound managers from the same
 * object, so those objects must exist in the scene. Restart and Replay both reload the active
 * scene. Replay also stores a flag in PlayerPrefs, so the reloaded scene's Start begins play
 * without waiting for a StartGame call.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    // 게임 상태들 
    private enum States
    {
        Start, Playing, Pause, GameOver

    };

    public static GameManager instance = null;
    // 시작 -> 플레이중 -> 일시정지 -> 플레이중 -> 게임오버  
    private States gameState;

    private AdsManager adsMngr;


    private PanelManager panelMngr;

    private SoundManager soundMngr;

    private LevelManager levelManager;
    private bool isReplay;

    void Awake()
    {
        Application.targetFrameRate = 60;
        instance = this;
        this.gameState = States.Start;
        // The stored flag is read here, before Start clears it, so a replay counts only for the
        // first load after it was set.
        isReplay = IsReplay;
        adsMngr = GameObject.Find("Ads").GetComponent<AdsManager>();
        panelMngr = GetComponent<PanelManager>();
        soundMngr = GetComponent<SoundManager>();
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    void Start()
    {
        if (isReplay)
        {
            IsReplay = false;
            StartGame();
        }
    }


    public void StartGame()
    {
        gameState = States.Playing;
        // Levels that have a story open the first story panel instead of the HUD; setup runs in
        // either case.
        if (levelManager.HasStory(levelManager.LEVEL_NUMBER))
        {
            panelMngr.ShowStory1Panel();
        }
        else
        {
            this.panelMngr.ShowHUDPanel();
        }
        levelManager.Setup();
    }

    public void Pause()
    {
        gameState = States.Pause;
        panelMngr.ShowPausePanel();
    }

    /// <summary>
    /// Only the state changes here; this method does not close the pause panel.
    /// </summary>
    public void Resume()
    {
        gameState = States.Playing;
    }

    public void GameOver()
    {
        gameState = States.GameOver;
        panelMngr.ShowGameOverPanel();
        adsMngr.ShowInterstitialAdDelayed();
    }

    public void Restart()
    {
        gameState = States.Start;
        LoadScene();
    }

    public void Replay()
    {
        gameState = States.Start;
        // Setting the flag before the reload lets it survive into the new scene, whose Start reads
        // it.
        IsReplay = true;
        panelMngr.CloseAllPanel();
        LoadScene();
    }


    private void LoadScene()
    {
        // Reloading the current build index restarts the same scene from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        GC.Collect();
    }

    public bool IsStart()
    {
        return gameState == States.Start;
    }

    public bool IsPlaying()
    {
        return gameState == States.Playing;
    }

    public bool IsPause()
    {
        return gameState == States.Pause;
    }

    public bool IsGameOver()
    {
        return gameState == States.GameOver;
    }

    public bool IsReplay
    {

        get
        {
            return PlayerPrefs.GetInt("is_replay", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("is_replay", (value ? 1 : 0));
        }
    }

    public SoundManager SoundMngr
    {
        get
        {
            return soundMngr;
        }
    }


    public PanelManager PanelMngr
    {
        get
        {
            return panelMngr;
        }
    }
}
