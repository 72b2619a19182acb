/*
 * Clicking this object loads the scene at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class oneplay : MonoBehaviour
{
    private void OnMouseDown()
    {
        SceneManager.LoadScene(2);
    }
}
