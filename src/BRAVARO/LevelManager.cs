using UnityEngine;
using UnityEngine.SceneManagement;

namespace BRAVARO
{
    /// <summary>
    /// Sits on the "UICanvas": holds the level's settings and the saved achievements, and shows the
    /// win or loss screen.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        public int optimalPathCount;
        public bool HasCatNipInLevel;
        public GameObject m_winScreen;
        public GameObject m_lossScreen;

        // Indexed by build index, as WinScreenController saves them.
        public bool[] m_levelComplete;
        public bool[] m_optimalTurns;
        public bool[] m_catNipCollected;

        private void Awake()
        {
            m_levelComplete = LoadAchievements("LevelComplete");
            m_optimalTurns = LoadAchievements("OptimalTurns");
            m_catNipCollected = LoadAchievements("CatNipCollected");
        }

        private static bool[] LoadAchievements(string key)
        {
            bool[] earned = new bool[SceneManager.sceneCountInBuildSettings];
            for (int i = 0; i < earned.Length; i++)
            {
                earned[i] = PlayerPrefs.GetInt(key + i) == 1;
            }

            return earned;
        }

        public void Win()
        {
            m_winScreen.SetActive(true);
        }

        public void Loss()
        {
            m_lossScreen.SetActive(true);
        }
    }
}
