/*
 * When the win screen is enabled, it resets its panels and records newly earned achievements for
 * the current scene in PlayerPrefs. It then starts a coroutine that rotates the panels in one
 * after another and pops in the earned icons. Keys are an achievement name followed by the scene
 * build index, for example "LevelComplete3". The new* flags set in OnEnable decide whether each
 * icon also plays its particle burst. They are set before PanelController starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinScreenController : MonoBehaviour
{
    public GameObject[] panelGos;
    public GameObject[] completeIcons;
    public BRAVARO.LevelManager lvManager;
    public Text optimalPathCountText;
    public AudioClip achievementSound;
    private bool newLevelComplete, newOptimalPath, newCatNipCollected;

    void Init()
    {
        //move panels off screen
        foreach (GameObject panelGo in panelGos)
        {
            // A 180-degree turn about z hides each panel. PanelMovement later rotates it back to
            // zero.
            panelGo.transform.eulerAngles = new Vector3(0, 0, 180);
        }

        optimalPathCountText.text = lvManager.optimalPathCount.ToString();
    }

    private void OnEnable()
    {
        // Hides the panels on every enable, so each showing starts from the beginning.
        Init();

        //Save level complete bool into PlayerPrefs
        if (PlayerPrefs.GetInt("LevelComplete" + SceneManager.GetActiveScene().buildIndex) == 0)
        {
            // GetInt returns 0 for a key that was never saved, so the first win of a level counts
            // as new.
            newLevelComplete = true;
            PlayerPrefs.SetInt("LevelComplete" + SceneManager.GetActiveScene().buildIndex, 1);
        }
        else
        {
            newLevelComplete = false;
        }

        //Save Optimal Turn bool into PlayerPrefs
        if (PlayerPrefs.GetInt("OptimalTurns" + SceneManager.GetActiveScene().buildIndex) == 0 &&
            BRAVARO.MonoSingleton<BRAVARO.GameController>.GetInstance().WasOptimalPathFound(lvManager.optimalPathCount))
        {
            // An achievement is marked new only when it was never recorded before and this run
            // earned it.
            newOptimalPath = true;
            PlayerPrefs.SetInt("OptimalTurns" + SceneManager.GetActiveScene().buildIndex, 1);
        }
        else if (PlayerPrefs.GetInt("OptimalTurns" + SceneManager.GetActiveScene().buildIndex) == 1)
        {
            // When the key is 0 and this run was not optimal, neither branch runs, and
            // newOptimalPath keeps the value it held before.
            newOptimalPath = false;
        }

        //Save CatNip bool into PlayerPrefs
        if (PlayerPrefs.GetInt("CatNipCollected" + SceneManager.GetActiveScene().buildIndex) == 0 &&
            BRAVARO.MonoSingleton<BRAVARO.GameController>.GetInstance().WasNipCollected())
        {
            newCatNipCollected = true;
            PlayerPrefs.SetInt("CatNipCollected" + SceneManager.GetActiveScene().buildIndex, 1);
        }
        else if (PlayerPrefs.GetInt("CatNipCollected" + SceneManager.GetActiveScene().buildIndex) == 1)
        {
            newCatNipCollected = false;
        }

        // Writes the updated keys to storage before the animation starts.
        PlayerPrefs.Save();
        StartCoroutine(PanelController());
    }

    IEnumerator PanelController()
    {
        // Each panel finishes its 0.5-second turn before the next begins. The third panel appears
        // only in levels that have catnip.
        yield return PanelMovement(0, 0.5f);
        yield return PanelMovement(1, 0.5f);

        if (lvManager.HasCatNipInLevel)
        {
            yield return PanelMovement(2, 0.5f);
        }

        yield return IconMovement(0, 0.5f);

        // The optimal-path icon appears if this run was optimal or if an earlier run was recorded
        // in m_optimalTurns.
        if (BRAVARO.MonoSingleton<BRAVARO.GameController>.GetInstance().WasOptimalPathFound(lvManager.optimalPathCount) ||
            lvManager.m_optimalTurns[SceneManager.GetActiveScene().buildIndex])
        {
            yield return IconMovement(1, 0.5f);
        }

        if (lvManager.HasCatNipInLevel)
        {
            if (lvManager.m_catNipCollected[SceneManager.GetActiveScene().buildIndex] ||
                BRAVARO.MonoSingleton<BRAVARO.GameController>.GetInstance().WasNipCollected())
            {
                yield return IconMovement(2, 0.5f);
            }
        }
    }

    IEnumerator PanelMovement(int index, float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            // Each frame lerps from the current angle toward zero with t set to elapsed/time, so
            // the panel eases in. For example, at 0.25 of 0.5 seconds, t is 0.5, which moves the
            // panel halfway from its current angle.
            panelGos[index].transform.eulerAngles = Vector3.Lerp(panelGos[index].transform.eulerAngles,
                new Vector3(0, 0, 0),
                (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            // Each iteration waits one frame before advancing elapsedTime again.
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator IconMovement(int index, float time)
    {
        completeIcons[index].SetActive(true);
        // Icons start at three times their size and shrink back toward 1.
        completeIcons[index].transform.localScale = new Vector3(3, 3, 1);
        GetComponent<AudioSource>().PlayOneShot(achievementSound);
        // The sound plays for every icon shown, but the particle burst plays only for achievements
        // earned for the first time.
        if ((index == 0 && newLevelComplete) || (index == 1 && newOptimalPath) || (index == 2 && newCatNipCollected))
        {
            completeIcons[index].GetComponent<ParticleSystem>().Play();
        }

        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            completeIcons[index].transform.localScale = Vector3.Lerp(completeIcons[index].transform.localScale,
                new Vector3(1, 1, 1),
                (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
