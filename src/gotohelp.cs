/*
 * Clicking this object loads the scene at build index 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gotohelp : MonoBehaviour
{
    private void OnMouseDown()
    {
        SceneManager.LoadScene(3);
    }
}
