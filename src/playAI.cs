using UnityEngine;
using UnityEngine.SceneManagement;

public class playAI : MonoBehaviour
{
    private void OnMouseDown()
    {
        // Loads the game scene against the AI, build index 1.
        SceneManager.LoadScene(1);
    }
}
