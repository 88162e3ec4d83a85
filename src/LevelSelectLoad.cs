/*
 * At scene start, colours level-select footprint icons yellow to show how many of three
 * achievements each level has earned in the LevelManager arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectLoad : MonoBehaviour
{
    public GameObject[] m_footPrintImages;
    public BRAVARO.LevelManager lvManager;

    void Start()
    {
        print(m_footPrintImages.Length);
        int index = 0;
        // Levels start at index 1, and each level owns three consecutive footprint slots. For
        // example, a level that is complete and has catnip but not optimal turns gives earnedCount
        // 2. Slots 0 and 1 turn yellow, and index moves on to 3.
        for (int i = 1; i < lvManager.m_levelComplete.Length; i++)
        {
            int earnedCount = 0;
            if (lvManager.m_levelComplete[i])
            {
                earnedCount++;
            }

            if (lvManager.m_optimalTurns[i])
            {
                earnedCount++;
            }

            if (lvManager.m_catNipCollected[i])
            {
                earnedCount++;
            }

            for (int j = 0; j < earnedCount; j++)
            {
                m_footPrintImages[index++].GetComponent<Image>().color = Color.yellow;
            }

            // Skips the unearned slots so that the next level starts at its own group of three.
            index += 3 - earnedCount;
        }
    }
}
