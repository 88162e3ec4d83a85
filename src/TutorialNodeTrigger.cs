using UnityEngine;

public class TutorialNodeTrigger : MonoBehaviour
{
    public GameObject tutorialText;
    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start and shown once a player reaches this node.
        tutorialText.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            tutorialText.SetActive(true);
        }
    }
}
